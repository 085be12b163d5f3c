/*
 * Emits a burst of 50 particles when it receives a shieldbreak message.
 */
using UnityEngine;

public class breakEmit : MonoBehaviour {

	void shieldbreak(){
		particleSystem.Emit(50);
	}
}
