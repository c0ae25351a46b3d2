/*
 * Debug hooks that set the Intro and Climb bool parameters on two animators. The name hashes are
 * computed once in Awake.
 */
using UnityEngine;

public class DebugAnim : MonoBehaviour {

	[SerializeField]
	private Animator AnimIntro;
	[SerializeField]
	private Animator AnimClimb;
	
	private int HashClimb;
	private int HashIntro;

	private void Awake () {
		HashClimb = Animator.StringToHash( "Climb" );
		HashIntro = Animator.StringToHash( "Intro" );
	}

	public void Intro () {
		AnimIntro.SetBool( HashIntro, true );
	}

	public void Climb () {
		AnimClimb.SetBool( HashClimb, true );
	}
}
