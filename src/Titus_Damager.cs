/*
 * Drives one character's attack hitboxes from its animation state, once per physics step. Each
 * step refreshes the shared playerController `pc`, counts charge frames, refreshes the attack flag
 * and then hands the results to checkDamage. checkDamage matches the current state name and its
 * playtime window, builds a hitBox.dmUpdater payload and broadcasts it down this object's
 * hierarchy with "upDamage" then "dmActive". Outside a window, or when no attack is running, it
 * broadcasts the inactive `dmReset` payload and "resetDamage". The `madesound` flag limits each
 * window to one whoosh sound. The `charge` count feeds the damage and launch of the three smash
 * attacks.
 */
using UnityEngine;

public class Titus_Damager : MonoBehaviour {
	/// <summary>
	/// Number of FixedUpdate steps spent in a charge state, counted by upCharge. It is kept through
	/// the following smash state and added to that smash's damage and launch with integer division.
	/// Any other state sets it back to zero.
	/// </summary>
	int charge;

	/// <summary>
	/// Shared payload with isActive false, created once in Start. It is broadcast whenever hitboxes
	/// must be switched off, so the off signal allocates nothing.
	/// </summary>
	hitBox.dmUpdater dmReset;

	/// <summary>
	/// `madesound` is set once a window's sound has played and cleared by the reset branches, so
	/// the next window can play its own sound. `specialed` is only used by the last Final Smash
	/// window, so its sword spawner is created once per pass.
	/// </summary>
	bool madesound, specialed;

