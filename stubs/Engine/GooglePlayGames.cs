// Stand-in of Google Play Games (a sign-in service): the local user is never authenticated.
namespace GooglePlayGames
{
	public class PlayGamesLocalUser
	{
		public bool authenticated;
		public string id = "";
	}

	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		public PlayGamesLocalUser localUser = new PlayGamesLocalUser();
	}
}
