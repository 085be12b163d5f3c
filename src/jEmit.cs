/*
 * Emits one particle when the jumpemit message arrives.
 */
using UnityEngine;

public class jEmit : MonoBehaviour {

	void jumpemit() {
		particleSystem.Emit(1);
	}
}
