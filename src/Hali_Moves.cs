/*
 * Runs one fighter's move set on each physics step. It reads the shared playerController and the
 * animator's current, next and transition states, then sets flags, applies forces, spawns
 * projectiles and holds the body on ledges. FixedUpdate mixes its own steps into the controller's
 * update calls in a fixed order, with the ledge step last before upLag. Almost every decision keys
 * on a state name and on cplaytime, the fraction of the current state's loop, which Hali_Sound
 * assigns each step. While hitlag is positive, the impulses here are also added to savForce,
 * except in Dash Attack and Air Dodge.
 */
using UnityEngine;

public class Hali_Moves : MonoBehaviour {
	private playerController pc;

	/// <summary>
	/// Counts physics steps spent in a charge state; the Up Smash spheres read it.
	/// </summary>
	private int charge;
	/// <summary>
	/// Becomes true once the current move has spawned its effect, and is cleared only when none of
	/// the four spawning states is current, so each stay spawns at most once.
	/// </summary>
	private bool breleased;

	private void Awake() {
		pc = GetComponent<playerController>();
		// Drift, walking and running forces all multiply by this value.
		pc.walkSpeed = 1;
		// Child model whose local rotation and position upFace drives.
		pc.character = transform.Find("Hali V2");
	}

	private void FixedUpdate() {
		pc.upTimer();
		pc.upUkemi();
		pc.upSpawn();

		upGrabbable();
		upGrabbing();
		upForce();

		pc.upTap();
		pc.upInput();
		upAnim();
		pc.upAttack();
		upVars();
		upFace();
		pc.upInfo();
		pc.upStates();
		pc.upGrav();
		pc.upEffects();
		pc.runFriction();
		pc.upShield();

		upLedge();

		pc.upLag();
	}

	/// <summary>
	/// Copies input flags, timers and the rigidbody's vertical velocity into animator parameters,
	/// so the animator's transitions see this step's values.
	/// </summary>
	private void upAnim() {
		float yvel = rigidbody.velocity.y;

		pc.anim.SetFloat("lhor", pc.lhor);
		pc.anim.SetFloat("lbhor", pc.lbhor);
		pc.anim.SetBool("utap", pc.utap);
		pc.anim.SetBool("ftap", pc.ftap);
		pc.anim.SetBool("dtap", pc.dtap);
		pc.anim.SetBool("adown", pc.adown);
		pc.anim.SetFloat("yvel", yvel);
		pc.anim.SetBool("x", pc.x);
		pc.anim.SetBool("xdown", pc.xdown);
		pc.anim.SetBool("sjumped", pc.sjumped);
		pc.anim.SetBool("r1down", pc.r1down);

		pc.anim.SetBool("ledge", pc.isLedging);
		pc.anim.SetInteger("ltimer", pc.ledgeTimer);
		pc.anim.SetFloat("lver", pc.vaxis);
		pc.anim.SetBool("airborne", pc.airborne);
		pc.anim.SetBool("upbed", pc.upbed);
		pc.anim.SetInteger("downTimer", pc.downTimer);
		pc.anim.SetInteger("htimer", pc.htimer);

		pc.anim.SetInteger("ktimer", pc.ktimer);
		pc.anim.SetInteger("dtimer", pc.dtimer);
		pc.anim.SetBool("bdown", pc.bdown);

		pc.anim.SetBool("r1", pc.r1);
		pc.anim.SetInteger("diztimer", pc.diztimer);

		pc.anim.SetBool("held", pc.held);
		pc.anim.SetBool("hold", pc.isHolding);

		pc.anim.SetInteger("stimer", pc.stimer);

		pc.anim.SetBool("a", pc.a);

		pc.anim.SetInteger("xtimer", pc.xTimer);

		pc.anim.SetBool("l2down", pc.l2down);
	}

