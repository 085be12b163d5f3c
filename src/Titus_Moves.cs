using UnityEngine;

/// <summary>
/// Drives one fighter each physics step; playerController holds the shared state and this class
/// applies the fighter-specific forces, facing and ledge rules.
/// </summary>
public class Titus_Moves : MonoBehaviour {

	playerController pc;
	// Use this for initialization
	void Awake () {
		// Both GetComponent and the child lookup run in Awake, so playerController must sit on the
		// same object and the model child must be named exactly as written, or every later pc
		// access fails.
		pc = GetComponent<playerController>();
		pc.walkSpeed = 1.25f; //walk speed of character. (lower number) = slower movement
		pc.character = transform.Find("Titus 1.02"); //The 3D character object who's rotation is controlled (set face direction).
	}

	/// <summary>
	/// Order matters: upForce reads jpressure and rprep set last step, upAnim sends inputs recorded
	/// by upInput, and upLag runs last so it sees every savForce added this step.
	/// </summary>
	void FixedUpdate(){ //<----update check
		pc.upTimer(); //general timing function, counts down a lot of recorded float times by -.02 seconds. Used for detecting certain probable combos ( ex. Special>Special>Smash)
		pc.upUkemi(); //Rolling (ways to roll out of stuns)
		pc.upSpawn(); //Invincibility for a short period after spawning
		upGrabbable(); //Set whether or not you're grab-able
		upGrabbing(); //Reset grabs
		upForce(); //All important movements done in Title Moves
		pc.upTap(); //All double taps and involved double tap timing
		pc.upInput(); //how input buttons are recorded in game
		upAnim(); //Animation parameters
		pc.upAttack(); //All special moves (specials, air moves, etc)
		upVars(); //Misc variables that I can't sort
		upFace(); //This controls smooth turning
		pc.upInfo(); //Displaying info on certain special moves that effect the player/other players
		pc.upStates(); //This is a pretty important function. Supposed to make state animations smoother (does that even matter?)
		pc.upGrav(); //Controls falling
		pc.upEffects(); //Controls character effects like sounds/exploding
		pc.runFriction(); //friction on the ground
		pc.upShield(); //shields
		upLedge();
		pc.upLag(); //hitlag function, controls freezing frames and screen shaking after a hit.
	}

