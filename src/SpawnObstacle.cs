/*
 * Obstacle spawn point that resolves an obstacle path for the base spawner and hands placement to
 * Obstacle.Reset. On teleport it disables the active pooled obstacles.
 */
using Crystal;
using UnityEngine;

public class SpawnObstacle : SpawnPoint
{
	[SerializeField] private ObstacleRsc Rsc;
	
	protected override void Awake()
	{
		// The path must be set before base.Awake, which may start spawning from it straight away.
		if (ActivateOnLoad)
		{
			SetRsc(Rsc);
		}

		base.Awake();
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();

		EventManager.OnTeleport += OnTeleport;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		EventManager.OnTeleport -= OnTeleport;
	}

	public void SetRsc(ObstacleRsc rsc)
	{
		Rsc = rsc;

		if (ResourceNames.IsValid(Rsc, gameObject))
		{
			RscString = ResourceNames.Get(Rsc);
		}
	}

	private void OnTeleport()
	{
		// Only respawning points clear their active obstacles, but either way PlrKnockedOut is
		// cleared so the respawn loop resumes placing.
		if (RespawnTime > 0)
		{
			var pool = ObjPool.GetAll();

			for (var i = 0; i < pool.Count; i++)
			{
				var obj = pool[i];

				if (obj != null && obj.activeSelf)
				{
					var obs = obj.GetComponent<Obstacle>();
					obs.Disable();
				}
			}
		}

		PlrKnockedOut = false;
	}

	protected override void Reset(GameObject obj, Vector3 pos, Quaternion rot)
	{
		var obs = obj.GetComponent<Obstacle>();
		// Obstacle.Reset is used in place of the base version, which sets the transform and
		// activates the object itself.
		obs.Reset(pos, rot);
	}
}
