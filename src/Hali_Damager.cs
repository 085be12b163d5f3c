/*
 * Sets a character's hitboxes on each physics step from its current animation state. FixedUpdate
 * refreshes the playerController, counts charge steps and updates the attack. When the character
 * is not attacking it switches every hitbox off. Otherwise checkDamage matches the state name and,
 * inside a cplaytime window, builds a hitBox.dmUpdater and broadcasts it to child objects. Each
 * move's whoosh sound plays once per attack, guarded by madesound, and a positive pc.hitlag sends
 * the data with isActive false.
 */
using UnityEngine;

public class Hali_Damager : MonoBehaviour {
	playerController pc;
	int charge;
	/// <summary>
	/// Shared inactive update used to switch hitboxes off; Start sets isActive false once and the
	/// object is reused.
	/// </summary>
	hitBox.dmUpdater dmReset;
	bool madesound;
	void Start () {
		pc = GetComponent<playerController>();
		dmReset = new hitBox.dmUpdater();
		dmReset.isActive = false;
	}
	void FixedUpdate () {
		// Both pc updates run before pc.attacking is read, so the check below uses the values they
		// leave.
		pc.upInfo();
		upCharge();
		pc.upAttack();
		if(!pc.attacking)
		{
			// DontRequireReceiver lets this pass with no dmActive handler; the resetDamage
			// broadcast uses the default options.
			BroadcastMessage("dmActive",dmReset,SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("resetDamage");
			// Clearing this lets the next attack play its sound.
			madesound = false;
		}
		checkDamage();
	}
	
	void checkDamage(){
		if(pc.attacking)
		{
			// While tchange is false the charge sound plays once; a true tchange clears madesound
			// so it can play again.
			if(pc.cstate.IsName("Up Charge") )
			{
				if(!pc.tchange){
					if(!madesound){
						madesound = true;
						Instantiate(Resources.Load("Charge Sound"));
					}
				}
				else
				{
					madesound = false;
				}
			}
			if(pc.cstate.IsName("Ledge Attack"))
			{
				// Outside the window nothing is sent: at 0.75 the ledge kick is live, at 0.9 it is
				// not.
				if(pc.cplaytime >= 0.67f && pc.cplaytime <= 0.83f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 7;
					my_dm.dmName = "lLeg";
					my_dm.launchPower = 15f;
					// x follows pc.face, so facing -1 gives (-0.5, 0.5, 0).
					my_dm.launchDirection = new Vector3(pc.face*.5f,.5f,0f);
					my_dm.notDamageBased = false;
					my_dm.isSpike = false;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					// Sets no hitlag and, unlike the moves below, is not switched off by
					// pc.hitlag.
					my_dm.hitstun = 0.075f;
					my_dm.identifier = "haliLedgeAttack";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}
			}
			if(pc.cstate.IsName("Forward Tilt"))
			{
				if(pc.cplaytime >= 0.44f && pc.cplaytime <= 0.70f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 15;
					my_dm.dmName = "lLeg";
					my_dm.launchPower = 20f;
					my_dm.launchDirection = new Vector3(pc.face*.6f,.4f,0f);
					my_dm.notDamageBased = false;
					my_dm.isSpike = false;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.15f;
					my_dm.hitstun = 0.175f;
					// During hitlag the update is still broadcast, but with isActive false.
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HaliForwardTilt";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}
			}
			if(pc.cstate.IsName("Dash Attack"))
			{
				if(pc.cplaytime >= 0.20f && pc.cplaytime <= 0.70f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 12;
					my_dm.dmName = "lElbow";
					my_dm.launchPower = 25f;
					my_dm.launchDirection = new Vector3(pc.face*.6f,.4f,0f);
					my_dm.notDamageBased = false;
					my_dm.isSpike = false;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.1f;
					my_dm.hitstun = 0.125f;
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HaliDashAttack";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 06 Sound"));
						madesound = true;
					}
				}
			}
			if(pc.cstate.IsName("uAir"))
			{
				if(pc.cplaytime >= 0.45f && pc.cplaytime <= 0.70f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 15;
					my_dm.dmName = "rLeg";
					my_dm.launchPower = 20f;
					// x is always 0, so the launch is straight up whichever way the character
					// faces.
					my_dm.launchDirection = new Vector3(pc.face*.0f,1f,0f);
					my_dm.notDamageBased = false;
					my_dm.isSpike = false;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.1f;
					my_dm.hitstun = 0.125f;
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HaliuAir";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}
			}
			if(pc.cstate.IsName("nAir"))
			{
				if(pc.cplaytime >= 0.30f && pc.cplaytime <= 0.75f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 15;
					my_dm.dmName = "rLeg";
					my_dm.launchPower = 20f;
					my_dm.launchDirection = new Vector3(pc.face*.5f,.5f,0f);
					my_dm.notDamageBased = false;
					my_dm.isSpike = false;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.1f;
					my_dm.hitstun = 0.125f;
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HalinAir";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}
			}			
			if(pc.cstate.IsName("dAir"))
			{
				if(pc.cplaytime >= 0.30f && pc.cplaytime <= 0.37f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 15;
					my_dm.dmName = "lElbow";
					my_dm.launchPower = 20f;
					my_dm.launchDirection = new Vector3(pc.face*.1f,-.9f,0f);
					my_dm.notDamageBased = false;
					// Flagged as a spike, with a mostly downward launch of (0.1, -0.9) scaled by
					// face.
					my_dm.isSpike = true;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.1f;
					my_dm.hitstun = 0.125f;
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HalidAir";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}
			}			
			if(pc.cstate.IsName("bAir"))
			{
				if(pc.cplaytime >= 0.58f && pc.cplaytime <= 0.65f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 20;
					my_dm.dmName = "rLeg";
					my_dm.launchPower = 25f;
					// Negated face launches behind the character: face 1 gives (-0.8, 0.2, 0).
					my_dm.launchDirection = new Vector3(-pc.face*.8f,.2f,0f);
					my_dm.notDamageBased = false;
					my_dm.isSpike = false;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.125f;
					my_dm.hitstun = 0.15f;
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HalibAir";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					// The same object is sent again with only dmName changed, so rLeg and lLeg get
					// identical values.
					my_dm.dmName = "lLeg";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 07 Sound"));
						madesound = true;
					}
				}
			}			
			if(pc.cstate.IsName("Jab 1"))
			{
				if(pc.cplaytime >= 0.4f && pc.cplaytime <= 0.9f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 5;
					my_dm.dmName = "fist";
					my_dm.launchPower = 10f;
					my_dm.launchDirection = new Vector3(pc.face*.2f,.8f,0f);
					// Jab 1 is the only move here with notDamageBased set true.
					my_dm.notDamageBased = true;
					my_dm.isSpike = false;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.075f;
					my_dm.hitstun = 0.1f;
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HaliJab1";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					my_dm.dmName = "lLeg";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 07 Sound"));
						madesound = true;
					}
				}
				else
				{
					// Outside the Jab 1 window hitboxes are cleared at once and madesound reset,
					// even while pc.attacking stays true.
					BroadcastMessage("dmActive",dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}	
			if(pc.cstate.IsName("Jab 2"))
			{
				if(pc.cplaytime >= 0.35f && pc.cplaytime <= 0.8f)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 10;
					my_dm.dmName = "lElbow";
					my_dm.launchPower = 30f;
					my_dm.launchDirection = new Vector3(pc.face*.1f,-.9f,0f);
					my_dm.notDamageBased = false;
					my_dm.isSpike = true;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.075f;
					my_dm.hitstun = 0.1f;
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HaliJab2";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}
			}			
			if(pc.cstate.IsName("Up Tilt"))
			{
				// No lower bound: the hit is live from the start of Up Tilt until 0.7, provided
				// tchange is false.
				if(pc.cplaytime <= 0.7f && !pc.tchange)
				{
					hitBox.dmUpdater my_dm = new hitBox.dmUpdater();
					my_dm.damage = 13;
					my_dm.dmName ="fist";
					my_dm.launchPower = 25f;
					my_dm.launchDirection = new Vector3(pc.face*.15f,.85f,0f);
					my_dm.notDamageBased = false;
					my_dm.isSpike = false;
					my_dm.isActive = true;
					my_dm.snd = "kick sound";
					my_dm.hitlag = 0.15f;
					my_dm.hitstun = 0.175f;
					if(pc.hitlag>0){my_dm.isActive = false;}
					my_dm.identifier = "HaliUpTilt";
					BroadcastMessage("upDamage",my_dm);
					BroadcastMessage("dmActive",my_dm);
					if(!madesound)
					{
						Instantiate(Resources.Load("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}
				else
				{
					// As with Jab 1, leaving the window or a true tchange clears the hitboxes and
					// re-arms the sound.
					BroadcastMessage("dmActive",dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}	

		}
	}
	/// <summary>
	/// charge rises by one per step in any of the three charge states, holds through any Smash
	/// state and resets to 0 in any other state; for example, 30 steps in Up Charge followed by Up
	/// Smash keeps 30.
	/// </summary>
	void upCharge(){
		if(pc.cstate.IsName("Forward Charge") || pc.cstate.IsName("Up Charge") || pc.cstate.IsName("Down Charge"))
		{
			charge++;
		}
		else if(!pc.cstate.IsName("Forward Smash") && !pc.cstate.IsName("Up Smash") && !pc.cstate.IsName("Down Smash"))
		{
			charge = 0;
		}
	}
}