	void upVars(){
		// Sent every step so child hitboxes always carry the current proration.
		BroadcastMessage("setProration",pc.proration,SendMessageOptions.DontRequireReceiver);
		// Grab is only active while the swing has not caught anyone yet; once grabbedPlayer is set
		// the hitbox turns off so a second target cannot be caught.
		if(pc.cstate.IsName("Grab") || pc.cstate.IsName("Dash Grab")){
			if(pc.grabbedPlayer == null)
				pc.isGrabbing = true;
			else
				pc.isGrabbing = false;
		}
		else
			pc.isGrabbing = false;

		if(pc.isGrabbing)
			BroadcastMessage("setGrabActive",true);
		else
			BroadcastMessage("setGrabActive",false);

		if(pc.cstate.IsName("Hold") && !pc.tchange){
			pc.grabPos = transform.position;
			// Held player sits 1.8 units in front; face is +1 or -1, so facing left puts them at x
			// - 1.8.
			pc.grabPos.x += 1.8f * pc.face;
			if(pc.grabbedPlayer != null)	
				pc.grabbedPlayer.BroadcastMessage("setPosition",pc.grabPos);
		}
		else if(pc.cstate.IsName("Back Throw")){
			pc.grabPos = transform.position;
			// Back throw swings the held player from 1.6 in front to 1.6 behind; MoveTowards with
			// cplaytime/.1 covers the full 3.2 by cplaytime 0.32.
			float _goal = pc.grabPos.x + 1.6f * -pc.face;
			pc.grabPos.x += 1.6f * pc.face;
			pc.grabPos.x = Mathf.MoveTowards(pc.grabPos.x,_goal,pc.cplaytime/.1f);
			if(pc.grabbedPlayer != null)			
				pc.grabbedPlayer.BroadcastMessage("setPosition",pc.grabPos);
		}
		
		
		if(pc.ftap || pc.dtap || pc.utap)
			pc.stimer = 10;

		// xTimer is refreshed to 5 in the air and 10 on the ground whenever uTimer reaches zero.
		if(pc.uTimer == 0){
			pc.xTimer = 5;
			if(!pc.airborne)
				pc.xTimer = 10;
		}

		if(pc.dtap)
			pc.fastfall = true;

		if(!pc.airborne && pc.dtap)
			pc.ffTimer = 6;

		if(pc.cstate.IsName("Up B"))
			pc.fastfall = false;

		if(pc.cstate.IsName("Jab 1") || pc.cstate.IsName("Jab 2")){//Sets up other timers / you can connect these together if needed rather than having multiple time ifs for certain moves. ex: if a == jab, then if(a and dtimer==0)
			// Presses in the first tenth of Jab 1 are ignored so the press that started the jab
			// does not chain it at once.
			if(!(pc.cstate.IsName("Jab 1") && pc.cplaytime < .1f)){
				if(pc.adown && pc.cstate.IsName("Jab 1") && pc.dtimer == 0)
					pc.dtimer+=500;
				else if(pc.adown && pc.cstate.IsName("Jab 2"))
					pc.dtimer = 2000;
			}
			// adown is consumed each jab step so one press adds to dtimer once.
			pc.adown = false;

				
		}
		else if(!pc.cstate.IsName("Jab 2") && !pc.cstate.IsName("Jab 1")) 
			pc.dtimer = 0;

		if(pc.cstate.IsName("Jump Prep")){//this controls jump pressure
			// Held Jump Prep raises jpressure by 2 per step; upForce turns it into the jump
			// impulse (e.g. 3 steps -> 6 * 2.75 = 16.5).
			pc.jpressure+=2;
		}
		else if(!pc.airborne)
			pc.jpressure = 0;

		if(pc.nstate.IsName("nSecond Jump") || pc.nstate.IsName("fSecond Jump") || pc.nstate.IsName("bSecond Jump")){//second jump calculation
			if(!pc.sjumped && pc.airborne){
				Vector3 _v = rigidbody.velocity;
				_v.y = 0;
				// Reversing direction on the second jump halves and flips x speed instead of
				// keeping it, e.g. x = 8 becomes -4.
				if(Mathf.Sign(pc.haxis) != Mathf.Sign(_v.x)){ //to prevent super boosts if direction is different during second jump, reduce velocity
					_v.x = -_v.x / 2;
				}
				// Vertical speed is zeroed first so the 50 impulse gives the same height no matter
				// how fast you were falling.
				rigidbody.velocity = _v;
				rigidbody.AddForce(0,50f,0,ForceMode.Impulse);
				// During hitlag the force is also stored in savForce; every impulse below follows
				// the same rule.
				if(pc.hitlag > 0)
					pc.savForce += new Vector3(0,50f,0);
				pc.fastfall = false;
				if(!pc.cstate.IsName("Ledge Hold")){
					BroadcastMessage("jumpemit");
					Instantiate(Resources.Load("Second Jump Sound"));
				}
			}	
			pc.sjumped = true;
			// Jumping from a ledge hold keeps sjumped false while still rising or level, so the
			// air jump is not spent.
			if(pc.cstate.IsName("Ledge Hold")){
				if(rigidbody.velocity.y <= 0)
					pc.sjumped = false;
			}
		}

		if(!pc.airborne){
			pc.sjumped = false;
			pc.fastfall = false;
			if(!pc.nstate.IsName("Up B") && !pc.cstate.IsName("Up B"))
				pc.upbed = false;
		}
		// After Up B no second jump is allowed until landing.
		if(pc.upbed)
			pc.sjumped = true;
		
		if((pc.cstate.IsName("Front Roll") || pc.cstate.IsName("Ledge Roll")) && pc.cplaytime<= .5f){//what direction you face on rolls (make it appear like you flip over)
			pc.froll = true;
		}
		// Rolls flip facing at the end, once the animation has visually turned; leaving the state
		// early flips at once so facing is never left half done.
		if(pc.froll){
			if(!pc.cstate.IsName("Front Roll") && !pc.cstate.IsName("Ledge Roll")){
				pc.froll = false;
				pc.face = -pc.face;
			}
			else if(pc.cplaytime > .8f && pc.cstate.IsName("Front Roll")){
				pc.froll = false;
				pc.face = -pc.face;
			}
			else if(pc.cplaytime > .7f && pc.cstate.IsName("Ledge Roll")){
				pc.froll = false;
				pc.face = -pc.face;
			}
		}
		if(pc.cstate.IsName("Back Throw") && pc.cplaytime < .5f)
		{
			pc.bthrow = true;	
		}
		if (pc.bthrow){
			if(!pc.cstate.IsName("Back Throw") ||(pc.cplaytime > .99)){
				pc.bthrow = false;
				pc.face = -pc.face;
				// Twenty upFace calls snap the model through the turn in one step instead of
				// rotating visibly.
				for(int _i = 0;_i<20;_i++){
					upFace();
				}
			}
		}
		
		// In Locomotion, pulling back by 0.2 or more turns you around.
		if(pc.cstate.IsName("Locomotion") && !pc.tchange && pc.lbhor <= -0.2f) //return to neutral, this turns you around
			pc.face = -pc.face;

		if(pc.cstate.IsName("Run") || pc.cstate.IsName("Run2"))
			if(pc.ftap && pc.lbhor<0) pc.face = -pc.face;

		if(pc.tstate.IsUserName("torun")){
			pc.dashTime = 4;
			if(pc.cstate.IsName("Land")&& pc.lbhor<-.95f){
				pc.face = -pc.face;
			}

		}
		
		if(pc.fwTimer > 0){ //flash white if in invincible
			SendMessage("setFtime",20);
			SendMessage("flashWhite",true);
		}
		else if(pc.spawning){
			SendMessage("setFtime",5);
			SendMessage("flashWhite",true);
		}
		else
			SendMessage("flashWhite",false);

		if(!pc.cstate.IsName("Dizzy") && !pc.cstate.IsName("Dizzy Start") && !pc.cstate.IsName("Dizzy Stop") && !pc.cstate.IsName("Shield")) //reset dizzy.
			pc.diztimer = 0;
	}

