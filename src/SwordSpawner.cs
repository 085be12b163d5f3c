using UnityEngine;

/// <summary>
/// The finisher's sword rain. On its first step it raises a row of swords across the stage, each
/// told its owner's player number so they never hit the owner, then goes.
/// </summary>
public class SwordSpawner : MonoBehaviour {

	public int pNum;

	void FixedUpdate () {
		for (int i = -4; i <= 4; i++) {
			GameObject sword = Instantiate(Resources.Load("Sword")) as GameObject;
			sword.transform.position = transform.position + new Vector3(i*1.5f, 0, 0);
			sword.BroadcastMessage("setPlayer", pNum);
		}
		Destroy(gameObject);
	}
}