	/// <summary>
	/// Source of every state value read here: cstate/nstate names, cplaytime, face, hitlag,
	/// tchange, airborne and pnum.
	/// </summary>
	playerController pc;
	/// <summary>
	/// Requires a playerController on the same GameObject, because every FixedUpdate and
	/// checkDamage step dereferences `pc`.
	/// </summary>
	void Start () {
		pc = GetComponent<playerController>();
		// The reset payload stays inactive for the life of this component; nothing in this class
		// sets isActive on it again.
		dmReset = new hitBox.dmUpdater();
		dmReset.isActive = false;
	}
	/// <summary>
	/// The order matters. upCharge and checkDamage read the state refreshed by upInfo. upCharge
	/// runs before checkDamage, so a smash checked in this step already uses this step's charge.
	/// upAttack runs before the `attacking` test below.
	/// </summary>
	void FixedUpdate () {
		//update current variables
		pc.upInfo();
		
		//update charge	
		upCharge();

		//update attack
		pc.upAttack();

		// With no attack running, all hitboxes are switched off and the sound flag is cleared. The
		// dmActive broadcast here uses DontRequireReceiver, so it does not complain when no child
		// handles the message. checkDamage then returns without acting because it is gated on the
		// same flag.
		if( !pc.attacking){
			BroadcastMessage ("dmActive", dmReset, SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("resetDamage");
			madesound = false;
		}

		//check damage
		checkDamage();
	}

	/// <summary>
	/// Holds one independent if-block per state name, not an else chain. Every block whose test
	/// matches runs in the same step, in source order. Up B also matches on the next state, so it
	/// can run alongside the block for the current state. Every payload takes its horizontal launch
	/// component from pc.face, and negating pc.face sends a hit the other way.
	/// </summary>
	void checkDamage(){
		//right charge
		if(pc.attacking){
			// The charge states create no hitbox. They only play "Charge Sound" once while
			// pc.tchange is false.
			if(pc.cstate.IsName ("Forward Charge")){
				if(!pc.tchange){
					if(!madesound){
						madesound = true;
						Instantiate(Resources.Load ("Charge Sound"));
					}
				}else{
					// Clearing the flag while pc.tchange is true lets the charge sound play again
					// once pc.tchange turns false.
					madesound = false;
				}
			}
			//up charge
			if(pc.cstate.IsName ("Up Charge")){
				if(!pc.tchange){
					if(!madesound){
						madesound = true;
						Instantiate(Resources.Load ("Charge Sound"));
					}
				}else{
					madesound = false;
				}
			}
			//down charge
			if(pc.cstate.IsName ("Down Charge")){
				if(!pc.tchange){
					if(!madesound){
						madesound = true;
						Instantiate(Resources.Load ("Charge Sound"));
					}
				}else{
					madesound = false;
				}
			}
			//jab1
			if(pc.cstate.IsName ("Jab 1")){
				// Hitbox is live only while cplaytime is between 0.409 and 0.802 inclusive. The
				// else branch turns it off on both sides of that window.
				if(pc.cplaytime >= 0.409f && pc.cplaytime <= 0.802f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =5;
					dm.dmName = "arm";
					dm.launchPower = 10;
					dm.launchDirection = new Vector3(pc.face * 0.5f, 0.5f, 0);
					// Jab 1, Jab 2, Up Smash's first window, Down Throw, Pummel and most Final
					// Smash hits set notDamageBased to true. The heavier moves set it to false.
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "punch sound";
					dm.hitlag = 0.05f;
					dm.hitstun = 0.075f;
					// While the character is in hitlag, the payload is still sent but marked
					// inactive, so the hitbox is off without dropping its data. Most of the later
					// blocks repeat this check.
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					dm.identifier = "TitusJab1";
					// Data is sent with upDamage first, then the same payload goes out with
					// dmActive, to this GameObject and all its children.
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					// Only the first step of a window plays the whoosh. Later steps in the same
					// window see madesound set.
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 06 Sound"));
						madesound = true;
					}
				}else{
					// Outside the window the hitbox is switched off, and madesound is cleared so
					// the next jab window can play its sound again.
					BroadcastMessage ("dmActive", dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}
			//jab2
			if(pc.cstate.IsName ("Jab 2")){
				// Same shape as Jab 1 with a 0.5–0.837 window, 6 damage, the "lLeg" hitbox and a
				// kick sound.
				if(pc.cplaytime >= 0.5f && pc.cplaytime <= 0.837f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =6;
					dm.dmName = "lLeg";
					dm.launchPower = 10;
					dm.launchDirection = new Vector3(pc.face * 0.5f, 0.5f, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "kick sound";
					dm.hitlag = 0.05f;
					dm.hitstun = 0.075f;
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					dm.identifier = "TitusJab2";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 07 Sound"));
						madesound = true;
					}
				}else{
					BroadcastMessage ("dmActive", dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}
			//jab3
			if(pc.cstate.IsName ("Jab 3") && (pc.cplaytime >= .17f && pc.cplaytime <= .4f)){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =7;
				dm.dmName = "sword";
				dm.launchPower = 15;
				dm.launchDirection = new Vector3(pc.face * 0.5f, 0.5f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.hitlag = 0.05f;
				dm.hitstun = 0.075f;
				dm.identifier = "TitusJab3";
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 11 Sound"));
					madesound = true;
				}
			}
			//Ledge Attack
			if(pc.cstate.IsName ("Ledge Attack")){
				// No hitlag test and no hitlag value are set here. The payload goes out active
				// even while pc.hitlag is positive, with hitlag left at whatever the payload type
				// starts with.
				if(pc.cplaytime >= 0.3f && pc.cplaytime <= 0.65f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =7;
					dm.dmName = "sword";
					dm.launchPower = 15;
					dm.launchDirection = new Vector3(pc.face * 0.5f, 0.5f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitstun = 0.075f;
					dm.identifier = "TitusLedgeAttack";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}
			}
			//dash
			if(pc.cstate.IsName ("Dash Attack")){
				// The strongest non-charged ground hit in this class: 12 damage, launch 25 and a
				// flatter direction (0.6 across, 0.4 up).
				if(pc.cplaytime >= 0.262f && pc.cplaytime <= 0.878f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =12;
					dm.dmName = "lLeg";
					dm.launchPower = 25f;
					dm.launchDirection = new Vector3(pc.face * 0.6f, 0.4f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "kick sound";
					dm.hitlag = 0.1f;
					dm.hitstun = 0.125f;
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					dm.identifier = "TitusDashAttack";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 06 Sound"));
						madesound = true;
					}
				}
			}
			//ftilt
			if(pc.cstate.IsName ("Forward Tilt")&& (pc.cplaytime >= 0.1f && pc.cplaytime <= 0.8f)){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =10;
				dm.dmName = "sword";
				dm.launchPower = 20;
				dm.launchDirection = new Vector3(pc.face * 0.5f, 0.5f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.hitlag = 0.1f;
				dm.hitstun = 0.125f;
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				dm.identifier = "TitusForwardTilt";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
					madesound = true;
				}
			}
			//dtilt
			if(pc.cstate.IsName ("Down Tilt")&& (pc.cplaytime >= 0.25f && !pc.tchange)){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =10;
				dm.dmName = "sword";
				dm.launchPower = 20;
				dm.launchDirection = new Vector3(pc.face * 0.2f, 0.8f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.hitlag = 0.1f;
				dm.hitstun = 0.125f;
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				dm.identifier = "TitusDownTilt";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
					madesound = true;
				}
			}
			//uptilt
			if(pc.cstate.IsName ("Up Tilt") && pc.cplaytime >= 0.241f && pc.cplaytime <= 0.743f){
				// Here the reset runs only when pc.tchange is true inside the window. Leaving the
				// window by playtime alone sends no reset.
				if(!pc.tchange){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =10;
					dm.dmName = "sword";
					dm.launchPower = 20;
					dm.launchDirection = new Vector3(pc.face * 0.05f, 0.95f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitlag = 0.1f;
					dm.hitstun = 0.125f;
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					dm.identifier = "TitusUpTilt";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else{
					BroadcastMessage ("dmActive", dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}
			//upSmash
			if(pc.cstate.IsName ("Up Smash") && !pc.tchange){
				if(pc.cplaytime >= 0.066f && pc.cplaytime <= 0.205f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					// Integer division of the held charge. With charge 45, damage is 10 + 4 = 14.
					dm.damage =10 + charge/10;
					dm.dmName = "sword";
					dm.launchPower = 10;
					dm.launchDirection = new Vector3(pc.face * 0.05f, 0.95f, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitlag = 0.075f;
					dm.hitstun = 0.1f;
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					dm.identifier = "TitusUpSmash1";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.28f && pc.cplaytime <= 0.64f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =10 + charge/10;
					dm.dmName = "sword";
					dm.launchPower = 25 + charge/15;
					dm.launchDirection = new Vector3(pc.face * 0.05f, 0.95f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitlag = 0.15f;
					dm.hitstun = 0.175f;
					dm.identifier = "TitusUpSmash2";
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else{
					BroadcastMessage ("dmActive", dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}
			//Down Smash
			if(pc.cstate.IsName ("Down Smash") && !pc.tchange){
				if(pc.cplaytime >= 0.01f && pc.cplaytime <= 0.1f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =20 + charge/5;
					dm.dmName = "sword";
					dm.launchPower = 30 + charge/10;
					dm.launchDirection = new Vector3(pc.face * 0.3f, 0.7f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitlag = 0.15f;
					dm.hitstun = 0.175f;
					dm.identifier = "TitusDownSmash";
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.282f && pc.cplaytime <= 0.6f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =20 + charge/5;
					dm.dmName = "sword";
					dm.launchPower = 30 + charge/10;
					// The sign is flipped, so this hit launches opposite to the first window.
					dm.launchDirection = new Vector3(-pc.face * 0.3f, 0.7f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitlag = 0.15f;
					dm.hitstun = 0.175f;
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					dm.identifier = "TitusDownSmash";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else{
					BroadcastMessage ("dmActive", dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}
			//Getup attacks
			if(pc.cstate.IsName ("Getup Up Attack") && !pc.tchange){
				if(pc.cplaytime >= 0.234f && pc.cplaytime <= 0.364f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =10;
					dm.dmName = "sword";
					dm.launchPower =20;
					dm.launchDirection = new Vector3(pc.face * 0.3f, 0.7f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitlag = 0.1f;
					dm.hitstun = 0.125f;
					dm.identifier = "TitusGetupAttack";
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.544f && pc.cplaytime <= 0.7f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =10;
					dm.dmName = "sword";
					dm.launchPower =20;
					dm.launchDirection = new Vector3(-pc.face * 0.3f, 0.7f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitlag = 0.1f;
					dm.hitstun = 0.125f;
					dm.identifier = "TitusGetupAttack";
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else{
					BroadcastMessage ("dmActive", dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}
			//forwardsmash
			if(pc.cstate.IsName ("Forward Smash") && pc.cplaytime >= 0.2f && (pc.cplaytime <= 0.8f && !pc.tchange)){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =20 + charge/5;
				dm.dmName = "sword";
				dm.launchPower = 30 + charge/5;
				dm.launchDirection = new Vector3(pc.face * 0.5f, 0.5f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "Sword Slash 3 Sound";
				dm.hitlag = 0.15f;
				dm.hitstun = 0.175f;
				dm.identifier = "TitusForwardSmash";
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh Multiple 01 Sound"));
					madesound = true;
				}
			}
			//Up B
			if(pc.cstate.IsName ("Up B") || pc.nstate.IsName ("Up B")){
				// Grounded with Up B as the next state: launch 30 with hitlag 0.05, plus a whoosh.
				if(pc.nstate.IsName ("Up B") && !pc.airborne){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =15;
					dm.dmName = "sword";
					dm.launchPower = 30;
					dm.launchDirection = new Vector3(pc.face * 0.1f, 0.9f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitlag = 0.05f;
					dm.hitstun = 0.075f;
					dm.identifier = "TitusUpB";
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh Multiple 01 Sound"));
						madesound = true;
					}
				}else{
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =15;
					dm.dmName = "sword";
					dm.launchPower = 20;
					dm.launchDirection = new Vector3(pc.face * 0.1f, 0.9f, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitlag = 0.0f;
					dm.hitstun = 0.1f;
					dm.identifier = "TitusUpB";
					if(pc.hitlag > 0){
						dm.isActive = false;
					}
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						madesound = true;
					}
				}
			}
			//uAir
			if(pc.cstate.IsName ("uAir") && pc.cplaytime >= 0.253f && pc.cplaytime <= 0.595f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =15;
				dm.dmName = "sword";
				dm.launchPower = 20;
				dm.launchDirection = new Vector3(pc.face * 0f, 1, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.hitlag = 0.075f;
				dm.hitstun = 0.1f;
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				dm.identifier = "TitusuAir";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
					madesound = true;
				}
			}
			//nAir
			if(pc.cstate.IsName ("nAir") && pc.cplaytime >= 0.38f && pc.cplaytime <= 0.75f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =15;
				dm.dmName = "sword";
				dm.launchPower = 20;
				// This hit's launch direction points downward (-0.6 vertical), and isSpike is
				// true.
				dm.launchDirection = new Vector3(pc.face * 0.4f, -0.6f, 0);
				dm.notDamageBased = false;
				dm.isSpike = true;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.hitlag = 0.075f;
				dm.hitstun = 0.1f;
				dm.identifier = "TitusnAir";
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
					madesound = true;
				}
			}
			//dAir
			if(pc.cstate.IsName ("dAir") && pc.cplaytime >= 0.3f && pc.cplaytime <= 0.857f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =15;
				dm.dmName = "sword";
				dm.launchPower = 20;
				// Nearly straight down (-0.9 vertical), also marked as a spike.
				dm.launchDirection = new Vector3(pc.face * 0.1f, -0.9f, 0);
				dm.notDamageBased = false;
				dm.isSpike = true;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.hitlag = 0.075f;
				dm.hitstun = 0.1f;
				dm.identifier = "TitusdAir";
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
					madesound = true;
				}
			}
			//fair
			if(pc.cstate.IsName ("fAir") && pc.cplaytime >= 0.3f && pc.cplaytime <= 0.6f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =15;
				dm.dmName = "sword";
				dm.launchPower = 20;
				dm.launchDirection = new Vector3(pc.face *0.9f, 0.1f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.hitlag = 0.075f;
				dm.hitstun = 0.1f;
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				dm.identifier = "TitusfAir";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
					madesound = true;
				}
			}
			//bAir
			if(pc.cstate.IsName ("bAir") && pc.cplaytime >= 0.207f && pc.cplaytime <= 0.637f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =15;
				dm.dmName = "rLeg";
				dm.launchPower = 20;
				// Launches toward -pc.face, behind the character, and uses the rLeg hitbox instead
				// of the sword.
				dm.launchDirection = new Vector3(-pc.face * 0.8f, 0.2f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "kick sound";
				dm.hitlag = 0.075f;
				dm.hitstun = 0.1f;
				if(pc.hitlag > 0){
					dm.isActive = false;
				}
				dm.identifier = "TitusbAir";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 07 Sound"));
					madesound = true;
				}
			}
			//Back Throw
			if(pc.cstate.IsName ("Back Throw") && pc.cplaytime >= 0.387f && pc.cplaytime <= 0.768f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =12;
				dm.dmName = "sword";
				dm.launchPower = 20;
				dm.launchDirection = new Vector3(-pc.face *0.9f, 0.1f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "punch sound";
				dm.identifier = "TitusbThrow";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 06 Sound"));
					madesound = true;
				}
			}
			//Down throw
			if(pc.cstate.IsName ("Down Throw") && pc.cplaytime >= 0.225f && pc.cplaytime <= 0.617f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =12;
				dm.dmName = "sword";
				dm.launchPower = 25;
				// Straight up with launch 25 and notDamageBased true, unlike the other throws.
				dm.launchDirection = new Vector3(pc.face *0, 1, 0);
				dm.notDamageBased = true;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.identifier = "TitusdThrow";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
					madesound = true;
				}
			}
			//Forward throw
			if(pc.cstate.IsName ("Forward Throw") && pc.cplaytime >= 0.141f && pc.cplaytime <= 0.674f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =12;
				dm.dmName = "sword";
				dm.launchPower = 20;
				dm.launchDirection = new Vector3(pc.face *0.9f, 0.1f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "punch sound";
				dm.identifier = "TitusfThrow";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 06 Sound"));
					madesound = true;
				}
			}
			//Up Throw
			if(pc.cstate.IsName ("Up Throw") && pc.cplaytime >= 0.246f && pc.cplaytime <= 0.446f){
				hitBox.dmUpdater dm = new hitBox.dmUpdater();
				dm.damage =12;
				dm.dmName = "sword";
				dm.launchPower = 25;
				dm.launchDirection = new Vector3(pc.face *0.1f, 0.9f, 0);
				dm.notDamageBased = false;
				dm.isSpike = false;
				dm.isActive = true;
				dm.snd = "Sword Slash 2 Sound";
				dm.identifier = "TitusuThrow";
				BroadcastMessage("upDamage",dm);
				BroadcastMessage ("dmActive", dm);
				if(!madesound){
					Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
					madesound = true;
				}
			}
			//pummel
			if(pc.cstate.IsName ("Pummel")){
				if(pc.cplaytime >= 0.396f && pc.cplaytime <= 0.548f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "rLeg";
					dm.launchPower = 0;
					dm.launchDirection = new Vector3(pc.face *0, 0, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.isPummel = true;
					dm.snd = "kick sound";
					dm.identifier = "TitusPummel";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						madesound = true;
					}
				}else{
					BroadcastMessage ("dmActive", dmReset);
					BroadcastMessage("resetDamage");
					madesound = false;
				}
			}
			//Final smash
			if(pc.cstate.IsName ("Final Smash")){
				if(pc.cplaytime >= 0.012f && pc.cplaytime <= 0.030f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 9;
					dm.launchDirection = new Vector3(-pc.face *0.9f, 0.1f, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash1";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.039f && pc.cplaytime <= 0.060f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "rLeg";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0.0f, 1f, 0);
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "kick sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash2";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 07 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.066f && pc.cplaytime <= 0.083f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "punch sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash3";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.097f && pc.cplaytime <= 0.116f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "lLeg";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "kick sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash4";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 07 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.131f && pc.cplaytime <= 0.148f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash5";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.158f && pc.cplaytime <= 0.173f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "punch sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash6";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.200f && pc.cplaytime <= 0.215f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash7";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.227f && pc.cplaytime <= 0.251f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash8";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.258f && pc.cplaytime <= 0.273f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash9";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.286f && pc.cplaytime <= 0.309f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash10";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.316f && pc.cplaytime <= 0.332f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash11";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.344f && pc.cplaytime <= 0.367f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash12";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.375f && pc.cplaytime <= 0.387f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 5;
					dm.launchDirection = new Vector3(-pc.face *0.7f, 0.3f, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash13";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 02 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.438f && pc.cplaytime <= 0.453f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =3;
					dm.dmName = "sword";
					dm.launchPower = 6;
					dm.launchDirection = new Vector3(-pc.face *0f, 1, 0);
					dm.notDamageBased = true;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 2 Sound";
					dm.hitstun = 0.2f;
					dm.identifier = "TitusFinalSmash14";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh 11 Sound"));
						madesound = true;
					}
				}else if(pc.cplaytime >= 0.512f && pc.cplaytime <= 0.911f){
					hitBox.dmUpdater dm = new hitBox.dmUpdater();
					dm.damage =20;
					dm.dmName = "sword";
					dm.launchPower = 35;
					dm.launchDirection = new Vector3(pc.face *0f, 1, 0);
					dm.notDamageBased = false;
					dm.isSpike = false;
					dm.isActive = true;
					dm.snd = "Sword Slash 3 Sound";
					dm.hitstun = 0.1f;
					dm.identifier = "TitusFinalSmash15";
					BroadcastMessage("upDamage",dm);
					BroadcastMessage ("dmActive", dm);
					if(!madesound){
						Instantiate(Resources.Load ("Arm Whoosh Multiple 01 Sound"));
						madesound = true;
					}
					// The spawner is created once, on the first step of this window. The player
					// number comes from pc.pnum, and specialed blocks repeats for the rest of the
					// window.
					if(!specialed){
						GameObject spawner = Instantiate(Resources.Load ("Sword Spawner")) as GameObject;
						spawner.GetComponent<SwordSpawner>().pNum = pc.pnum;
						specialed = true;
					}
				}else{
					// Clearing specialed here means each new pass through the last window, for
					// example on a later Final Smash, creates another spawner.
					BroadcastMessage ("dmActive", dmReset);
					BroadcastMessage("resetDamage");
					specialed = false;
					madesound = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs every physics step, whether or not an attack is active. The count is in FixedUpdate
	/// steps, not seconds.
	/// </summary>
	void upCharge(){
		// One more step of charge for each step spent in a charge state. For example, 50 steps in
		// Up Charge give charge 50.
		if(pc.cstate.IsName ("Forward Charge") || pc.cstate.IsName ("Up Charge") || pc.cstate.IsName ("Down Charge")){
			charge++;
		}else if(!pc.cstate.IsName ("Forward Smash") && !pc.cstate.IsName ("Up Smash") && !pc.cstate.IsName ("Down Smash")){
			charge = 0;
		}
	}

}
