/*
 * Handles the menu buttons: starting the game fades out and loads Main only in the fade's
 * callback, while the help buttons toggle the animator's ShowHelp bool.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {
	
	[SerializeField] private FadeInOut _fadeInOut;
	[SerializeField] private Animator _animator;
	
	void Awake() {
		Check.Null(_fadeInOut);
		Check.Null(_animator);
	}
	
	public void StartGameButtonPressed() {
		_fadeInOut.FadeOut(delegate {
			SceneManager.LoadScene("Main");
		});
	}
	
	public void HelpButtonPressed() {
		_animator.SetBool("ShowHelp", true);
	}
	
	public void CloseHelpButtonPressed() {
		_animator.SetBool("ShowHelp", false);
	}
	
}
