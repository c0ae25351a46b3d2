using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class ChunkMeta {
	[SerializeField] ChunkRsc Rsc;
	[SerializeField] int Req;

	public static ChunkRsc GetRandom (ChunkMeta[] chunkMetas, int currChunks) {
		ChunkRsc rsc = ChunkRsc.BigBalls;
		// Generate a list of all chunkMetas that fulfill the requirement for current chunks
		ChunkMeta[] reqMetas = chunkMetas.Where(cm => cm.Req <= currChunks).ToArray();
		// Pick randomly one of the available metas
		if(reqMetas.Length > 0) {
			rsc = reqMetas[Random.Range(0, reqMetas.Length)].Rsc;
		} else {
			// Falls back to BigBalls when none qualify.
			Crystal.LogWrap.LogError("No chunk metas fulfilled the metadata requirement for current chunks = " + currChunks);
		}
		return rsc;
	}
}

public class LevelStream : MonoBehaviour {
	[SerializeField] int Id;
	[SerializeField] ChunkMeta[] ChunkRscs;
	[SerializeField] ChunkRsc ChunkDebug;
	[SerializeField] int ChunkLimit = 3;
	public static Dictionary<int, int> ChunkTotal = new Dictionary<int, int>();
	[SerializeField] Vector3 DefaultEndpoint;
    Transform Endpoint;
	List<GameObject> Chunks = new List<GameObject>();

	void OnEnable () {
		EventManager.OnPlay    += Activate;
		EventManager.OnRestart += Deactivate;
		EventManager.OnChunk   += OnChunk;
	}
	void OnDisable () {
		EventManager.OnPlay    -= Activate;
		EventManager.OnRestart -= Deactivate;
		EventManager.OnChunk   -= OnChunk;
	}
	void Activate () {
		Endpoint = new GameObject().transform;
		Endpoint.transform.position = DefaultEndpoint;
        Endpoint.name = name + "Endpoint";
		// Reset before the first FireChunk, since OnChunk reads this entry.
		ChunkTotal[Id] = 0;
		EventManager.FireChunk( new ChunkEventArgs(Id) );
	}
	void Deactivate () {
        Destroy(Endpoint.gameObject);
		foreach(GameObject chunk in Chunks) {
			Destroy(chunk);
		}
		Chunks.Clear();
		ChunkTotal[Id] = 0;
	}
	void OnChunk (ChunkEventArgs e) {
		if(e.StreamId == Id) {
			// Pick the chunk to load and load it
			ChunkRsc rsc = ChunkRsc.ErrorNotSet;
			// Override chunk selection
			// An override with the challenge win chunk overrides the chunk debug
			if(e.Override && e.Chunk == ChunkRsc.ChallengeWin) {
				rsc = e.Chunk;
			}
			// Chunk debug is next
			else if(ChunkDebug != ChunkRsc.ErrorNotSet) {
				rsc = ChunkDebug;
			}
			// Override is next
			else if(e.Override) {
				rsc = e.Chunk;
			}
			// Pick the chunk randomly if all overrides are missing
			else {
				rsc = ChunkMeta.GetRandom(ChunkRscs, ChunkTotal[Id]);
			}
			LoadChunk(rsc);
		}
	}
	// Methods - Private
	void LoadChunk (ChunkRsc rsc) {
		// Increase the chunk count
		ChunkTotal[Id]++;
		// Load the chunk
		GameObject chunkPrefab = Crystal.Util.LoadResourceGO(ResourceNames.Get(rsc));
		// Each chunk is placed at the previous chunk's endpoint, then the endpoint moves to the
		// new chunk's own endpoint.
		GameObject chunk = Instantiate(chunkPrefab, Endpoint.transform.position, Endpoint.transform.rotation);
		chunk.transform.SetParent(transform);
		Chunks.Add(chunk);
		// Update the endpoint
		Chunk chunkBase = chunk.GetComponent<Chunk>();
		// Every chunk prefab must have a Chunk component with Endpoint set.
		Endpoint.position = chunkBase.Endpoint.position;
		Endpoint.rotation = chunkBase.Endpoint.rotation;
		// Optimise Chunks
		OptimiseChunks();
	}
	void OptimiseChunks() {
		// Keeps only the newest ChunkLimit chunks, oldest first out.
		while(Chunks.Count > ChunkLimit) {
			Destroy(Chunks[0]);
			Chunks.RemoveAt(0);
		}
	}
}
