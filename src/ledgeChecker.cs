/*
 * While touching a Ledge-tagged collider, each physics step broadcasts its ledgeBox to this root
 * through ledgeFound.
 */
using UnityEngine;

public class ledgeChecker : MonoBehaviour {

	private void OnTriggerStay(Collider other) {
		if (other.CompareTag("Ledge")) {
			ledgeBox oLB = other.GetComponent<ledgeBox>();
			transform.root.BroadcastMessage("ledgeFound", oLB, SendMessageOptions.DontRequireReceiver);
		}
	}
}
