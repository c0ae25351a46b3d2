/*
 * Inspector settings for an obstacle's shadow: which object to use, whether to detach it, whether
 * to pin its height, and which axes follow the obstacle.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstacleShadow
{
	public GameObject Obj;

	public bool Unparent;

	public bool WorldOverride;

	public float WorldY;

	public Vector3 WorldRotOffset;

	public bool FollowX;

	public bool FollowY;

	public bool FollowZ;

	public bool IsFollow()
	{
		return Obj != null && (FollowX || FollowY || FollowZ);
	}
}