	private void upVars() {
		// Sent to every child each step, whether or not any child listens.
		BroadcastMessage("setProration", pc.proration, SendMessageOptions.DontRequireReceiver);

		upCharge();

		if(pc.ftap || pc.dtap || pc.utap) {
			pc.stimer = 10;
		}

		// isGrabbing holds only while a grab state is current and no player has been caught yet;
		// the result goes to the children through setGrabActive every step.
		if(pc.cstate.IsName("Grab") || pc.cstate.IsName("Dash Grab")) {
			if(pc.grabbedPlayer == null) {
				pc.isGrabbing = true;
			}
			else {
				pc.isGrabbing = false;
			}
		}
		else {
			pc.isGrabbing = false;
		}
		if(pc.isGrabbing) {
			BroadcastMessage("setGrabActive", true, SendMessageOptions.DontRequireReceiver);
		}
		else {
			BroadcastMessage("setGrabActive", false, SendMessageOptions.DontRequireReceiver);
		}

		// Places the held player 1.2 units ahead of this one, for example at x = 1.8 when standing
		// at x = 3 and facing -1. This is skipped while the animator is mid-transition.
		if(pc.cstate.IsName("Hold") && !pc.tchange) {
			pc.grabPos = transform.position;
			pc.grabPos.x += 1.2f * pc.face;
			if(pc.grabbedPlayer != null) {
				pc.grabbedPlayer.BroadcastMessage("setPosition", pc.grabPos);
			}
		}

		if(pc.uTimer == 0) {
			pc.xTimer = 200;
		}

		// Marks a front roll that reached its first half, so the facing flip below happens once
		// the roll ends.
		if(pc.cstate.IsName("Front Roll") && pc.cplaytime <= 0.5f) {
			pc.froll = true;
		}

		// During either roll, if epoint is nonzero and horizontal velocity has the same sign as
		// epoint, horizontal velocity is cleared.
		if(pc.cstate.IsName("Front Roll") || pc.nstate.IsName("Front Roll") ||
		   pc.cstate.IsName("Back Roll") || pc.nstate.IsName("Back Roll")) {
			if(pc.epoint != 0) {
				if(Mathf.Sign(rigidbody.velocity.x) == pc.epoint) {
					Vector3 vec = rigidbody.velocity;
					vec.x = 0;
					rigidbody.velocity = vec;
				}
			}
		}

		// Turns the fighter around when the roll leaves Front Roll or Ledge Roll, or at 0.8 of
		// Front Roll or 0.7 of Ledge Roll, so it ends facing the other way.
		if(pc.froll) {
			if(!pc.cstate.IsName("Front Roll") && !pc.cstate.IsName("Ledge Roll")) {
				pc.froll = false;
				pc.face = -pc.face;
			}
			else if(pc.cplaytime > 0.8f && pc.cstate.IsName("Front Roll")) {
				pc.froll = false;
				pc.face = -pc.face;
			}
			else if(pc.cplaytime > 0.7f && pc.cstate.IsName("Ledge Roll")) {
				pc.froll = false;
				pc.face = -pc.face;
			}
		}

		if(pc.cstate.IsName("B") || pc.cstate.IsName("Forward Throw") || 
		   pc.cstate.IsName("Down Tilt") || pc.cstate.IsName("Up Smash")) {
			if(!breleased) {
				if(pc.cstate.IsName("B") && pc.cplaytime >= 0.6f) {
					breleased = true;
					// The shot spawns 0.5 units ahead, 0.92 up and 0.1 in z toward the facing
					// side. When facing -1 it is turned 180 degrees about y and its
					// launchDirection.x is negated.
					GameObject shot = Instantiate(Resources.Load("Hali B Projectile")) as GameObject;
					Vector3 temp = transform.position;
					temp.x += 0.5f * pc.face;
					temp.y += 0.92f;
					temp.z += 0.1f * pc.face;
					shot.transform.position = temp;
					if(pc.face == -1) {
						shot.transform.Rotate(new Vector3(0, 180, 0));
					}
					shot.BroadcastMessage("setPlayer", pc.pnum);
					hitBox shotScript = shot.GetComponent<hitBox>();
					shotScript.launchDirection.x *= pc.face;
					shot.BroadcastMessage("setDir", pc.face);
				}
				else if(pc.cstate.IsName("Forward Throw") && pc.cplaytime >= 0.2f) {
					breleased = true;
					GameObject shot = Instantiate(Resources.Load("Hali B Projectile Weak")) as GameObject;
					Vector3 temp = transform.position;
					temp.x += 0.5f * pc.face;
					temp.y += 0.92f;
					temp.z += 0.1f * pc.face;
					shot.transform.position = temp;
					if(pc.face == -1) {
						shot.transform.Rotate(new Vector3(0, 180, 0));
					}
					shot.BroadcastMessage("setPlayer", pc.pnum);
					hitBox shotScript = shot.GetComponent<hitBox>();
					shotScript.launchDirection.x *= pc.face;
					shot.BroadcastMessage("setDir", pc.face);
				}
				else if(pc.cstate.IsName("Down Tilt") && pc.cplaytime >= 0.27f) {
					breleased = true;
					// Lower, closer effect plus a sound; unlike the shots, it gets no setDir
					// message.
					GameObject shot = Instantiate(Resources.Load("Dtilt Effect")) as GameObject;
					Instantiate(Resources.Load("Blaster Sound"));
					Vector3 temp = transform.position;
					temp.x += 0.15f * pc.face;
					temp.y += 0.65f;
					temp.z += 0.1f * pc.face;
					shot.transform.position = temp;
					if(pc.face == -1) {
						shot.transform.Rotate(new Vector3(0, 180, 0));
					}
					shot.BroadcastMessage("setPlayer", pc.pnum, SendMessageOptions.DontRequireReceiver);
					hitBox shotScript = shot.GetComponent<hitBox>();
					shotScript.launchDirection.x *= pc.face;
				}
				else if(pc.cstate.IsName("Up Smash") && pc.cplaytime > 0.55f) {
					breleased = true;
					// Seven spheres fan out around z at 0, ±7.5, ±15 and ±22.5 degrees, each
					// parented to this fighter.
					float[] rots = new float[7];
					rots[0] = 0.0f;
					rots[1] = 7.5f;
					rots[2] = -7.5f;
					rots[3] = 15.0f;
					rots[4] = -15.0f;
					rots[5] = 22.5f;
					rots[6] = -22.5f;

					for(int i = 0; i < 7; i++) {
						GameObject shot = Instantiate(Resources.Load("Hali Up Sphere")) as GameObject;
						shot.transform.parent = transform;
						Vector3 temp = transform.position;
						temp.x += 0.28f * pc.face;
						temp.y += 1.5f;
						temp.z += 0.1f * pc.face;
						shot.transform.position = temp;
						shot.transform.Rotate(new Vector3(0, 0, rots[i]));
						shot.BroadcastMessage("setPlayer", pc.pnum, SendMessageOptions.DontRequireReceiver);
						hitBox script = shot.GetComponent<hitBox>();
						// Integer division: a charge of 23 adds 4 to both values, and a charge
						// under 5 adds nothing.
						script.damage += charge / 5;
						script.launchPower += charge / 5;
					}
					Instantiate(Resources.Load("Blaster Sound"));
				}
			}
		}
		else {
			breleased = false;
		}

		// adown is cleared in the first 5% of Jab 1, so only a press after that sets dtimer to
		// 500. This happens once, since dtimer must still be 0; leaving Jab 1 resets it.
		if(pc.cstate.IsName("Jab 1")) {
			if(pc.cplaytime <= 0.05f) {
				pc.adown = false;
			}
			if(pc.dtimer == 0) {
				if(pc.adown) {
					pc.dtimer = 500;
				}
			}
		}
		else {
			pc.dtimer = 0;
		}

		if(pc.dtap && pc.airborne) {
			pc.fastfall = true;
		}

		// Landing clears the jump flags; upbed survives while Up B is current or next.
		if(!pc.airborne) {
			pc.sjumped = false;
			pc.fastfall = false;
			if(!pc.nstate.IsName("Up B") && !pc.cstate.IsName("Up B")) {
				pc.upbed = false;
			}
		}

		if(!pc.airborne && pc.dtap) {
			pc.ffTimer = 6;
		}

		// On a run transition, dashTime is set, and a landing with the stick held back past -0.95
		// turns the fighter.
		if(pc.tstate.IsUserName("torun")) {
			pc.dashTime = 4f;
			if(pc.cstate.IsName("Land") && pc.lbhor < -0.95f) {
				pc.face = -pc.face;
			}
		}

		if(pc.cstate.IsName("Locomotion") && !pc.tchange && pc.lbhor <= -0.2f) {
			pc.face = -pc.face;
		}

		if(pc.cstate.IsName("Run") || pc.cstate.IsName("Run2")) {
			if(pc.ftap && pc.lbhor < 0) {
				pc.face = -pc.face;
			}
		}

		// Each step of Jump Prep adds 2; upForce spends the total as jump height.
		if(pc.cstate.IsName("Jump Prep")) {
			pc.jpressure+=2;
		}
		else if(!pc.airborne) {
			pc.jpressure = 0;
			pc.sjumped = false;
			pc.fastfall = false;
		}

		// sjumped lets the second jump impulse fire once. Vertical velocity is zeroed first, so
		// the jump height does not depend on the fall.
		if(pc.nstate.IsName("nSecond Jump")) {
			if(!pc.sjumped) {
				Vector3 vec = rigidbody.velocity;
				vec.y = 0;
				// Mathf.Sign returns 1 for 0. When the stick and the motion differ in sign, motion
				// reverses at half speed, for example vx = 8 with haxis = -0.5 becomes -4.
				if(Mathf.Sign(pc.haxis) != Mathf.Sign(vec.x)) {
					vec.x = -vec.x/2;
				}
				rigidbody.velocity = vec;
				rigidbody.AddForce(0, 35, 0, ForceMode.Impulse);
				if(pc.hitlag > 0) {
					pc.savForce += new Vector3(0, 35, 0);
				}
				pc.fastfall = false;
				BroadcastMessage("jumpemit", SendMessageOptions.DontRequireReceiver);
				Instantiate(Resources.Load("Second Jump Sound"));
			}
			pc.sjumped = true;
		}

		// Flashing lasts 20 while fwTimer runs, or 5 while spawning; otherwise it is switched off.
		if(pc.fwTimer > 0) {
			SendMessage("setFtime", 20, SendMessageOptions.DontRequireReceiver);
			SendMessage("flashWhite", true, SendMessageOptions.DontRequireReceiver);
		}
		else if(pc.spawning) {
			SendMessage("setFtime", 5, SendMessageOptions.DontRequireReceiver);
			SendMessage("flashWhite", true, SendMessageOptions.DontRequireReceiver);
		}
		else {
			SendMessage("flashWhite", false, SendMessageOptions.DontRequireReceiver);
		}

		if(!pc.cstate.IsName("Dizzy") && !pc.cstate.IsName("Shield")) {
			pc.diztimer = 0;
		}
	}

