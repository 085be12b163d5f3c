/*
 * Each physics step moves material matNum's alpha by rate toward zero, then back to its starting
 * alpha, repeating forever; origin 1 and rate 0.1 take ten steps each way.
 */
using UnityEngine;

public class holoFlash : MonoBehaviour {

	private float origin;
	private Color current;
	private float goal;
	private bool flashDir;
	public float rate;
	public int matNum;

	void Start () {
		origin = renderer.materials[matNum].color.a;
		goal = 0;
		current = renderer.materials[matNum].color;
		flashDir = true;
	}

	void FixedUpdate () {
		if (flashDir) {
			current.a = Mathf.MoveTowards(current.a,goal,rate);
			if (current.a == goal) {
				flashDir = false;
			}
		} else {
			current.a = Mathf.MoveTowards(current.a,origin,rate);
			if (current.a == origin) {
				flashDir = true;
			}
		}
		renderer.materials[matNum].color = current;
	}
}
