// Stand-in of the UI position tween: it puts its transform at the end of the move at once.
using UnityEngine;

public class TweenUIPosition : MonoBehaviour
{
	public Vector3 from, to;

	public void PlayForward()
	{
		transform.localPosition = to;
		Debug.Log("TweenUIPosition " + gameObject.name + " forward");
	}

	public void PlayReverse()
	{
		transform.localPosition = from;
		Debug.Log("TweenUIPosition " + gameObject.name + " reverse");
	}
}
