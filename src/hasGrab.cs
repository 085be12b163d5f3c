/*
 * While setGrabActive has enabled it, each physics step offers this root to another Player-tagged
 * collider's root through checkGrabbable.
 */
using UnityEngine;

public class hasGrab : MonoBehaviour {

	private bool active;

	private void OnTriggerStay(Collider other) {
		if (other.CompareTag("Player") && other.transform.root != transform.root && active) {
			other.transform.root.BroadcastMessage("checkGrabbable", transform.root, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void setGrabActive(bool set) {
		active = set;
	}
}
