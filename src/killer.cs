/*
 * When a Player-tagged collider enters, spawns the named effect at it, rotated by rot, then
 * destroys that player object.
 */
using UnityEngine;

public class killer : MonoBehaviour {

	public Vector3 rot;
	public string effect;
	public Transform gc;

	private void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			GameObject playerKill = Instantiate(Resources.Load(effect)) as GameObject;
			playerKill.transform.position = other.transform.position;
			playerKill.transform.Rotate(rot);
			Destroy(other.gameObject);
		}
	}
}
