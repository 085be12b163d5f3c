using UnityEngine;

/// <summary>
/// Shared state and routines of one fighter. Each Moves class calls the routines in its own order
/// every physics step; the Damagers and Sounds read the state.
/// </summary>
public class playerController : MonoBehaviour {

	public int pnum;
	public Transform character;
	public Animator anim;
	public float walkSpeed;

	//Animator info
	public AnimatorStateInfo cstate;
	public AnimatorStateInfo nstate;
	public AnimatorTransitionInfo tstate;
	public float cplaytime;
	public bool tchange;
	bool began, wasChanging;

	//Input
	public float haxis, vaxis, lhor, lbhor;
	public bool a, b, x, r1;
	public bool adown, bdown, xdown, r1down, l2down;
	public bool ftap, utap, dtap;
	Vector2[] stick = new Vector2[3];//Stick history, newest first

	//Timers, counted down once a step
	public int stimer, dtimer, xTimer, ffTimer, ledgeTimer, ktimer, htimer, downTimer, diztimer, grabTimer, rprep;
	public int uTimer = -1;
	public int fwTimer = -1;
	public float hitlag;
	public float dashTime;

	//Movement
	public int face = 1;
	public Vector3 rot = new Vector3(0, 90, 0);
	public bool airborne, sjumped, fastfall, upbed, froll, bthrow, gravOn = true;
	public int jpressure;
	public int epoint;
	bool launched;
	bool edgeSeen;

	//Attacks and grabs
	public bool attacking, smashable;
	public bool grabbable, isGrabbing, isHolding, held;
	public Transform grabbedPlayer;
	public Vector3 grabPos;
	public float proration = 1;
	string lastHit;

	//Ledges
	public bool isLedging;
	public ledgeBox tledge;

	//Spawning
	public bool spawning, isInvincible;

	//Shield
	public bool shieldbreak;
	public float shieldHealth = maxShield;
	const float maxShield = 50;

	//Hitlag
	public Vector3 savForce;
	Vector3 savVel;
	bool frozen;

	static readonly string[] attackStates = {"Jab 1", "Jab 2", "Jab 3", "Forward Tilt", "Down Tilt", "Up Tilt", "Dash Attack", "Forward Charge", "Up Charge", "Down Charge", "Forward Smash", "Up Smash", "Down Smash", "Getup Up Attack", "Ledge Attack", "Up B", "nAir", "fAir", "bAir", "uAir", "dAir", "Back Throw", "Down Throw", "Forward Throw", "Up Throw", "Pummel", "Final Smash"};
	static readonly string[] chargeStates = {"Forward Charge", "Up Charge", "Down Charge", "Final Charge"};
	static readonly string[] pushStates = {"Front Roll", "Back Roll", "Ledge Roll", "Dash Attack", "Dash Grab", "Jab 2", "Jab 3"};//The Moves push or slow the fighter in these

	Renderer shieldLook;

	void Start () {
		anim = character.GetComponent<Animator>();
		shieldLook = transform.Find("shield").renderer;
	}

	public void upInfo(){
		cstate = anim.GetCurrentAnimatorStateInfo(0);
		nstate = anim.GetNextAnimatorStateInfo(0);
		tstate = anim.GetAnimatorTransitionInfo(0);
		tchange = anim.IsInTransition(0);
		cplaytime = cstate.normalizedTime % 1;
	}

	public void upInput(){
		haxis = Input.GetAxis("lhor" + pnum);
		vaxis = Input.GetAxis("lver" + pnum);
		lhor = Mathf.Abs(haxis);
		// Pushing away from the way we face reads as a negative back input.
		lbhor = (haxis != 0 && Mathf.Sign(haxis) != face) ? -lhor : 0;

		a = Input.GetButton("a" + pnum);
		b = Input.GetButton("b" + pnum);
		x = Input.GetButton("x" + pnum) || xTimer > 0;
		r1 = Input.GetButton("r1" + pnum);

		// A press is kept until the animator takes it up with a new transition or the button is let go.
		began = anim.IsInTransition(0) && !wasChanging;
		wasChanging = anim.IsInTransition(0);
		adown = press(adown, "a");
		bdown = press(bdown, "b");
		xdown = press(xdown, "x") || uTimer == 0;
		r1down = press(r1down, "r1");
		l2down = press(l2down, "l2");
	}

	bool press(bool was, string button){
		if (Input.GetButtonDown(button + pnum))
			return true;
		return was && !began && Input.GetButton(button + pnum);
	}

	public void upTap(){
		// A flick crosses from near the middle to the rim within a few steps.
		ftap = flick(stick[0].x, stick[1].x, stick[2].x);
		utap = stick[0].y >= .8f && flick(stick[0].y, stick[1].y, stick[2].y);
		dtap = stick[0].y <= -.8f && flick(stick[0].y, stick[1].y, stick[2].y);
		if (utap)
			uTimer = 2;
	}

	bool flick(float now, float last, float before){
		return Mathf.Abs(now) >= .8f && Mathf.Abs(last) < .8f && (Mathf.Abs(last) < .3f || Mathf.Abs(before) < .3f);
	}

	public void upStates(){
		for (int i = stick.Length - 1; i > 0; i--)
			stick[i] = stick[i-1];
		stick[0] = new Vector2(haxis, vaxis);
		if (!edgeSeen)
			epoint = 0;
		edgeSeen = false;
	}

