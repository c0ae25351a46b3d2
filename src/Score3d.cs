/*
 * Places a world-space label at the x position that equals a score, which is where the player
 * would be when reaching it. The label is then dropped onto whatever the FX-layer raycast below
 * hits.
 */
using UnityEngine;
using UnityEngine.UI;
using LocText = Crystal.LocText;

public class Score3d : MonoBehaviour
{
	[SerializeField] private Text TxtScore;
	private LocText LocScore;

	public void Set(int score)
	{
		// Adds a new LocText on each call, then localises the "HighScore" key with the score as
		// its variable.
		LocScore = TxtScore.gameObject.AddComponent<LocText>();
		LocScore.SetKey("HighScore");
		LocScore.SetVars(score);

		SetPos(score);
	}

	public void Set(string friend, int score)
	{
		TxtScore.text = friend;

		SetPos(score);
	}

	private void SetPos(float x)
	{
		transform.position = new Vector3(x, transform.position.y, transform.position.z);

		//Setting y position.
		float distance = 20;
		// Casts straight down from height 20 at z 0, over a length of 20, so only hits between y
		// 20 and y 0 count. If nothing is hit, the label keeps its current y.
		Ray ray = new Ray(new Vector3(x, distance, 0), new Vector3(0, -1, 0));
		RaycastHit rcHit;
		if (Physics.Raycast(ray, out rcHit, distance, Layers.GetLayerMask(Layers.FX)))
		{
			transform.position = new Vector3(transform.position.x, rcHit.point.y, transform.position.z);
		}
	}
}
