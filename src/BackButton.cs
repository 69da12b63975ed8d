/*
 * Keeps a stack of Escape handlers. On a frame where Escape went down, Update calls only the most
 * recently registered handler, and nothing if none is registered. Unregister removes the earliest
 * equal entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackButton : MonoBehaviour {
	private List<System.Action> handlers = new List<System.Action>();
	private static BackButton Instance;

	void Awake(){
		Instance = this;
	}

	public static BackButton GetInstance(){
		return Instance;
	}

	public void Register(System.Action handler){
		handlers.Add(handler);
	}

	public void Unregister(System.Action handler){
		handlers.Remove(handler);
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape) && handlers.Count > 0){
			handlers[handlers.Count - 1]();
		}
	}
}
