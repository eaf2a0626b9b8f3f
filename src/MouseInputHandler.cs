/*
 * Forwards Unity's mouse callbacks on this object's collider as events carrying this GameObject.
 * Each event is raised only when something has subscribed, so an unhandled click does nothing.
 */
using UnityEngine;

public class MouseInputHandler : MonoBehaviour {

	public event System.Action<GameObject> MouseClickedEvent;
	public event System.Action<GameObject> MouseEnterEvent;
	public event System.Action<GameObject> MouseExitEvent;
	
	void OnMouseEnter() {
		if (MouseEnterEvent != null) {
			MouseEnterEvent(gameObject);
		}
	}
	
	void OnMouseExit() {
		if (MouseExitEvent != null) {
			MouseExitEvent(gameObject);
		}
	}
	
	void OnMouseDown() {
		if (MouseClickedEvent != null) {
			MouseClickedEvent(gameObject);
		}
	}

}
