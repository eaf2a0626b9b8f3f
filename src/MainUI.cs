/*
 * Runs the in-game overlay: a main button and an info bar driven by animator bools, a win bar
 * driven by a trigger, and restart and home buttons that fade out and only load Main or MainMenu
 * in the fade's callback. Game code shows the main button, then registers through
 * WaitForMainButtonPressed to run once on the next click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainUI : MonoBehaviour {
	[SerializeField] private Animator _animator;
	[SerializeField] private TextMesh _mainButtonText;
	[SerializeField] private TextMesh _infoBarText;
	[SerializeField] private MouseInputHandler _mainButtonInputHandler;
	[SerializeField] private TextMesh _winBarText;
	[SerializeField] private MouseInputHandler _restartButton;
	[SerializeField] private MouseInputHandler _homeButton;
	
	/// <summary>
	/// Callbacks for the next main-button click; the click handler clears the field and then runs
	/// them, so each registration fires at most once and one made while they run waits for the
	/// next click.
	/// </summary>
	private System.Action _mainButtonPressedDelegate;
	
	void Awake() {
		Check.Null(_animator);
		Check.Null(_mainButtonText);
		Check.Null(_mainButtonInputHandler);
		Check.Null(_infoBarText);
		Check.Null(_winBarText);
		Check.Null(_restartButton);
		Check.Null(_homeButton);
		_mainButtonInputHandler.MouseClickedEvent += delegate {
			System.Action pressed = _mainButtonPressedDelegate;
			_mainButtonPressedDelegate = null;
			if (pressed != null) {
				pressed();
			}
		};
		_restartButton.MouseClickedEvent += delegate {
			Singleton<MainGameParts>.Instance._fadeInOut.FadeOut(delegate {
				SceneManager.LoadScene("Main");
			});
		};
		_homeButton.MouseClickedEvent += delegate {
			Singleton<MainGameParts>.Instance._fadeInOut.FadeOut(delegate {
				SceneManager.LoadScene("MainMenu");
			});
		};
	}
	
	/// <summary>
	/// Combines with += so several waiters share one click and run in registration order.
	/// </summary>
	public void WaitForMainButtonPressed(System.Action completion) {
		_mainButtonPressedDelegate += completion;
	}
	
	public void ShowMainButton(string text) {
		Singleton<GameSoundManager>.Instance.PlayButtonAppear();
		_mainButtonText.text = text;
		_animator.SetBool("ShowMainButton", true);
	}
	
	public void HideMainButton() {
		Singleton<GameSoundManager>.Instance.PlayButtonDisappear();
		_animator.SetBool("ShowMainButton", false);
	}
	
	public void ShowInfoBar(string text) {
		_infoBarText.text = text;
		_animator.SetBool("ShowInfoBar", true);
	}
	
	public void HideInfoBar() {
		_animator.SetBool("ShowInfoBar", false);
	}
	
	public void ShowWinBar(string text) {
		_winBarText.text = text;
		_animator.SetTrigger("ShowWinBar");
	}
}