	/// <summary>
	/// Pushes all input and state values to the Animator each step; parameter names must match the
	/// Animator controller exactly.
	/// </summary>
	void upAnim(){
		float v = rigidbody.velocity.y;
		pc.anim.SetFloat("lhor",pc.lhor);
		pc.anim.SetFloat("lbhor",pc.lbhor);
		pc.anim.SetFloat("lver",pc.vaxis);
		pc.anim.SetBool("ftap",pc.ftap);
		pc.anim.SetBool("utap",pc.utap);
		pc.anim.SetBool("dtap",pc.dtap);
		pc.anim.SetBool("a",pc.a);
		pc.anim.SetBool("adown",pc.adown);
		pc.anim.SetBool("r1",pc.r1);
		pc.anim.SetBool("r1down",pc.r1down);
		pc.anim.SetBool("x",pc.x);
		pc.anim.SetBool("xdown",pc.xdown);
		pc.anim.SetBool("b",pc.b);
		pc.anim.SetBool("bdown",pc.bdown);
		pc.anim.SetBool("airborne",pc.airborne);
		pc.anim.SetBool("sjumped",pc.sjumped);
		pc.anim.SetInteger("stimer",pc.stimer);
		pc.anim.SetInteger("dtimer",pc.dtimer);
		pc.anim.SetBool("smashable",pc.smashable);
		pc.anim.SetBool("upbed",pc.upbed);
		pc.anim.SetFloat("yvel",v);
		pc.anim.SetBool("shieldbreak",pc.shieldbreak);
		pc.anim.SetInteger("diztimer",pc.diztimer);
		pc.anim.SetBool("Held",pc.held);
		pc.anim.SetBool("hold",pc.isHolding);
		pc.anim.SetBool("ledge",pc.isLedging);
		pc.anim.SetInteger("ltimer",pc.ledgeTimer);
		pc.anim.SetInteger("ktimer",pc.ktimer);
		pc.anim.SetInteger("htimer",pc.htimer);
		pc.anim.SetInteger("downTimer",pc.downTimer);
	}