	public void upTimer(){
		if (hitlag > 0) hitlag = Mathf.Max(hitlag - Time.fixedDeltaTime, 0);
		if (dashTime > 0) dashTime--;
		if (uTimer >= 0) uTimer--;
		if (fwTimer >= 0) fwTimer--;
		count(ref stimer); count(ref dtimer); count(ref xTimer); count(ref ffTimer); count(ref ledgeTimer); count(ref ktimer);
		count(ref htimer); count(ref downTimer); count(ref diztimer); count(ref grabTimer); count(ref rprep);
	}

	void count(ref int timer){
		if (timer > 0) timer--;
	}

	public void upAttack(){
		attacking = inAny(cstate, attackStates) || inAny(nstate, attackStates);
	}

	static bool inAny(AnimatorStateInfo state, string[] names){
		foreach (string s in names)
			if (state.IsName(s))
				return true;
		return false;
	}

	public void upSpawn(){
		isInvincible = spawning || fwTimer > 0;
		BroadcastMessage("setInvincible", isInvincible, SendMessageOptions.DontRequireReceiver);
	}

	public void upUkemi(){
		// A launched fighter that lands techs with the shield button, else it lies floored.
		if (ktimer > 0 && airborne)
			launched = true;
		if (launched && !airborne){
			launched = false;
			if (!r1)
				downTimer = 40;
		}
	}

	public void upGrav(){
		if (held || isLedging || spawning){
			rigidbody.useGravity = false;
			gravOn = false;
			rigidbody.velocity = Vector3.zero;
		}
		if (constantForce != null)
			constantForce.enabled = gravOn;
		if (fastfall && airborne && gravOn && !isLedging)
			rigidbody.AddForce(0, -40, 0, ForceMode.Acceleration);
	}

	public void upEffects(){
		if (attacking)
			BroadcastMessage("switchOn", SendMessageOptions.DontRequireReceiver);
		else
			BroadcastMessage("switchOff", SendMessageOptions.DontRequireReceiver);
		SendMessage("chargeUp", inAny(cstate, chargeStates), SendMessageOptions.DontRequireReceiver);
	}

	public void runFriction(){
		if (!airborne && lhor < .2f && ktimer <= 0 && !inAny(cstate, pushStates) && !inAny(nstate, pushStates)){
			Vector3 v = rigidbody.velocity;
			v.x = Mathf.MoveTowards(v.x, 0, 1);
			rigidbody.velocity = v;
		}
	}

	public void upShield(){
		bool up = cstate.IsName("Shield") && !shieldbreak;
		shieldLook.enabled = up;
		if (up)
			shieldHealth -= Time.fixedDeltaTime * 5;
		else if (!shieldbreak)
			shieldHealth = Mathf.Min(shieldHealth + Time.fixedDeltaTime * 5, maxShield);
		if (shieldHealth <= 0 && !shieldbreak){
			shieldbreak = true;
			BroadcastMessage("shieldbreak", SendMessageOptions.DontRequireReceiver);
			diztimer = 150;
			SendMessage("flashDizzy", true, SendMessageOptions.DontRequireReceiver);
		}
		// Dizziness ends when the timer has run out and the fighter left the shield.
		if (shieldbreak && diztimer <= 0 && !cstate.IsName("Shield")){
			shieldbreak = false;
			shieldHealth = maxShield;
			SendMessage("flashDizzy", false, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void upLag(){
		if (hitlag > 0){
			if (!frozen){
				frozen = true;
				savVel = rigidbody.velocity;
				rigidbody.isKinematic = true;
				anim.speed = 0;
			}
		}
		else if (frozen){
			frozen = false;
			rigidbody.isKinematic = false;
			rigidbody.velocity = savVel + savForce / rigidbody.mass;
			savForce = Vector3.zero;
			anim.speed = 1;
		}
	}

	public void resetSmash(){
		smashable = false;
		GameObject gc = GameObject.FindGameObjectWithTag("GameController");
		if (gc != null)
			gc.SendMessage("resetSmash", pnum, SendMessageOptions.DontRequireReceiver);
	}

	void floor(bool fcheck){
		airborne = !fcheck;
	}

	void setLag(float lag){
		hitlag = lag;
	}

	void setKnock(int knock){
		ktimer = knock;
	}

	void struck(Vector3 pow){
		if (!held)
			htimer = 10;
		if (hitlag > 0)
			savForce += pow;
		else
			rigidbody.AddForce(pow, ForceMode.Impulse);
	}

	void setStale(string identifier){
		// The same move again is worth less; another move restores full damage.
		if (identifier == lastHit)
			proration *= .9f;
		else
			proration = 1;
		lastHit = identifier;
	}

	void Pummeled(){
		// A pummel keeps the victim in the hold instead of knocking it out of it.
		held = true;
	}

	void checkGrabbable(Transform grabber){
		if (!grabbable)
			return;
		playerController gpc = grabber.GetComponent<playerController>();
		held = true;
		grabbable = false;
		gpc.grabbedPlayer = transform;
		gpc.isHolding = true;
	}

	void setHeld(bool h){
		held = h;
	}

	void fastfallCheck(Collider oneWay){
		// Down tapped on a one-way floor drops through it; pcheck restores it once we are clear.
		if (ffTimer > 0 && !isLedging)
			Physics.IgnoreCollision(collider, oneWay);
	}

	void oneFloor(Collider oneWay){
		fastfallCheck(oneWay);
	}

	void damageShield(float dam){
		shieldHealth -= dam;
	}

	void setPlayer(int p){
		pnum = p;
	}

	void OnTriggerStay(Collider other){
		pEdge edge = other.GetComponent<pEdge>();
		if (edge != null){
			epoint = edge.face;
			edgeSeen = true;
		}
	}
}