	/// <summary>
	/// Applies per-step impulses for rolls, air drift, walking, running and jumps, plus the air
	/// dodge launch and the gravity restore.
	/// </summary>
	private void upForce() {
		// A roll pushes 1 unit per step until 0.8 of the animation, unless epoint equals the
		// roll's direction.
		if(pc.cstate.IsName("Front Roll") && pc.cplaytime < 0.8f && pc.epoint != pc.face) {
			rigidbody.AddForce(1 * pc.face, 0, 0, ForceMode.Impulse);
			if(pc.hitlag > 0) {
				pc.savForce += new Vector3(1.0f * pc.face, 0, 0);
			}
		}
		if(pc.cstate.IsName("Ledge Roll") && pc.cplaytime < 0.6f) {
			rigidbody.AddForce(1 * pc.face, 0, 0, ForceMode.Impulse);
			if(pc.hitlag > 0) {
				pc.savForce += new Vector3(1.0f * pc.face, 0, 0);
			}
		}

		if(pc.cstate.IsName("Back Roll") && pc.cplaytime < 0.8f && pc.epoint != -pc.face) {
			rigidbody.AddForce(1 * -pc.face, 0, 0, ForceMode.Impulse);
			if(pc.hitlag > 0) {
				pc.savForce += new Vector3(1.0f * -pc.face, 0, 0);
			}
		}

		// Air drift is haxis × walkSpeed × 0.75 per step, for example 0.75 at full stick with
		// walkSpeed 1.
		if(pc.airborne) {
			float force = pc.haxis * pc.walkSpeed * 0.75f;
			rigidbody.AddForce(force, 0, 0, ForceMode.Impulse);
			if(pc.hitlag > 0) {
				pc.savForce += new Vector3(force, 0, 0);
			}
		}

		if(pc.cstate.IsName("Locomotion") && pc.lhor > 0.2f) {
			float force = pc.haxis * pc.walkSpeed * 0.8f;

			rigidbody.AddForce(force, 0, 0, ForceMode.Impulse);	
			if(pc.hitlag > 0) {
				pc.savForce += new Vector3(force, 0, 0);
			}
		}
		else if(pc.cstate.IsName("Run") || pc.cstate.IsName("Run2") && pc.lhor == 1) {
			Vector3 temp = rigidbody.velocity;
			if(pc.face == 1) {
				if(temp.x < 10) {
					temp.x = 10;
				}
			}
			else {
				if(temp.x > -10) {
					temp.x = -10;
				}
			}
			rigidbody.velocity = temp;

			float force = pc.face * 1.5f * pc.walkSpeed * 0.8f;

			rigidbody.AddForce(force, 0, 0, ForceMode.Impulse);	
			if(pc.hitlag > 0) {
				pc.savForce += new Vector3(force, 0, 0);
			}
		}

		// The jump impulse is jpressure × 2.5, for example 3 steps of Jump Prep give 6 × 2.5 = 15.
		// jpressure is then cleared so the impulse fires once.
		if(pc.nstate.IsName("Jump") && pc.jpressure > 0) {
			Instantiate(Resources.Load("Jump Sound"));

			rigidbody.AddForce(0, pc.jpressure * 2.5f, 0, ForceMode.Impulse);	
			if(pc.hitlag > 0) {
				pc.savForce += new Vector3(0, pc.jpressure * 2.5f, 0);
			}
			pc.jpressure = 0;

			// Marks the fighter airborne at once unless it is falling faster than 1.
			if(!pc.airborne) {
				if(rigidbody.velocity.y >= -1) {
					pc.airborne = true;
				}
			}
		}
		if(pc.cstate.IsName("Dash Attack") && !pc.tchange) {
			// Uses the default force mode, so this is a continuous 50 × face per step, not an
			// impulse.
			float force = pc.face * 50f * pc.walkSpeed;
			rigidbody.AddForce(force, 0, 0);
		}

		// The dodge clears all velocity and turns gravity off. It then sets velocity directly to
		// stick × 20, for example haxis 0.7 gives 14.
		if(pc.nstate.IsName("Air Dodge")) {
			rigidbody.velocity = Vector3.zero;
			float xforce = pc.haxis * 20;
			float yforce = pc.vaxis * 20;
			rigidbody.useGravity = false;
			pc.gravOn = false;
			rigidbody.AddForce(xforce, yforce, 0, ForceMode.VelocityChange);
			pc.upbed = true;
			pc.sjumped = true;
			pc.fwTimer = 5;
		}

		if(pc.cstate.IsName("Air Dodge")) {
			pc.fastfall = false;
		}

		// Because && binds first, gravity comes back when Air Dodge is neither current nor next,
		// or whenever the fighter is grounded.
		if(!pc.nstate.IsName("Air Dodge") && !pc.cstate.IsName("Air Dodge") || !pc.airborne) {
			rigidbody.useGravity = true;
			pc.gravOn = true;
		}
	}

