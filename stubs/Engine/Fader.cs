// Stand-in of the screen-fader asset: the fades only a renderer shows, so they log; its coroutines run.
using System.Collections;
using UnityEngine;

public class Fader
{
	public static Fader Instance = new Fader();

	public void StopAllFadings() { Debug.Log("Fader.StopAllFadings"); }

	public Fader FadeIn(float time)
	{
		Debug.Log("Fader.FadeIn " + time);
		return this;
	}

	public Fader FadeOut(float time)
	{
		Debug.Log("Fader.FadeOut " + time);
		return this;
	}

	public Fader StartCoroutine(MonoBehaviour behaviour, IEnumerator routine)
	{
		behaviour.StartCoroutine(routine);
		return this;
	}
}
