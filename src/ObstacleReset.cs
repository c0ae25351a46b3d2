/*
 * Disables any collider tagged Obstacle that enters this trigger, shadow included.
 */
using UnityEngine;

public class ObstacleReset : Trigger
{
	protected override void OnTrigger(Collider c)
	{
		if (c.tag == "Obstacle")
		{
			c.GetComponent<Obstacle>().Disable();
		}
	}
}
