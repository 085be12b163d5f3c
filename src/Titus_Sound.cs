/*
 * Each physics step copies the layer 0 animator state into the shared playerController as cstate,
 * and its position within the current loop as cplaytime, then plays one-shot sounds. Sounds play
 * when certain states are entered, or at footstep points in the walk and run clips. Each sound has
 * its own bool latch that is set when the sound spawns and cleared once its condition stops
 * holding, so a sound plays once per entry or footstep window instead of every step.
 */
using UnityEngine;

public class Titus_Sound : MonoBehaviour {

	playerController pc;
	bool rollsnd;
	bool landsnd;
	bool dodgesnd;
	bool grabsnd;
	bool walksnd;
	bool runsnd;
	bool floorsnd;
	// Use this for initialization
	void Start () {
		pc = GetComponent<playerController>();

	}
	
	void FixedUpdate () {
		pc.cstate = pc.anim.GetCurrentAnimatorStateInfo(0);
		//on state stuff
		pc.cplaytime = pc.cstate.normalizedTime % 1;
		
		upSound();
	}

	void upSound(){
		if(pc.cstate.IsName("Front Roll") || pc.cstate.IsName("Back Roll") || pc.cstate.IsName("Ledge Roll")){
			if(!rollsnd){
				Instantiate(Resources.Load("Foot1 Sound"));
				rollsnd = true;
			}
		}
		else
			rollsnd = false;
		if(pc.cstate.IsName("Land")){
				if(!landsnd){
				Instantiate(Resources.Load("Foot1 Sound"));
				landsnd = true;
			}
		}
		else{
			landsnd = false;
		}
		if(pc.cstate.IsName("Air Dodge") || pc.cstate.IsName("Sidestep")){
			if(!dodgesnd){
				Instantiate(Resources.Load("Dodge Sound"));
				dodgesnd = true;
			}
		}
		else{
			dodgesnd = false;
		}
		if(pc.cstate.IsName("Grab") || pc.cstate.IsName("Dash Grab")){
			if(!grabsnd){
				Instantiate(Resources.Load("Arm Whoosh 06 Sound"));
				grabsnd = true;
			}
		}
		else{
			grabsnd = false;
		}

		// Footsteps land at cplaytime 0.15 and 0.60, only while the stick is past 0.41. Leaving a
		// window clears walksnd, so the next one can play.
		if(pc.cstate.IsName("Locomotion") && Mathf.Abs(pc.haxis)>.41f){
			if(pc.cplaytime >= .14f && pc.cplaytime <= .16f){
				if(!walksnd){
					walksnd = true;
					Instantiate(Resources.Load("Foot1 Sound"));
				}
			}
			else if(pc.cplaytime >= .59f && pc.cplaytime <= .61f){
				if(!walksnd){
					walksnd = true;
					Instantiate(Resources.Load("Foot1 Sound"));
				}
			}
			else
				walksnd = false;
		}
		else
			walksnd = false;

		if(pc.cstate.IsName("Run") || pc.cstate.IsName("Run2")){
			if(pc.cplaytime >= .39f && pc.cplaytime <= .41f){
				if(!runsnd){
					runsnd = true;
					Instantiate(Resources.Load("Foot1 Sound"));
				}
			}
			else if(pc.cplaytime >= .89f && pc.cplaytime <= .91f){
				if(!runsnd){
					runsnd = true;
					Instantiate(Resources.Load("Foot1 Sound"));
				}
			}
			else
				runsnd = false;
		}
		else
			runsnd = false;

		if(pc.cstate.IsName("Floor Hit Up")){
			if(!floorsnd){
				floorsnd = true;
				Instantiate(Resources.Load("Floored Sound"));
			}
		}
		else{
			floorsnd = false;
		}
	}
}
