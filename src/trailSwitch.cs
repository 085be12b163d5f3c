/*
 * Treats timer -1 as on, holding the full trail time; switching off counts the trail time down to
 * zero.
 */
using UnityEngine;


public class trailSwitch :  MonoBehaviour {
	private float timer = 0;
	private float maxTimer = 0;

	private TrailRenderer tr;

	// Use this for initialization
	void Start () {

		tr = GetComponent<TrailRenderer> ();
		maxTimer = tr.time;
	}

	void switchOff () {

		// Only an on trail restarts the countdown, so repeated switchOff calls don't reset it.
		if(timer == -1)
		{
			timer = maxTimer;
		}

	}

	void switchOn () {
		timer = -1;

	}

	void FixedUpdate()
	{
		if(timer == -1)
		{
			tr.time = maxTimer;
		}

		else {
				tr.time = timer;
		}

		if (timer > 0) {

			timer -= Time.deltaTime;

			if (timer < 0) {
				timer = 0;
			}
		}
	}

}
