/*
 * On start, fires the play and game events, then arms one obstacle spawner with a set resource.
 */
using UnityEngine;

public class DebugAudio : MonoBehaviour {

	[SerializeField]
	private SpawnObstacle SpawnPt;
	[SerializeField]
	private ObstacleRsc Rsc;

	private void Start () {
		EventManager.FirePlay();
		EventManager.FireGame();
		SpawnPt.SetRsc( Rsc );
		SpawnPt.Activate();
	}
}
