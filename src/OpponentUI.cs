/*
 * Shows the opponent's score and speech bubble. Points is write-only and only updates the text,
 * while the bubble shows and hides through the animator's ShowBubble bool.
 */
using UnityEngine;

public class OpponentUI : MonoBehaviour {
	
	[SerializeField] private TextMesh _pointsText;
	[SerializeField] private Animator _animator;
	[SerializeField] private TextMesh _bubbleText;
	
	public int Points {
		set {
			_pointsText.text = value.ToString();
		}
	}
	
	void Awake() {
		Check.Null(_pointsText);
		Check.Null(_animator);
		Check.Null(_bubbleText);
	}
	
	public void ShowBubble(string text) {
		_bubbleText.text = text;
		_animator.SetBool("ShowBubble", true);
	}
	
	public void HideBubble() {
		_animator.SetBool("ShowBubble", false);
	}
}
