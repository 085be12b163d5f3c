using UnityEngine;

public class ledgeBox : MonoBehaviour {

	public Transform ledgeGrabber;
	public int face;
	public int usableTimer;

	/// <summary>
	/// Counts usableTimer down by one each physics step, stopping at zero.
	/// </summary>
	void FixedUpdate () {
		if (usableTimer > 0) {
			usableTimer--;
		}


	}
}