	/// <summary>
	/// Turns the model toward y = 270 for facing -1 or y = 90 for facing 1, at 1500 degrees per
	/// second, and eases its local position back to the origin.
	/// </summary>
	private void upFace() {
		if(pc.face == -1) {
			pc.rot.y = Mathf.MoveTowards(pc.rot.y, 270, Time.deltaTime * 1500f);
			if(pc.tstate.IsUserName("torun")) {
				pc.rot.y = 270;
			}
			pc.character.localRotation = Quaternion.Euler(pc.rot);

			Vector3 pos = pc.character.localPosition;
			pos = Vector3.MoveTowards(pos, new Vector3(0, 0, 0), Time.deltaTime * 1000);
			pc.character.localPosition = pos;
		}
		else if(pc.face == 1) {
			// Turning from 270 to facing 1 goes up through 360, which wraps to 0, and then on to
			// 90. The model therefore rotates the same way round instead of back through 180.
			if(pc.rot.y >= 270) {
				pc.rot.y = Mathf.MoveTowards(pc.rot.y, 450, Time.deltaTime * 1500f);
			}
			else {
				pc.rot.y = Mathf.MoveTowards(pc.rot.y, 90, Time.deltaTime * 1500f);
			}
			if(pc.rot.y >= 360) {
				pc.rot.y -= 360;
			}
			// A run transition snaps the rotation instead of easing it.
			if(pc.tstate.IsUserName("torun")) {
				pc.rot.y = 90;
			}
			pc.character.localRotation = Quaternion.Euler(pc.rot);

			Vector3 pos = pc.character.localPosition;
			pos = Vector3.MoveTowards(pos, new Vector3(0, 0, 0), Time.deltaTime * 1000);
			pc.character.localPosition = pos;
		}
	}

