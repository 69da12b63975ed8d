// Replacement of the iTween animation library: ValueTo runs for real over the frames; the fades change alpha,
// which only a renderer shows, so they log.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Interpolates only Vector3 values, linearly from frame to frame, and then sends the exact end
/// value, unlike iTween, which also takes floats, colours and rects and eases by default.
/// </summary>
public class iTween : MonoBehaviour
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().StartCoroutine(Value(target, (Vector3)args["from"], (Vector3)args["to"], Convert.ToSingle(args["time"]),
			(string)args["onupdate"], (string)args["oncomplete"]));
	}

	static IEnumerator Value(GameObject target, Vector3 from, Vector3 to, float time, string onupdate, string oncomplete)
	{
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			target.SendMessage(onupdate, Vector3.Lerp(from, to, t / time));
			yield return null;
		}
		target.SendMessage(onupdate, to);
		if (oncomplete != null) target.SendMessage(oncomplete);
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Debug.Log("iTween.FadeTo " + target.name + " alpha " + args["alpha"] + " time " + args["time"]);
	}

	public static void FadeFrom(GameObject target, Hashtable args)
	{
		Debug.Log("iTween.FadeFrom " + target.name + " alpha " + args["alpha"] + " time " + args["time"]);
	}
}
