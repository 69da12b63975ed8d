/// <summary>
/// Holds the app's short version as a fixed read-only string.
/// </summary>
public class CurrentBundleVersion {
	public static readonly string shortVersion = "1.0";
}