	/// <summary>
	/// Attaches to a ledge only from jump, fall, Up B or Land states. The ledge must not already
	/// have a grabber, its usableTimer and this fighter's ktimer must be at or below 0, and the
	/// fighter must not already be ledging.
	/// </summary>
	private void ledgeFound(ledgeBox lb) {
		if(pc.cstate.IsName("Jump") || pc.cstate.IsName("Fall") || pc.cstate.IsName("nSecond Jump") ||
		   pc.cstate.IsName("fSecond Jump") || pc.cstate.IsName("bSecond Jump") || 
		   pc.cstate.IsName("Up B") || pc.cstate.IsName("Land")) {
			if(pc.ktimer <= 0 && lb.usableTimer <= 0 && lb.ledgeGrabber == null && !pc.isLedging) {
				pc.anim.Play("Ledge Hold", 0, 0);
				lb.ledgeGrabber = transform;
				pc.face = lb.face;
				pc.tledge = lb;
				Instantiate(Resources.Load("ledge sound"));
				GameObject wave = Instantiate(Resources.Load("small wave")) as GameObject;
				wave.transform.position = lb.transform.position;
				
				pc.isLedging = true;
				pc.ledgeTimer = 200;
				// Physics is paused and gravity and constant force are disabled, so the body hangs
				// 1.75 units below the ledge.
				rigidbody.Sleep();
				rigidbody.useGravity = false;
				if(constantForce != null) {
					constantForce.enabled = false;
				}
				rigidbody.velocity = Vector3.zero;
				transform.position = new Vector3(pc.tledge.transform.position.x - 0 * pc.face, 
				                                 pc.tledge.transform.position.y - 1.75f, 
				                                 transform.position.z);
			}
		}
	}