	/// <summary>
	/// Left is 270 degrees and right is 90 (or 450, wrapped back below 360), so turning always goes
	/// the short way through the front instead of spinning.
	/// </summary>
	void upFace() {//This function controls character flipping for smoother appearance, not infinite (180) flipping
		if (pc.face == -1){
				pc.rot.y = Mathf.MoveTowards(pc.rot.y,270,Time.deltaTime * 1500);
				if(pc.tstate.IsUserName("torun"))
					pc.rot.y = 270;
				pc.character.localRotation = Quaternion.Euler(pc.rot);	
				Vector3 pos = pc.character.localPosition;
				// The left-facing offset adds -.147 on z so the model lines up with the collision
				// middle line when turned.
				pos = Vector3.MoveTowards(pos,new Vector3(-.37f,0,-.147f),Time.deltaTime * 1000); //.147 is difference between this character's middle line for collision and the face transition
				pc.character.localPosition = pos;
		}
		else if (pc.face == 1){
			if(pc.rot.y >= 270)
				pc.rot.y = Mathf.MoveTowards(pc.rot.y,450,Time.deltaTime * 1500);
			else
				pc.rot.y = Mathf.MoveTowards(pc.rot.y,90,Time.deltaTime * 1500);
			if(pc.rot.y >= 360)
				pc.rot.y -= 360;
			if(pc.tstate.IsUserName("torun"))
				pc.rot.y = 90;
			pc.character.localRotation = Quaternion.Euler(pc.rot);	
			Vector3 pos = pc.character.localPosition;
			pos = Vector3.MoveTowards(pos,new Vector3(.37f,0,0),Time.deltaTime * 1000);
			pc.character.localPosition = pos;		
		}
	}

