/*
 * Holds references to a level stream, a text label and chunk resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugChunk : MonoBehaviour {

	[SerializeField]
	private LevelStream ObstacleStream;
	[SerializeField]
	private Text TxtChunk;

	private ChunkRsc[] ChunkVals;
}