	/// <summary>
	/// While ledging, holds the body at the hang point, releases it, or moves it along a fixed path
	/// for Ledge Attack and Ledge Climb. Every release frees the ledge and sets its usableTimer to
	/// 20, which blocks ledgeFound on that ledge.
	/// </summary>
	private void upLedge() {
		if(pc.isLedging) {
			if((pc.cstate.IsName("Ledge Hold") || pc.cstate.IsName("Grab")) &&
			   (!pc.nstate.IsName("nSecond Jump") && pc.ledgeTimer > 0)) {
				pc.sjumped = false;
				pc.fastfall = false;
				transform.position = new Vector3(pc.tledge.transform.position.x - 0 * pc.face, 
				                                 pc.tledge.transform.position.y - 1.75f, 
				                                 transform.position.z);
				rigidbody.Sleep();
				rigidbody.useGravity = false;

				// Pushing the stick down or back past 0.7 lets go.
				if(pc.vaxis < -0.7f || pc.lbhor < -0.7f) {
					pc.isLedging = false;
					pc.tledge.usableTimer = 20;
					pc.tledge.ledgeGrabber = null;
					pc.tledge = null;
					pc.ledgeTimer = 0;
				}
			}
			else if((pc.cstate.IsName("Fall") && !pc.nstate.IsName("Ledge Hold") ||
			         pc.nstate.IsName("nSecond Jump"))) {
				pc.isLedging = false;
				pc.tledge.usableTimer = 20;
				pc.tledge.ledgeGrabber = null;
				pc.tledge = null;
				pc.ledgeTimer = 0;
			}
			else if(pc.cstate.IsName("Ledge Attack")) {
				rigidbody.Sleep();
				rigidbody.useGravity = false;

				// X first moves 0.6 back from 0.24 to 0.37 of the animation, then 1.5 forward by
				// 0.75, ending 0.9 ahead. With face 1, x is -0.3 at 0.305 and 0.15 at 0.56.
				float offsetX = 0;
				if(pc.cplaytime > 0.24f) {
					if(pc.cplaytime <= 0.37f) {
						offsetX = (pc.cplaytime - 0.24f) / (0.37f - 0.24f) * 0.6f * -pc.face;
					}
					else if(pc.cplaytime <= 0.75f) {
						offsetX = 0.6f * -pc.face;
						offsetX += (pc.cplaytime - 0.37f) / (0.75f - 0.37f) * 1.5f * pc.face;
					}
					else {
						offsetX = 0.6f * -pc.face;
						offsetX += 1.5f * pc.face;
					}
				}

				// Y rises from -1.75 to 0.25 between 0.26 and 0.51, then settles to 0 by 0.7. For
				// example it is -0.75 at 0.385.
				float offsetY = -1.75f;
				if(pc.cplaytime >= 0.26f) {
					if(pc.cplaytime <= 0.51f) {
						offsetY += (pc.cplaytime - 0.26f) / (0.51f - 0.26f) * 2f;
					}
					else if(pc.cplaytime <= 0.7f) {
						offsetY += 2f;
						offsetY -= (pc.cplaytime - 0.51f) / (0.7f - 0.51f) * 0.25f;
					}
					else {
						offsetY = 0;
					}
				}

				transform.position = new Vector3(pc.tledge.transform.position.x + (offsetX), 
				                                 pc.tledge.transform.position.y + (offsetY), 
				                                 transform.position.z);
		       if(pc.cplaytime > 0.75f) {
					pc.isLedging = false;
					pc.tledge.usableTimer = 20;
					pc.tledge.ledgeGrabber = null;
					pc.tledge = null;
					pc.ledgeTimer = 0;
				}
			}
			else if(pc.cstate.IsName("Ledge Climb")) {
				rigidbody.Sleep();
				rigidbody.useGravity = false;
				
				float offsetX = 0;
				if(pc.cplaytime > 0.24f) {
					if(pc.cplaytime <= 0.37f) {
						offsetX = (pc.cplaytime - 0.24f) / (0.37f - 0.24f) * 0.6f * -pc.face;
					}
					else if(pc.cplaytime <= 0.75f) {
						offsetX = 0.6f * -pc.face;
						offsetX += (pc.cplaytime - 0.37f) / (0.75f - 0.37f) * 1.5f * pc.face;
					}
					else {
						offsetX = 0.6f * -pc.face;
						offsetX += 1.5f * pc.face;
					}
				}
				
				float offsetY = -1.75f;
				if(pc.cplaytime >= 0.26f) {
					if(pc.cplaytime <= 0.51f) {
						offsetY += (pc.cplaytime - 0.26f) / (0.51f - 0.26f) * 2f;
					}
					else if(pc.cplaytime <= 0.7f) {
						offsetY += 2f;
						offsetY -= (pc.cplaytime - 0.51f) / (0.7f - 0.51f) * 0.25f;
					}
					else {
						offsetY = 0;
					}
				}
				
				transform.position = new Vector3(pc.tledge.transform.position.x + (offsetX), 
				                                 pc.tledge.transform.position.y + (offsetY), 
				                                 transform.position.z);
				if(pc.cplaytime > 0.75f) {
					pc.isLedging = false;
					pc.tledge.usableTimer = 20;
					pc.tledge.ledgeGrabber = null;
					pc.tledge = null;
					pc.ledgeTimer = 0;
				}
			}
		}
	}

