/*
 * Plays the game unattended when Enabled is ticked. A coroutine loops forever, waiting a random 2
 * to 4 seconds each time. If the main menu is present, it picks a random game mode. It then either
 * presses DebugInput.Next or holds normal movement, depending on the Settings state.
 * PlatformDestroy's Awake runs only when automation is off.
 */
using UnityEngine;
using System;
using System.Collections;
using Crystal;

public class DebugAutomation : PlatformDestroy {

	[SerializeField]
	private bool Enabled;

	private DebugInput DbgInput;

	private float MenuDelayMin = 2f;
	private float MenuDelayMax = 4f;

	public static bool IsEnabled { get; private set; }

	protected override void Awake () {
		if( !Enabled ){
			base.Awake();
		}
		DbgInput = GetComponent<DebugInput>();

		// Static copy read by DebugInput, which stops reading movement keys while automation
		// writes MoveNorm.
		IsEnabled = Enabled;
	}

	private void Start () {
		if( Enabled ){
			StartCoroutine( Run() );
		}
	}

	private IEnumerator Run () {
		while( true ){
			yield return new WaitForSeconds( UnityEngine.Random.Range( MenuDelayMin, MenuDelayMax ) );

			// Movement is released each pass, so it is held again only when the check below finds
			// gameplay.
			DebugInput.MoveNorm = false;

			var mainMenu = GameObject.FindWithTag( "MainMenu" );
			if( mainMenu != null ){
				var modes = (GameMode[]) Enum.GetValues( typeof( GameMode ) );
				var mode = modes[ UnityEngine.Random.Range( 0, modes.Length ) ];
				EventManager.FireMode( new ModeEventArgs( mode ) );
				LogWrap.Log( LogCat.Game, "Automation changed game mode to " + mode );

				yield return new WaitForSeconds( MenuDelayMin );
			}

			// Next is pressed outside action, during gameplay before the tutorial message is done,
			// or in action but not gameplay. In gameplay after the message, normal movement is
			// held instead.
			if( !Settings.IsAction || Settings.IsGameplay && !TutorialMove.IsMsgDone || 
			   Settings.IsAction && !Settings.IsGameplay ){
				DbgInput.Next();
			} else if( Settings.IsGameplay && !DebugInput.MoveNorm ){
				DebugInput.MoveNorm = true;
			}
		}
	}
}