	void upForce(){ //Force applications for special moves that involve pushing the player with certain force. Do not use if you directly move player using transform.position in attack.
		if(pc.cstate.IsName("Locomotion") && pc.lhor > 0.2f) {
			float force = pc.haxis * pc.walkSpeed * .8f;
			rigidbody.AddForce(force,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(force,0,0);
	    }
		else if((pc.cstate.IsName("Run") || (pc.cstate.IsName("Run2") && pc.lhor == 1))) {
			Vector3 _v = rigidbody.velocity;
			if(pc.face == 1){
				if(_v.x < 10)
					_v.x = 10;
			}
			else{
				if(_v.x > -10)
					_v.x = -10;
			}
			rigidbody.velocity = _v;
			// e.g. walkSpeed 1.25 gives 1.25 * 2 * .8 = 2 per step.
			float force = pc.face * 2 * pc.walkSpeed * .8f;
			rigidbody.AddForce(force,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(force,0,0);
	    }

		if(pc.tstate.IsUserName("rprep") || pc.nstate.IsName("Run") || pc.nstate.IsName("Run2")){
			// rprep marks a run start; while above zero, Jump Prep adds forward drift.
			pc.rprep = 10;
		}

		if(pc.cstate.IsName("Jump Prep") && pc.rprep>0){
			float force = pc.face * 75 * pc.walkSpeed;
			rigidbody.AddForce(force,0,0);
			
		}

		if(pc.cstate.IsName("Dash Attack") && !pc.tchange){
			float force = pc.face * 50 * pc.walkSpeed;
			rigidbody.AddForce(force,0,0);
		}

		if(pc.cstate.IsName("Dash Grab")){
			Vector3 _v = rigidbody.velocity;
			// Dash Grab slows x speed by at most fixedDeltaTime per step.
			_v.x = Mathf.MoveTowards(_v.x,0,Time.fixedDeltaTime);
			rigidbody.velocity = _v;		
		}
		
		if(pc.cstate.IsName("Final Charge")){
			if(pc.cplaytime>.3f){
				rigidbody.AddForce(4*pc.face,0,0,ForceMode.Impulse);
				if(pc.hitlag > 0)
					pc.savForce += new Vector3(4*pc.face,0,0); 
			}
			pc.resetSmash();

		}
		if(pc.cstate.IsName("Final Smash")){
			Vector3 _move = rigidbody.velocity;
			_move.x = Mathf.MoveTowards(_move.x,0,50*Time.deltaTime);
			
			rigidbody.velocity = _move;
			pc.resetSmash();
		}

		if(pc.cstate.IsName("Front Roll") && pc.cplaytime<.8f)
		{
			rigidbody.AddForce(1.25f*pc.face,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(1.25f*pc.face,0,0); 
		}
			
		if(pc.cstate.IsName("Ledge Roll") && pc.cplaytime<.6f){
			rigidbody.AddForce(1.25f*pc.face,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(1.25f*pc.face,0,0); 
		}
		if(pc.cstate.IsName("Back Roll") && pc.cplaytime<.8f)
		{
			rigidbody.AddForce(1.25f*-pc.face,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(1.25f*-pc.face,0,0); 
		}

		// fwTimer is only refreshed when it is already below zero, so a sidestep cannot extend
		// running invincibility.
		if(pc.nstate.IsName("Sidestep") && pc.fwTimer < 0){
			pc.fwTimer = 5;
		}

		if(pc.nstate.IsName("Jump") && pc.jpressure > 0){
			Instantiate(Resources.Load("Jump Sound"));
			rigidbody.AddForce(0,pc.jpressure * 2.75f,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(0,pc.jpressure * 2.75f,0);
			pc.jpressure = 0;
			if(!pc.airborne){
				// Marked airborne here so the ground reset in upVars does not clear the jump on
				// the same step.
				if(rigidbody.velocity.y >= -1) {
				    pc.airborne = true;
				}	
			}
		}

		if(pc.cstate.IsName("nAir")){
			float _haxis = pc.haxis * pc.walkSpeed* .75f;
			rigidbody.AddForce(_haxis,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(_haxis,0,0);
	    }
		if(pc.cstate.IsName("fAir")){
			float _haxis = pc.haxis * pc.walkSpeed* .75f;
			rigidbody.AddForce(_haxis,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(_haxis,0,0);
	    }
		if(pc.cstate.IsName("bAir")){
			float _haxis = pc.haxis * pc.walkSpeed* .75f;
			rigidbody.AddForce(_haxis,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(_haxis,0,0);
	    }
		if(pc.cstate.IsName("dAir")){
			float _haxis = pc.haxis * pc.walkSpeed* .75f;
			rigidbody.AddForce(_haxis,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(_haxis,0,0);
	    }
		if(pc.cstate.IsName("uAir")){
			float _haxis = pc.haxis * pc.walkSpeed* .75f;
			rigidbody.AddForce(_haxis,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(_haxis,0,0);
	    }

		// Drift while airborne and not attacking, at .75 of walk speed.
		if(pc.airborne && !pc.attacking){ //this allows control in the air even outside of your original move.
			float _haxis = pc.haxis * pc.walkSpeed* .75f;
			rigidbody.AddForce(_haxis,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(_haxis,0,0);
		}

		if(pc.cstate.IsName("Up B") && pc.cplaytime<=.5f){
			// Up B launches once; upbed blocks the relaunch for the rest of the move and until
			// landing.
			if(!pc.upbed){
				if(pc.lbhor <= -0.1f)
					pc.face = -pc.face;
				rigidbody.velocity = new Vector3(0,5,0);
				float _y = 50;
				float _x = 5 * pc.face;
				rigidbody.AddForce(_x,_y,0,ForceMode.Impulse);
				if(pc.hitlag > 0)
					pc.savForce += new Vector3(_x,_y,0);
				pc.fastfall = false;
			}
			pc.upbed = true;
			pc.airborne = true;
		}
		
		if(pc.cstate.IsName("Up B")){
			float f = pc.haxis + pc.face;
			if((pc.lhor > 0  && pc.lbhor == 0))
				f/=4;
			rigidbody.AddForce(f,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(f,0,0);
		}

		// Air dodge replaces velocity with a direction change of 20 per stick unit and turns
		// gravity off until the dodge ends or you land.
		if(pc.nstate.IsName("Air Dodge")){//neutral air dodge
			rigidbody.velocity = Vector3.zero;
			float _xf = pc.haxis * 20;
			float _yf = pc.vaxis * 20;
			rigidbody.useGravity = false;
			pc.gravOn = false;
			rigidbody.AddForce(_xf,_yf,0,ForceMode.VelocityChange);
			pc.upbed = true;
			pc.sjumped = true;
			pc.fwTimer = 5;
		}
		if(pc.cstate.IsName("Air Dodge")){
			pc.fastfall = false;
		}

		if((!pc.nstate.IsName("Air Dodge") && !pc.cstate.IsName("Air Dodge")) || !pc.airborne){
			rigidbody.useGravity = true;
			pc.gravOn = true;
		}

		if(pc.nstate.IsName("Jab 2") || pc.nstate.IsName("Jab 3")){
			rigidbody.AddForce(pc.face * 2,0,0,ForceMode.Impulse);
			if(pc.hitlag > 0)
				pc.savForce += new Vector3(pc.face * 2,0,0);

		}
}

	void upGrabbable(){ //returns if you're a viable grab target or not
		// Only neutral, movement, shield and dizzy states can be grabbed; attacks, rolls and ledge
		// states cannot.
		if(pc.cstate.IsName("Locomotion") || pc.cstate.IsName("Run") || pc.cstate.IsName("Run2") || pc.cstate.IsName("Crouch") || pc.cstate.IsName("Shield") || pc.cstate.IsName("Dizzy Start") || pc.cstate.IsName("Dizzy") || pc.cstate.IsName("Dizzy End") || pc.cstate.IsName("fSecond Jump") || pc.cstate.IsName("bSecond Jump") || pc.cstate.IsName("nSecond Jump") || pc.cstate.IsName("Land") || pc.cstate.IsName("Fall") || pc.cstate.IsName("Jump") || pc.cstate.IsName("Jump Prep")){
			if(!pc.nstate.IsName("Grab") && !pc.nstate.IsName("Dash Grab")){
				if(!pc.held && !pc.isInvincible){
					pc.grabbable = true;
				}		
				else
					pc.grabbable = false;
			}
			else
				pc.grabbable = false;
		}
		else
			pc.grabbable = false;
	}
	
	void upGrabbing(){ //looks at if you should be holding someone/if you've thrown them/what throw you're doing. This is a main component in grab mechanics
		if(!pc.cstate.IsName("Hold") && !pc.cstate.IsName("Pummel"))
			pc.grabTimer = 200;
		// The held player is kept only in hold, pummel, grab, or the early part of each throw
		// before its release time, and while grabTimer stays above zero.
		if(!((pc.cstate.IsName("Hold") || (pc.cstate.IsName("Up Throw") && pc.cplaytime<=.24f) || (pc.cstate.IsName("Down Throw") && pc.cplaytime<.205f) || (pc.cstate.IsName("Forward Throw") && pc.cplaytime<.111f) || (pc.cstate.IsName("Back Throw") && pc.cplaytime<.387f) || pc.cstate.IsName("Pummel") || pc.cstate.IsName("Grab") || pc.cstate.IsName("Dash Grab")) && pc.grabTimer>0)){
			pc.isHolding = false;
			if(pc.grabbedPlayer != null){ 
				pc.grabbedPlayer.BroadcastMessage("setHeld",false);
				pc.grabbedPlayer = null;
			}
		}

		if(!pc.isHolding)
			pc.grabTimer = 0;
	}
	
	void setPosition(Vector3 pos){ //sets position for wobbly dizzy grabbing.
		transform.position = pos;
	}

	/// <summary>
	/// Called for one step by ledgeChecker; a ledge is grabbed only when its grabber is empty, its
	/// usableTimer is done and ktimer is zero.
	/// </summary>
	void ledgeFound(ledgeBox lb){//This is a one frame function that tells if you're going to grab a ledge. if you do, it starts the Ledge Grab and other timers for ledge control
		if(pc.cstate.IsName("Jump") || pc.cstate.IsName("Fall") || pc.cstate.IsName("nSecond Jump") || pc.cstate.IsName("fSecond Jump") || pc.cstate.IsName("bSecond Jump") || pc.cstate.IsName("Up B") || pc.cstate.IsName("Land")){ //This tests if you're in a state other than what's in the if statement. This effectively tests if you're allowed to grab onto the ledge, in case you're in an attack
			if(pc.ktimer <= 0 && lb.usableTimer <= 0 &&  lb.ledgeGrabber == null && !pc.isLedging){
				pc.anim.Play("Ledge Grab",0,0f);
				lb.ledgeGrabber = transform;
				pc.face = lb.face;
				pc.tledge = lb;
				Instantiate(Resources.Load("ledge sound"));
				GameObject wav = Instantiate(Resources.Load("small wave")) as GameObject;
				wav.transform.position = lb.transform.position;
				pc.isLedging = true;
				pc.ledgeTimer = 200;
				//this is where we calculate gravity for ledge guys because their constant force was screwing with their air dodge so we had to make gravity on then off
				rigidbody.Sleep();
				rigidbody.useGravity = false;
				if(constantForce != null){ //VERY IMPORTANT TO HAVE constant force check or ledges will screw up your main forces of you if constantforce doesn't exist. 
					constantForce.enabled = false;
				}
				// Hangs .36 back from the ledge and 1.93 below it.
				transform.position = new Vector3(pc.tledge.transform.position.x - .36f*pc.face,pc.tledge.transform.position.y - 1.93f,transform.position.z);
			}
		}
	}
	void upLedge(){ //Controls the ledge grabbing and position while grabbing/getting up/jumping off
		if(pc.isLedging){
			if(pc.cstate.IsName("Ledge Grab") || pc.cstate.IsName("Ledge Hold") || pc.cstate.IsName("Ledge Attack")){
				if(!pc.nstate.IsName("nSecond Jump") && !pc.nstate.IsName("Fall") && pc.ledgeTimer > 0){
					pc.sjumped = false;
				 	pc.fastfall = false;
					// The position is pinned each step because the body is asleep and falls to
					// other code otherwise.
					transform.position = new Vector3(pc.tledge.transform.position.x - .36f*pc.face,pc.tledge.transform.position.y - 1.93f,transform.position.z);
					rigidbody.Sleep();
					rigidbody.useGravity = false;

					if(pc.vaxis < -.7f || pc.lbhor<-.7f){ //if you go down with control stick while grabcling ledge, go down
						pc.isLedging = false;
						// Every release sets usableTimer 20 so the same ledge cannot be regrabbed
						// at once.
						pc.tledge.usableTimer = 20;
						pc.tledge.ledgeGrabber = null;
						pc.tledge = null;
						pc.ledgeTimer = 0;
					}
					return;
				}
			}
			if((pc.cstate.IsName("Fall") && !pc.nstate.IsName("Ledge Grab")) || (pc.nstate.IsName("nSecond Jump") || pc.nstate.IsName("Fall"))){//if you're in fall or second jump, you're no longer on ledge
				pc.isLedging = false;
				pc.tledge.usableTimer = 20;
				pc.tledge.ledgeGrabber = null;
				pc.tledge = null;
				pc.ledgeTimer = 0;
			}
			else if(pc.cstate.IsName("Ledge Climb") || pc.cstate.IsName("Ledge Climb Faster")){//set position from ledge to on the ledge
				rigidbody.Sleep();
				rigidbody.useGravity = false;

				float _pX = -.36f * pc.face;
				float _pY = -1.93f;
				//ledge climb animation is 26 frames, so it has to go from -1.93 to 0.01899 feet off the ground
				//2.03 is how far it has to travel in .6 seconds			
				//2.03 / .6 = 3.3833 as a constant
				//you translate the place, butthis is the statement
				// initialHeight + (heightVelocityPerSecond * timeInClip)	
				_pY += 2.03f * (pc.cplaytime/.6f);
				// x moves .5 inward over .4 s while y rises 2.03 over .6 s, e.g. at cplaytime .3 y
				// = -1.93 + 1.015.
				_pX += .5f * pc.face  * (pc.cplaytime/.4f);
				transform.position = new Vector3(pc.tledge.transform.position.x + _pX,pc.tledge.transform.position.y + _pY,transform.position.z);
				// cplaytime wraps at 1 and the clip must end past .6, or the ledge would never be
				// released.
				if(pc.cplaytime > .6f){
					pc.isLedging = false;
					pc.tledge.usableTimer = 20;
					pc.tledge.ledgeGrabber = null;
					pc.tledge = null;
					pc.ledgeTimer = 0;
				}
			}
			else if(pc.cstate.IsName("Ledge Roll")){

				rigidbody.Sleep();
				rigidbody.useGravity = false;
				float _pX = -.36f * pc.face;
				float _pY = -1.93f;
				
				// Ledge roll rises the same 2.03 but in .4 s and moves .36 inward over .3 s,
				// ending level with the ledge.
				_pY += 2.03f * (pc.cplaytime/.4f);
				
				_pX += .36f * pc.face  * (pc.cplaytime/.3f);
				transform.position = new Vector3(pc.tledge.transform.position.x + _pX,pc.tledge.transform.position.y + _pY,transform.position.z);
				if(pc.cplaytime > .4f){
					pc.isLedging = false;
					pc.tledge.usableTimer = 20;
					pc.tledge.ledgeGrabber = null;
					pc.tledge = null;
					pc.ledgeTimer = 0;
				}
			}
		}
	}
}
