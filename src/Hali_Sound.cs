/*
 * Plays one-shot sounds tied to animator states by instantiating sound prefabs. Each step it also
 * writes the animator's current state and cplaytime into the shared controller, where Hali_Moves
 * reads them. Each flag fires its sound once on entering a state or timing window and is cleared
 * on leaving it, so looping animations sound again every cycle.
 */
using UnityEngine;

public class Hali_Sound : MonoBehaviour {
	private playerController pc;

	private bool rollsnd;
	private bool landsnd;
	private bool dodgesnd;
	private bool walksnd;
	private bool runsnd;
	private bool floorsnd;
	
	private void Start() {
		pc = GetComponent<playerController>();
	}

	private void FixedUpdate() {
		pc.cstate = pc.anim.GetCurrentAnimatorStateInfo(0);
		// The remainder keeps only the loop fraction, for example 2.3 becomes 0.3.
		pc.cplaytime = pc.cstate.normalizedTime % 1;

		upSound();
	}

	private void upSound() {
		if(pc.cstate.IsName("Land")) {
			if(!landsnd) {
				Instantiate(Resources.Load("Foot1 Sound"));
				landsnd = true;
			}
		}
		else {
			landsnd = false;
		}
		// Walking plays a footstep in two windows of each cycle, but only when the stick is tilted
		// past 0.41.
		if(pc.cstate.IsName("Locomotion") && Mathf.Abs(pc.haxis) > 0.41f) {
			if(pc.cplaytime >= 0.14f && pc.cplaytime <= 0.18f) {
				if(!walksnd) {
					walksnd = true;
					Instantiate(Resources.Load("Foot1 Sound"));
				}
			}
			else if(pc.cplaytime >= 0.59f && pc.cplaytime <= 0.63f) {
				if(!walksnd) {
					walksnd = true;
					Instantiate(Resources.Load("Foot1 Sound"));
				}
			}
			else {
				walksnd = false;
			}
		}
		else {
			walksnd = false;
		}
		
		// Running uses two earlier and wider windows per cycle.
		if(pc.cstate.IsName("Run") || pc.cstate.IsName("Run2")) {
			if(pc.cplaytime >= 0.22f && pc.cplaytime <= 0.27f) {
				if(!runsnd) {
					runsnd = true;
					Instantiate(Resources.Load("Foot1 Sound"));
				}
			}
			else if(pc.cplaytime >= 0.63f && pc.cplaytime <= 0.67f) {
				if(!runsnd) {
					runsnd = true;
					Instantiate(Resources.Load("Foot1 Sound"));
				}
			}
			else {
				runsnd = false;
			}
		}
		else {
			runsnd = false;
		}
		
		if(pc.cstate.IsName("Floored")) {
			if(!floorsnd) {
				floorsnd = true;
				Instantiate(Resources.Load("Floored Sound"));
			}
		}
		else {
			floorsnd = false;
		}
		
		if(pc.cstate.IsName("Air Dodge")) {
			if(!dodgesnd) {
				Instantiate(Resources.Load("Dodge Sound"));
				dodgesnd = true;
			}
		}
		else {
			dodgesnd = false;
		}
		
		if(pc.cstate.IsName("Front Roll") || pc.cstate.IsName("Back Roll") || pc.cstate.IsName("Ledge Roll")) {
			if(!rollsnd) {
				Instantiate(Resources.Load("Foot1 Sound"));
				rollsnd = true;
			}
		}
		else {
			rollsnd = false;
		}
	}
}
