/*
 * Stores the player number passed to setPlayer in pNum.
 */
using UnityEngine;

public class shield : MonoBehaviour {

	public int pNum;

	void setPlayer (int p) {
		pNum = p;
	}
}