	/// <summary>
	/// A fighter can be grabbed only in these neutral or movement states, when it is not about to
	/// grab, not already held and not invincible.
	/// </summary>
	private void upGrabbable() {
		if(pc.cstate.IsName("Locomotion") || pc.cstate.IsName("Run") || pc.cstate.IsName("Run2") ||
		   pc.cstate.IsName("Crouch") || pc.cstate.IsName("Shield") || pc.cstate.IsName("Dizzy") ||
		   pc.cstate.IsName("Land") || pc.cstate.IsName("Fall") || pc.cstate.IsName("Jump") ||
		   pc.cstate.IsName("Taunt") || pc.cstate.IsName("Taunt 2") || pc.cstate.IsName("Jump Prep")) {
			if(!pc.nstate.IsName("Grab")) {
				if(!pc.held && !pc.isInvincible) {
					pc.grabbable = true;
				}
				else {
					pc.grabbable = false;
				}
			}
			else {
				pc.grabbable = false;
			}
		}
		else {
			pc.grabbable = false;
		}
	}

	private void upGrabbing() {
		if(!pc.cstate.IsName("Hold") && !pc.cstate.IsName("Pummel")) {
			pc.grabTimer = 200;
		}
		// The hold is kept through Hold, Pummel, the grabs and each throw up to its release point.
		// Because && binds first, a grabTimer at or below 0 releases on its own.
		if(!pc.cstate.IsName("Hold") && 
		   !(pc.cstate.IsName("Up Throw") && pc.cplaytime <= 0.27f) && 
		   !(pc.cstate.IsName("Down Throw") && pc.cplaytime < 0.225f) && 
		   !(pc.cstate.IsName("Forward Throw") && pc.cplaytime < 0.141f) && 
		   !(pc.cstate.IsName("Back Throw") && pc.cplaytime < 0.387f) && 
		   !pc.cstate.IsName("Pummel") && !pc.cstate.IsName("Grab") && !pc.cstate.IsName("Dash Grab") || 
		   pc.grabTimer <= 0) {
			pc.isHolding = false;
			if(pc.grabbedPlayer != null) {
				pc.grabbedPlayer.BroadcastMessage("setHeld", false);
				pc.grabbedPlayer = null;
			}
		}
		
		// grabTimer stays 0 while nothing is held, and is set to 200 in upGrabbing's first check
		// outside Hold and Pummel.
		if(!pc.isHolding) {
			pc.grabTimer = 0;
		}
	}

	/// <summary>
	/// Moves to a position received by message, shifted 0.5 units toward the facing side.
	/// </summary>
	private void setPosition(Vector3 pos) {
		pos.x += 0.5f * pc.face;
		transform.position = pos;
	}

	private void upCharge() {
		if(pc.cstate.IsName("Forward Charge") || pc.cstate.IsName("Up Charge") || 
		   pc.cstate.IsName("Down Charge")) {
			charge++;
		}
		else if(pc.cstate.IsName("Forward Smash") || pc.cstate.IsName("Up Smash") || 
		        pc.cstate.IsName("Down Smash")) {
		}
		else {
			charge = 0;
		}
	}
}
