/*
 * Activate picks the respawn delay and the spawn positions. RunSpawning then fills a pool over
 * several frames, places one pooled object per position and repeats every RespawnTime. Subclasses
 * must set RscString before Activate runs and may override Reset to place objects their own way.
 * Knockout and revive toggle PlrKnockedOut, which only skips placements and does not stop the
 * loop.
 */
using System.Collections;
using Crystal;
using UnityEngine;

/// <summary>
/// Spawns pooled prefab copies at one point or at positions inside a BoxCollider, optionally
/// respawning on a timer, paused from a knockout until the revive.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	protected string RscString;
	[SerializeField] protected bool ActivateOnLoad;

	[SerializeField] private SpawnAmt NumMethod;
	[SerializeField] private int NumMin = 1;
	[SerializeField] private int NumMax = 1;
	[SerializeField] private Bool3 EvenSpacing;
	[SerializeField] private Vector3 VaryPos;
	[SerializeField] private float RespawnMin;
	[SerializeField] private float RespawnMax;
	/// <summary>
	/// Zero or less means objects are placed once and the coroutine ends.
	/// </summary>
	protected float RespawnTime;
	[SerializeField] private int PoolSize;
	
	protected bool PlrKnockedOut;

	public Pool ObjPool { get; private set; }
	public bool IsComplete { get; private set; }
	
	protected virtual void Awake()
	{
		if (ActivateOnLoad)
		{
			Activate();
		}
	}

	protected virtual void OnEnable()
	{
		EventManager.OnKnockout += Deactivate;
		EventManager.OnRevive += OnRevive;
	}

	protected virtual void OnDisable()
	{
		EventManager.OnKnockout -= Deactivate;
		EventManager.OnRevive -= OnRevive;
	}

	/// <summary>
	/// Overrides the serialized count range, spacing and jitter, then activates as usual.
	/// </summary>
	public void Activate(int numMin, int numMax, Bool3 evenSpacing, Vector3 varyPos)
	{
		NumMin = numMin;
		NumMax = numMax;
		EvenSpacing = evenSpacing;
		VaryPos = varyPos;

		Activate();
	}
	
	public void Activate()
	{
		var box = GetComponent<BoxCollider>();
		RespawnTime = Difficulty.RandLow(RespawnMin, RespawnMax);
		
		// Without a box the single spawn position is this transform's position plus jitter, and
		// the count settings are ignored.
		if (box == null)
		{
			var pos = new[] { transform.position };
			VaryPositions(pos, VaryPos);
			StartCoroutine(RunSpawning(pos, transform.rotation));
		}
		else
		{
			Bounds bounds = box.bounds;
			// NumMethod Random draws the count with RandHigh and any other method with RandLow;
			// NumMax + 1 is passed as the upper bound.
			var positions = RandomPos(bounds, (NumMethod == SpawnAmt.Random ? Difficulty.RandHigh(NumMin, NumMax + 1) : Difficulty.RandLow(NumMin, NumMax + 1)));
			VaryPositions(positions, VaryPos);
			StartCoroutine(RunSpawning(positions, transform.rotation));
			
			// The box only supplies bounds, so it is disabled once they are read.
			box.enabled = false;
		}
	}

	private void Deactivate()
	{
		PlrKnockedOut = true;
	}

	private void OnRevive()
	{
		PlrKnockedOut = false;
	}

	private void OnDestroy()
	{
		// Pooled objects are destroyed along with their spawner.
		if (ObjPool != null)
		{
			ObjPool.DestroyAll();
		}
	}

	private IEnumerator RunSpawning(Vector3[] positions, Quaternion rot)
	{
		if (string.IsNullOrEmpty(RscString))
		{
			LogWrap.LogError("Invalid resource string on " + name);
		}
		else
		{
			var pfb = Util.LoadResourceGO(RscString);
			// The pool holds at least one object per position, and PoolSize can only raise that.
			var poolSize = Mathf.Max(positions.Length, PoolSize);
			ObjPool = new Pool(pfb, 0, null);
			
			for (var i = 0; i < poolSize; i++)
			{
				ObjPool.Add();
				// One object is added per frame, so placement starts poolSize frames after
				// activation.
				yield return null;  // wait a frame so that they can awake & setup
			}

			SetTfm(positions, rot, ObjPool);

			IsComplete = true;
			
			// RespawnTime is read on each pass, so a subclass setting it to zero ends respawning
			// after the current wait.
			while (RespawnTime > 0)
			{
				yield return new WaitForSeconds(RespawnTime);

				if (!PlrKnockedOut)
				{
					SetTfm(positions, rot, ObjPool);
				}
			}
		}
	}
	
	private void SetTfm(Vector3[] positions, Quaternion rot, Pool pool)
	{
		for (var n = 0; n < positions.Length; n++)
		{
			SetTfm(positions[n], rot, pool);
		}
	}

	private void SetTfm(Vector3 pos, Quaternion rot, Pool pool)
	{
		var obj = pool.Get();
		Reset(obj, pos, rot);
	}

	protected virtual void Reset(GameObject obj, Vector3 pos, Quaternion rot)
	{
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		obj.SetActive(true);
	}
	
	private Vector3[] RandomPos(Bounds b, int amt)
	{
		var positions = new Vector3[amt];

		// A single position is fully random even when an axis asks for even spacing.
		if (amt == 1)
		{
			positions[0] = RandomPos(b);
		}
		else
		{
			for (var i = 0; i < positions.Length; i++)
			{
				positions[i] = new Vector3(
					GetPos(b.min.x, b.max.x, EvenSpacing.X, i, amt),
					GetPos(b.min.y, b.max.y, EvenSpacing.Y, i, amt),
					GetPos(b.min.z, b.max.z, EvenSpacing.Z, i, amt)
				);
			}
		}

		return positions;
	}
	
	private Vector3 RandomPos(Bounds b)
	{
		return new Vector3(
			Random.Range(b.min.x, b.max.x),
			Random.Range(b.min.y, b.max.y),
			Random.Range(b.min.z, b.max.z)
			);
	}

	private float GetPos(float min, float max, bool even, int idx, int total)
	{
		// Even spacing spreads items from min to max inclusive; for min 0, max 10 and 3 items the
		// values are 0, 5 and 10. Otherwise the axis value is random within the bounds.
		return (even && total > 1) ? min + (max - min) * idx / (total - 1) : Random.Range(min, max);
	}
	
	private void VaryPositions(Vector3[] positions, Vector3 variance)
	{
		for (var i = 0; i < positions.Length; i++)
		{
			// Each axis gets independent uniform jitter within plus or minus its variance, so a
			// zero vector leaves positions unchanged.
			positions[i] += new Vector3(
				Random.Range(-variance.x, variance.x),
				Random.Range(-variance.y, variance.y),
				Random.Range(-variance.z, variance.z)
			);
		}
	}
}
