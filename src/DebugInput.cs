/*
 * Keyboard debug controls. Key presses cycle the language, hide the main canvas, toggle slow
 * motion, blank the world from the player camera, and advance menus. Held keys set static movement
 * flags, which are read through IsMove. DebugAutomation also calls Next and writes MoveNorm. Awake
 * saves the player camera's culling mask and background so ToggleWorld can restore them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Crystal;

public class DebugInput : MonoBehaviour {

	[SerializeField]
	private CanvasGroup GrpMainCanvas;

	private Camera CamPlayer;
	private int CamPlayerCull;
	private Color CamBgCol;

	[SerializeField]
	private KeyCode KeyLang = KeyCode.L;
	[SerializeField]
	private KeyCode KeyMoveNorm = KeyCode.Space;
	[SerializeField]
	private KeyCode KeyMoveSlow = KeyCode.LeftShift;
	[SerializeField]
	private KeyCode KeyNext = KeyCode.N;
	[SerializeField]
	private KeyCode KeyUi = KeyCode.U;
	[SerializeField]
	private KeyCode KeySlowMo = KeyCode.S;
	[SerializeField]
	private KeyCode KeyWorld = KeyCode.W;
	[SerializeField, Range( 0.1f, 1f )]
	private float SlowMoScale = 0.5f;

	/// <summary>
	/// Static so DebugAutomation and gameplay code share them; IsMove is true when either flag is
	/// set.
	/// </summary>
	public static bool MoveNorm;
	public static bool MoveSlow;

	public static bool IsMove {
		get { return MoveSlow || MoveNorm; }
	}
	
	private void Awake () {
		// Needs an object tagged PlayerCamera that has a Camera; otherwise this line throws.
		CamPlayer = GameObject.FindWithTag( "PlayerCamera" ).GetComponent<Camera>();
		CamPlayerCull = CamPlayer.cullingMask;
		CamBgCol = CamPlayer.backgroundColor;
	}
	
	private void Update () {
		if( Input.GetKeyDown( KeyLang ) ){
			ToggleLanguage();
		}
		if( Input.GetKeyDown( KeyUi ) ){
			ToggleUi();
		}
		if( Input.GetKeyDown( KeySlowMo ) ){
			ToggleSlowMo();
		}
		if( Input.GetKeyDown( KeyWorld ) ){
			ToggleWorld();
		}
		// Next acts on key release, while the toggles act on key press.
		if( Input.GetKeyUp( KeyNext ) ){
			Next();
		}

		ProcessMove();
	}

	private void ProcessMove () {
		// While automation runs, or outside gameplay, the flags keep their last values, so
		// keyboard state never overwrites automation's MoveNorm.
		if( !DebugAutomation.IsEnabled && Settings.IsGameplay ){
			MoveNorm = Input.GetKey( KeyMoveNorm );
			MoveSlow = Input.GetKey( KeyMoveSlow );
		}
	}

	/// <summary>
	/// Makes at most one click per call, trying in order: pop the back-menu stack, the PlayBuy
	/// button, a Skip button, unpause, close the revive menu, restart from game over. It does
	/// nothing while an ad video shows, and logs only when something was clicked.
	/// </summary>
	public void Next () {
		if( !AdManager.IsVideoShowing() ){
			string txt = null;
			if( MainCanvas.GetBackCount() > 0 ){
				MainCanvas.PopBackMenu();
				txt = "BackStack";
			} else {
				var playBuy = GameObject.FindWithTag( "PlayBuy" );
				if( playBuy != null ){
					playBuy.GetComponent<PlayBuy>().ClkPlayBuy();
					txt = playBuy.name;
				} else {
					var skipBtn = GameObject.FindWithTag( "Skip" );
					if( skipBtn != null ){
						skipBtn.GetComponent<Button>().onClick.Invoke();
						txt = skipBtn.name;
					} else {
						var pauseMenu = GameObject.FindWithTag( "PauseMenu" );
						if( pauseMenu != null ){
							pauseMenu.GetComponent<PauseMenu>().ClkUnpause();
							txt = pauseMenu.name;
						} else {
							var reviveMenu = GameObject.FindWithTag( "ReviveMenu" );
							if( reviveMenu != null ){
								reviveMenu.GetComponent<ReviveMenu>().Deactivate();
								txt = reviveMenu.name;
							} else {
								var gameOverMenu = GameObject.FindWithTag( "GameOver" );
								if( gameOverMenu != null ){
									gameOverMenu.GetComponent<GameOverMenu>().ClkRestart();
									txt = gameOverMenu.name;
								}
							}
						}
					}
				}	
			}
			if( !string.IsNullOrEmpty( txt ) ){
				LogWrap.LogFormat( LogCat.Game, "Clicked next on {0} with '{1}'", txt, KeyNext );
			}
		}
	}

	private void ToggleLanguage () {
		var languages = (Language[]) Enum.GetValues( typeof( Language ) );
		var index = Array.IndexOf( languages, Loc.GetLanguage() );
		// Wraps from the last language to the first; with three languages, index 2 becomes 0 and
		// index 1 becomes 2. A current language missing from the enum gives -1, which is logged
		// and leaves the language unchanged.
		if( index >= languages.Length - 1 ){
			index = 0;
		} else if( index >= 0 ){
			index++;
		} else {
			LogWrap.LogErrorFormat( "Invalid array index {0} for language {1}", index,
			                       Loc.GetLanguage() );
		}
		if( index >= 0 ){
			Loc.SetLanguage( languages[index] );
			LogWrap.LogFormat( LogCat.Game, "Switched to language {0} with debug key '{1}'", languages[index], 
			                  KeyLang );
		}
	}

	private void ToggleUi () {
		// Any alpha other than exactly 1 becomes 1, so this always lands on fully shown or hidden.
		// Hidden UI also locks and hides the cursor.
		GrpMainCanvas.alpha = GrpMainCanvas.alpha == 1f ? 0f : 1f;
		Cursor.lockState = GrpMainCanvas.alpha == 1f ? CursorLockMode.None : CursorLockMode.Locked;
		Cursor.visible = GrpMainCanvas.alpha == 1f ? true : false;

		LogWrap.LogFormat( LogCat.Game, "Toggled GUI and cursor with '{0}'", KeyUi );
	}

	private void ToggleSlowMo () {
		var oldTimeScale = TimeScale.Get();
		// Any scale other than 1 returns to 1, so slow motion set elsewhere is cleared rather than
		// deepened. The event carries both the old and new scale.
		var newVal = TimeScale.Get() == 1f ? SlowMoScale : 1f;
		TimeScale.Set ( newVal );
		EventManager.FireTimeScale( new TimeScaleEventArgs( oldTimeScale, newVal ) );

		LogWrap.LogFormat( LogCat.Game, "Toggled slow mo with '{0}'", KeySlowMo );
	}

	private void ToggleWorld () {
		// Acts only on an active camera. A culling mask of 0 marks the blanked state, which
		// renders a solid colour. Leaving it restores the mask and background saved in Awake and
		// switches to skybox clearing.
		if( CamPlayer.isActiveAndEnabled ){
			if( CamPlayer.cullingMask == 0 ){
				CamPlayer.cullingMask = CamPlayerCull;
				CamPlayer.clearFlags = CameraClearFlags.Skybox;
				CamPlayer.backgroundColor = CamBgCol;
			} else {
				CamPlayer.cullingMask = 0;
				CamPlayer.clearFlags = CameraClearFlags.SolidColor;
				CamPlayer.backgroundColor = new Color32( 58, 158, 0, 0 );
			}
		}
	}
}
