/*
 * Spawns player characters into the scene from prefabs loaded by name through Resources. The spawn
 * methods put a character on a newly made platform at that player's spawnPos slot and record it in
 * the gmController's character list, while the backfall methods drop a separate prefab at a random
 * x. Every method takes a 1-based player number and indexes the per-player arrays with pnum-1.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
	public float maxbfx;
	public float bfy;
	public float bfz;
	gmController gc;
	public float yOff;
	public int[] outfit = new int[4];
	public Vector3[] spawnPos = new Vector3[4];

	// Use this for initialization
	void Start () {
		// The spawn methods write into gc.characters, so they rely on this having run first.
		gc = GetComponent<gmController>();
	}
	
	void BackfallTitus (int pnum){
		// The float overload of Random.Range includes both ends, so x falls anywhere in [-maxbfx,
		// maxbfx], while y and z are fixed.
		float randx = Random.Range(-maxbfx,maxbfx);
		Vector3 spawnTarget = new Vector3(randx,bfy,bfz);

		GameObject g = Instantiate(Resources.Load("Titus_Backfall")) as GameObject;
		g.transform.position = spawnTarget;
		// SendMessage reaches only the root object's components, while setOutfit below is
		// broadcast to its children too.
		g.SendMessage("setPlayer", pnum);
		g.BroadcastMessage("setOutfit", outfit[pnum-1]);

	}

	void BackfallHali (int pnum){
		float randx = Random.Range(-maxbfx,maxbfx);
		Vector3 spawnTarget = new Vector3(randx,bfy,bfz);
		
		GameObject g = Instantiate(Resources.Load("Hali_Backfall")) as GameObject;
		g.transform.position = spawnTarget;
		g.SendMessage("setPlayer", pnum);
		g.BroadcastMessage("setOutfit", outfit[pnum-1]);
	}

	void spawnTitus(int pnum) {
		GameObject g = Instantiate(Resources.Load("titus")) as GameObject;
		g.BroadcastMessage("setPlayer",pnum);
		g.BroadcastMessage ("setOutfit", outfit[pnum-1]);
		gc.characters[pnum-1] = g.transform;

		GameObject platform = Instantiate(Resources.Load("rezPlatform")) as GameObject;
		platform.transform.position = spawnPos[pnum-1];
		// Lifts the character 1.11 units above the platform, and charPos hands the same offset to
		// spPlatform.
		g.transform.position = platform.transform.position + new Vector3(0,1.11f,0);
		spPlatform sp = platform.GetComponent<spPlatform>();
		sp.yOff = yOff;
		sp.spCharacter = g.transform;
		sp.charPos = new Vector3(0,1.11f,0);
	}
	
	void spawnHali(int pnum) {
		GameObject g = Instantiate(Resources.Load("hali")) as GameObject;
		g.BroadcastMessage("setPlayer",pnum,SendMessageOptions.DontRequireReceiver);
		g.BroadcastMessage ("setOutfit", outfit[pnum-1]);
		gc.characters[pnum-1] = g.transform;

		GameObject platform = Instantiate(Resources.Load("rezPlatform")) as GameObject;
		platform.transform.position = spawnPos[pnum-1];
		g.transform.position = platform.transform.position + new Vector3(0,1.11f,0);
		spPlatform sp = platform.GetComponent<spPlatform>();
		sp.yOff = yOff;
		sp.spCharacter = g.transform;
		sp.charPos = new Vector3(0,1.11f,0);

	}
}
