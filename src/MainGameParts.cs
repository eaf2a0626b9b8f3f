/*
 * Gathers shared scene parts into one Singleton; other scripts reach them through
 * Singleton<MainGameParts>.Instance, as MainUI does for the fade.
 */
using UnityEngine;

public class MainGameParts : Singleton<MainGameParts> {
	
	
	public Camera _mainCamera;
	public PlayerUI _playerUI;
	public OpponentUI _opponentUI;
	public MainUI _mainUI;
	public Screenshake _screenshake;
	public CameraZoom _cameraZoom;
	public FadeInOut _fadeInOut;
	
	void Awake() {
		Check.Null(_mainCamera);
		Check.Null(_playerUI);
		Check.Null(_mainUI);
		Check.Null(_opponentUI);
		Check.Null(_screenshake);
		Check.Null(_cameraZoom);
		Check.Null(_fadeInOut);
	}
}
