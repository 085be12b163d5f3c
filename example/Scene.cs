/*
 * Builds in code the whole scene a match runs in: prefabs registered with Resources under the
 * names the game's scripts load, a stage with floor, ledges, blast walls and camera, and one
 * animator controller per fighter. Build is the entry point: it resets the engine, registers the
 * prefabs, builds the stage and then writes the fighter names into the gmController and marks
 * their HUD slots active. Fighter lays out every child a fighter needs around a model from Model.
 * Controller adds transitions in priority order, because the stub Animator takes the first whose
 * condition holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part that the engine's assets would hold: the stage, the prefabs and the animator
/// controller, built in code. The tests build their scenes with it too.
/// </summary>
public static class Scene
{
	// A new scene: the prefabs, the stage and a GameController whose match puts these fighters in.
	public static gmController Build(params string[] fighters)
	{
		// Prefabs come before Stage, and the names are written after it, because the gmController
		// and gameHUD exist only once Stage has built them.
		Engine.Reset();
		Prefabs();
		gmController gm = Stage();
		for (int i = 0; i < fighters.Length; i++)
		{
			gm.fighters[i] = fighters[i];
			gm.GetComponent<gameHUD>().active[i] = true;
		}
		return gm;
	}

	/// <summary>
	/// The position is set after parenting, so x and y are local to the parent, or world
	/// coordinates without one; z is always 0 here.
	/// </summary>
	public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
	{
		var g = new GameObject(name);
		g.tag = tag;
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// w, h and d give a box's size; a sphere takes w / 2 as its radius and ignores h and d, so
	/// Box&lt;SphereCollider&gt;(g, 2, 2, true, 0.9f) gives radius 1 centred 0.9 up. The casts go
	/// through Collider because a generic T cannot be cast straight to a concrete collider type.
	/// </summary>
	public static T Box<T>(GameObject g, float w, float h, bool trigger, float cy = 0, float d = 2) where T : Collider
	{
		T c = g.AddComponent<T>();
		c.isTrigger = trigger;
		c.center = new Vector3(0, cy, 0);
		if (c is BoxCollider) ((BoxCollider)(Collider)c).size = new Vector3(w, h, d);
		else ((SphereCollider)(Collider)c).radius = w / 2;
		return c;
	}

	static Rigidbody Kinematic(GameObject g)
	{
		Rigidbody r = g.AddComponent<Rigidbody>();
		r.isKinematic = true;
		r.useGravity = false;
		return r;
	}

	/// <summary>
	/// Material names are the prefix plus the index, so Materials(mesh, "hali ", 11) makes "hali 0"
	/// to "hali 10", all gray.
	/// </summary>
	static void Materials(GameObject g, string prefix, int count, bool enabled = true)
	{
		Renderer r = g.AddComponent<Renderer>();
		r.enabled = enabled;
		r.sharedMaterials = new Material[count];
		for (int i = 0; i < count; i++) r.sharedMaterials[i] = new Material(prefix + i) { color = Color.gray };
	}

	public static gmController Stage()
	{
		// Centred at y -2.5 and 5 tall, so the floor's top is y 0 and it spans x -8 to 8.
		Box<BoxCollider>(Object("Floor", null, 0, -2.5f, "Floor"), 16, 5, false, 0, 4);
		Box<BoxCollider>(Object("OneWay", null, 0, 3, "OneWay"), 4, 0.3f, false, 0, 4);
		foreach (int side in new[] { -1, 1 })
		{
			// Ledges sit at the floor's ends, x -8 and 8, and face inwards: face is -side, so the
			// right ledge gets -1.
			GameObject ledge = Object("Ledge", null, 8 * side, 0, "Ledge");
			Box<BoxCollider>(ledge, 0.6f, 0.6f, true);
			ledge.AddComponent<ledgeBox>().face = -side;
			GameObject edge = Object("Edge", null, 7.8f * side, 1);
			Box<BoxCollider>(edge, 0.4f, 2, true);
			edge.AddComponent<pEdge>().face = side;
			// Side walls stand at x -20 and 20; with the top and bottom walls below, they close a
			// box from y -12 to 18 around the stage.
			Wall(20 * side, 0, 2, 60);
		}
		Wall(0, 18, 60, 2);
		Wall(0, -12, 60, 2);
		GameObject sign = Object("Hologram", null, 0, 8);
		Materials(sign, "hologram", 1);
		sign.AddComponent<holoFlash>().rate = 0.05f;
		Object("Gear", null, 0, -4).AddComponent<gearRotations>().rotInterval = new Vector3(0, 0, 90);

		GameObject gc = Object("GameController", null, 0, 0, "GameController");
		gmController gm = gc.AddComponent<gmController>();
		gameHUD hud = gc.AddComponent<gameHUD>();
		Spawner sp = gc.AddComponent<Spawner>();
		// One spawn point per slot, 3 above the floor's top; slots 0 and 1 start at x -5 and 5.
		sp.spawnPos = new[] { new Vector3(-5, 3, 0), new Vector3(5, 3, 0), new Vector3(-2, 3, 0), new Vector3(2, 3, 0) };
		sp.outfit = new[] { 4, 8, 12, 16 };
		sp.yOff = 3;
		sp.maxbfx = 8;
		sp.bfy = 10;
		sp.bfz = 15;
		hud.dpStyle = new GUIStyle();
		hud.flat = new Texture2D { name = "flat" };
		hud.tmeter = new Texture2D { name = "meter" };
		hud.tarrow = new Texture2D { name = "arrow" };
		hud.trackStock = true;
		// All four HUD slots get a face, a stock icon, a name and 3 stock, whether or not a
		// fighter fills them; Build marks only the used slots active.
		for (int i = 0; i < 4; i++)
		{
			hud.face[i] = new Texture2D { name = "face" + (i + 1) };
			hud.tstock[i] = new Texture2D { name = "stock" + (i + 1) };
			hud.pname[i] = "Player " + (i + 1);
			hud.stock[i] = 3;
		}

		GameObject center = Object("Center");
		centerTracker ct = center.AddComponent<centerTracker>();
		// gm and the camera tracker both take this Center transform; its bounds are x -10 to 10
		// and y -2 to 10.
		ct.xmin = -10; ct.xmax = 10; ct.ymin = -2; ct.ymax = 10;
		gm.center = center.transform;

		GameObject cam = Object("Main Camera", null, 0, 2, "MainCamera");
		// Object sets z to 0, so the camera's z of -20 is set here.
		cam.transform.position = new Vector3(0, 2, -20);
		cam.AddComponent<Camera>();
		cameraTracker tracker = cam.AddComponent<cameraTracker>();
		tracker.mid = center.transform;
		tracker.zmax = -8;
		tracker.xmaxDist = 16;
		tracker.ymaxDist = 9;
		return gm;
	}

	static void Wall(float x, float y, float w, float h)
	{
		GameObject wall = Object("BlastWall", null, x, y, "BlastWall");
		Box<BoxCollider>(wall, w, h, true, 0, 10);
		wall.AddComponent<killer>().effect = "KO Explosion";
	}

	/// <summary>
	/// Registers each prefab under the name it is loaded by; the backfall names match Program's
	/// search for names[i] + "_Backfall(Clone)".
	/// </summary>
	static void Prefabs()
	{
		Resources.Register("titus", Fighter("titus", Controller("titus")));
		Resources.Register("hali", Fighter("hali", Controller("hali")));
		Resources.Register("Titus_Backfall", Backfall("titus"));
		Resources.Register("Hali_Backfall", Backfall("hali"));

		GameObject platform = Object("rezPlatform", null, 0, 0, "Respawn");
		Box<BoxCollider>(platform, 2, 0.3f, true, 1);
		Materials(platform, "platform", 1);
		platform.AddComponent<spPlatform>();
		Resources.Register("rezPlatform", platform);

		// The full shot and the weak shot differ only in name and damage, 8 against 4.
		Resources.Register("Hali B Projectile", Shot("Hali B Projectile", 8));
		Resources.Register("Hali B Projectile Weak", Shot("Hali B Projectile Weak", 4));

		// Hali's Up B sphere: 3 damage and power 10, launched straight up, with ballProjectile at
		// speed 0.15 over distance 3.
		GameObject sphere = Projectile("Hali Up Sphere", 3, 10, new Vector3(0, 1, 0), 0.6f, 0.6f);
		ballProjectile ball = sphere.AddComponent<ballProjectile>();
		ball.speed = 0.15f;
		ball.distance = 3;
		Resources.Register("Hali Up Sphere", sphere);

		GameObject dtilt = Projectile("Dtilt Effect", 6, 8, new Vector3(0.3f, 0.7f, 0), 1.2f, 0.6f);
		dtilt.AddComponent<dmSource>();
		dtilt.AddComponent<tempParticle>().timer = 0.3f;
		Resources.Register("Dtilt Effect", dtilt);

		GameObject spawner = Object("Sword Spawner", null, 0, -2);
		spawner.AddComponent<SwordSpawner>();
		Resources.Register("Sword Spawner", spawner);

		GameObject sword = Projectile("Sword", 6, 20, new Vector3(0, 1, 0), 1.5f, 2);
		sword.AddComponent<dmSource>();
		ballProjectile rise = sword.AddComponent<ballProjectile>();
		rise.speed = 0.25f;
		rise.distance = 8;
		Resources.Register("Sword", sword);

		// The sounds the scripts load: each plays its clip, blank here, and goes.
		foreach (string name in ("Arm Whoosh 02 Sound,Arm Whoosh 06 Sound,Arm Whoosh 07 Sound,Arm Whoosh 11 Sound,"
			+ "Arm Whoosh Multiple 01 Sound,Blaster Sound,Charge Sound,Dodge Sound,Floored Sound,Foot1 Sound,Jump Sound,"
			+ "Quick Zap Sound,Second Jump Sound,Sword Slash 2 Sound,Sword Slash 3 Sound,deathExplode Sound,kick sound,"
			+ "ledge sound,punch sound,shieldhit sound").Split(','))
		{
			// The names must match the scripts' strings exactly, case included, as with "kick
			// sound" beside "Jump Sound".
			GameObject sound = Object(name);
			sound.AddComponent<AudioSource>();
			sound.AddComponent<endSound>();
			Resources.Register(name, sound);
		}
	}

	// A hitBox of its own that hits whoever it touches, with a particle system.
	static GameObject Projectile(string name, float damage, float power, Vector3 direction, float w, float h)
	{
		// isRoot and isActive are set here; a fighter's own boxes in Fighter leave them unset and
		// name a dmowner instead.
		GameObject g = Object(name, null, 0, 0, "Damage");
		hitBox hb = g.AddComponent<hitBox>();
		hb.isRoot = true;
		hb.isActive = true;
		hb.dmName = name;
		hb.damage = damage;
		hb.launchPower = power;
		hb.launchDirection = direction;
		hb.hitstun = 0.1f;
		hb.identifier = name;
		g.AddComponent<ParticleSystem>();
		Box<BoxCollider>(g, w, h, true);
		return g;
	}

	static GameObject Shot(string name, float damage)
	{
		GameObject g = Projectile(name, damage, 12, new Vector3(0.8f, 0.2f, 0), 0.5f, 0.5f);
		g.AddComponent<dmSource>();
		Kinematic(g);
		// Its start and end sound names match sound prefabs registered in Prefabs, and the trail
		// child becomes its effect.
		Hali_BProjectile shot = g.AddComponent<Hali_BProjectile>();
		shot.speed = 0.3f;
		shot.startSound = "Blaster Sound";
		shot.endSound = "Quick Zap Sound";
		shot.deathEffect = "hitEffect";
		GameObject trail = Object("trail", g.transform);
		trail.AddComponent<ParticleSystem>();
		shot.effect = trail.transform;
		return g;
	}

	// The model: Titus has a body of six materials and a blade; Hali a mesh of eleven.
	static GameObject Model(string kind, GameObject root, mColor look)
	{
		// Fills look.character and look.matObjs, the objects whose renderers hold the materials;
		// Fighter and Backfall both pass the mColor they have just added.
		look.character = kind;
		if (kind == "titus")
		{
			GameObject model = Object("Titus 1.02", root.transform);
			GameObject body = Object("Body", model.transform);
			Materials(body, "titus body ", 6);
			GameObject blade = Object("Blade", model.transform);
			Materials(blade, "titus blade ", 1);
			look.matObjs = new[] { body.transform, blade.transform };
			return model;
		}
		GameObject hali = Object("Hali V2", root.transform);
		GameObject mesh = Object("Hali_Mesh", hali.transform);
		Materials(mesh, "hali ", 11);
		// Her mesh's base colours by material name, as the Inspector holds them.
		look.matObjs = new[] { mesh.transform };
		look.sharedColors = new Color[11];
		look.matNames = new string[11];
		for (int i = 0; i < 11; i++)
		{
			look.sharedColors[i] = Color.gray;
			// Each name is the mesh material's name plus " (Instance)", the suffix Unity gives a
			// material instanced for one renderer.
			look.matNames[i] = "hali " + i + " (Instance)";
		}
		return hali;
	}

	static GameObject Backfall(string kind)
	{
		// A backfall has a model, colours and sound but no Animator, colliders or moves, and its
		// Rigidbody keeps its defaults.
		GameObject root = Object(kind == "titus" ? "Titus_Backfall" : "Hali_Backfall");
		root.AddComponent<Rigidbody>();
		Model(kind, root, root.AddComponent<mColor>());
		root.AddComponent<numRecord>();
		root.AddComponent<dexplodeSound>();
		return root;
	}

	public static GameObject Fighter(string kind, RuntimeAnimatorController controller)
	{
		GameObject root = Object(kind, null, 0, 0, "Player");
		// Mass 2 and drag 4, with ConstantForce adding -40 on y as the fighter's own pull
		// downwards.
		Rigidbody body = root.AddComponent<Rigidbody>();
		body.mass = 2;
		body.drag = 4;
		// Centred 0.9 up and 1.8 tall, so the body spans y 0 to 1.8 and the root sits at the feet.
		Box<BoxCollider>(root, 0.6f, 1.8f, false, 0.9f, 1);
		root.AddComponent<ConstantForce>().force = new Vector3(0, -40, 0);
		root.AddComponent<playerController>();
		if (kind == "titus")
		{
			root.AddComponent<Titus_Moves>();
			root.AddComponent<Titus_Damager>();
			root.AddComponent<Titus_Sound>();
		}
		else
		{
			root.AddComponent<Hali_Moves>();
			root.AddComponent<Hali_Damager>();
			root.AddComponent<Hali_Sound>();
		}
		// mColor is added before Model is called, because Model fills its fields.
		mColor look = root.AddComponent<mColor>();
		root.AddComponent<dmSource>();
		root.AddComponent<numRecord>();

		GameObject model = Model(kind, root, look);
		// The Animator goes on the model, not the root, because its Place finds boxes with
		// transform.Find among the model's direct children, which is where the loop below puts
		// them.
		model.AddComponent<Animator>().runtimeAnimatorController = controller;
		string[] boxes = kind == "titus" ? new[] { "arm", "lLeg", "rLeg", "sword" } : new[] { "fist", "lElbow", "lLeg", "rLeg" };
		foreach (string name in boxes)
		{
			// In front of the model, which turns to face the way the fighter faces.
			GameObject g = Object(name, model.transform, 0, 0, "Damage");
			// Set again because Object gives z 0; this spot, (0, 1, 0.7), is also the rest
			// position the Animator records before it moves the box for a state.
			g.transform.localPosition = new Vector3(0, 1, 0.7f);
			Box<BoxCollider>(g, 0.8f, 0.8f, true, 0, 0.8f);
			hitBox hb = g.AddComponent<hitBox>();
			hb.dmName = name;
			hb.dmowner = root.transform;
		}

		GameObject guard = Object("shield", root.transform);
		// Radius 1, centred 0.9 up around the body; its renderer starts off and its single
		// material has hasColor false.
		Box<SphereCollider>(guard, 2, 2, true, 0.9f);
		Materials(guard, "shield", 1, false);
		guard.GetComponent<Renderer>().sharedMaterials[0].hasColor = false;
		guard.AddComponent<shield>();

		GameObject hurt = Object("hurtBox", root.transform, 0, 0, "Hurtable");
		Kinematic(hurt);
		Box<BoxCollider>(hurt, 0.6f, 1.8f, true, 0.9f, 1);
		hurt.AddComponent<hurtBox>().isPlayer = true;

		// A 0.5 by 0.2 trigger centred on the root, so at the feet.
		GameObject feet = Object("gcheck", root.transform);
		Kinematic(feet);
		Box<BoxCollider>(feet, 0.5f, 0.2f, true);
		feet.AddComponent<gcheck>();

		// From just above the feet to above the head, so that a one-way floor is let through before the
		// body meets it and held again only once the body is clear of it.
		Box<BoxCollider>(Object("pcheck", root.transform), 0.6f, 2.15f, true, 1.125f, 1).gameObject.AddComponent<pcheck>();
		Box<BoxCollider>(Object("owgCheck", root.transform), 0.5f, 0.2f, true).gameObject.AddComponent<owgCheck>();
		// 2 wide and centred 2 up, so y 1.7 to 2.3, just over the head.
		Box<BoxCollider>(Object("ledgeChecker", root.transform), 2, 0.6f, true, 2, 1).gameObject.AddComponent<ledgeChecker>();
		Box<BoxCollider>(Object("hasGrab", root.transform), 3, 1.2f, true, 0.9f, 1).gameObject.AddComponent<hasGrab>();

		GameObject jump = Object("jEmit", root.transform);
		jump.AddComponent<ParticleSystem>();
		jump.AddComponent<jEmit>();
		GameObject burst = Object("breakEmit", root.transform);
		burst.AddComponent<ParticleSystem>();
		burst.AddComponent<breakEmit>();
		GameObject trail = Object("trail", root.transform);
		trail.AddComponent<TrailRenderer>().time = 0.3f;
		trail.AddComponent<trailSwitch>();
		return root;
	}

	/// <summary>
	/// A fighter's controller, with the states its own scripts name, on the parameters its own Moves
	/// set. Any-state transitions come first; a state that ends is left a few steps before its
	/// normalized time reaches 1, so that the scripts that time it by its play time never see it wrap.
	/// </summary>
	public static RuntimeAnimatorController Controller(string kind)
	{
		// Titus goes without B and Floored; Hali goes without the eleven states listed after them.
		bool titus = kind == "titus";
		string[] lacks = (titus ? "B,Floored" : "Jab 3,fAir,fSecond Jump,bSecond Jump,Sidestep,Ledge Grab,Ledge Roll,Getup Up Attack,"
			+ "Floor Hit Up,Final Charge,Final Smash").Split(',');
		// The floor state and the grab button differ by fighter: Titus uses Floor Hit Up and
		// r1down, Hali uses Floored and l2down.
		string floored = titus ? "Floor Hit Up" : "Floored", grab = titus ? "r1down" : "l2down";
		var c = new RuntimeAnimatorController();
		var length = new Dictionary<string, float>();
		// Each entry is name:length in seconds; Locomotion comes first, so the animator starts in
		// it, and the invariant culture reads 0.3 the same in any locale.
		foreach (string s in ("Locomotion:1,Run:1,Jump Prep:0.3,Jump:0.5,Fall:1,Land:0.1,nSecond Jump:0.4,fSecond Jump:0.4,"
			+ "bSecond Jump:0.4,Air Dodge:0.4,Front Roll:0.5,Back Roll:0.5,Sidestep:0.4,Shield:1,Dizzy:1,Hurt:0.5,Floored:0.5,"
			+ "Floor Hit Up:0.5,Getup Up Attack:0.8,Held:1,Ledge Grab:0.1,Ledge Hold:1,Ledge Climb:1,Ledge Attack:1,Ledge Roll:0.8,"
			+ "Grab:0.4,Dash Grab:0.5,Hold:1,Pummel:0.4,Forward Throw:0.6,Back Throw:0.6,Up Throw:0.6,Down Throw:0.6,Jab 1:0.4,"
			+ "Jab 2:0.4,Jab 3:0.5,Forward Tilt:0.5,Up Tilt:0.5,Down Tilt:0.5,Dash Attack:0.5,Forward Charge:1,Up Charge:1,"
			+ "Down Charge:1,Forward Smash:0.8,Up Smash:0.8,Down Smash:0.8,B:0.6,Up B:0.8,Final Charge:0.5,Final Smash:3,"
			+ "nAir:0.5,fAir:0.5,bAir:0.5,uAir:0.5,dAir:0.5").Split(','))
		{
			string name = s.Split(':')[0];
			if (Array.IndexOf(lacks, name) >= 0) continue;
			length[name] = float.Parse(s.Split(':')[1], System.Globalization.CultureInfo.InvariantCulture);
			c.AddState(name, length[name]);
		}
		// Only between states this fighter has; atEnd leaves two and a half steps before the end.
		void T(string from, string to, Func<Animator, bool> when, bool atEnd = false, float duration = 0.04f, string user = null)
		{
			// A transition that names a lacked state is dropped without error. With atEnd, the
			// exit time is 1 - 0.05 / length, so a 0.5 s state is left from normalized time 0.9
			// and a 0.4 s state from 0.875.
			if ((from == null || length.ContainsKey(from)) && length.ContainsKey(to))
				c.AddTransition(from, to, when, atEnd ? 1 - 0.05f / length[from] : 0, duration, user);
		}

		// The held parameter's name is capitalised for Titus and lower case for Hali.
		Func<Animator, bool> held = Is(titus ? "Held" : "held");
		Func<Animator, bool> up = a => a.GetFloat("lver") > 0.5f, down = a => a.GetFloat("lver") < -0.5f;
		Func<Animator, bool> forward = a => a.GetFloat("lhor") > 0.5f && a.GetFloat("lbhor") == 0, back = a => a.GetFloat("lbhor") < -0.5f;
		Func<Animator, bool> landed = a => !a.GetBool("airborne") && a.GetFloat("yvel") <= 0;
		// Any-state transitions are checked in the order they are added, so Held is tried before
		// Hurt, and Hurt also requires not held.
		T(null, "Held", held);
		T(null, "Hurt", a => a.GetInteger("htimer") > 0 && !held(a));
		foreach (string s in new[] { "Hurt", "Fall", "Land" }) T(s, floored, a => a.GetInteger("downTimer") > 0);
		T("Held", "Fall", a => !held(a) && a.GetBool("airborne"));
		T("Held", "Locomotion", a => !held(a));
		T("Hurt", "Fall", a => a.GetInteger("htimer") == 0 && a.GetBool("airborne"));
		T("Hurt", "Locomotion", a => a.GetInteger("htimer") == 0);
		T(floored, "Getup Up Attack", Is("adown"));
		T(floored, "Locomotion", a => a.GetInteger("downTimer") == 0);

		foreach (string g in new[] { "Locomotion", "Run" })
		{
			T(g, "Fall", a => a.GetBool("airborne") && a.GetFloat("yvel") < -1);
			T(g, "Jump Prep", Is("xdown"), false, 0.04f, g == "Run" ? "rprep" : null);
		}
		// Order is priority here: bdown with smashable gives Final Charge, bdown with up gives Up
		// B, and bdown alone gives B.
		T("Locomotion", "Final Charge", a => a.GetBool("bdown") && a.GetBool("smashable"));
		T("Locomotion", "Up B", a => a.GetBool("bdown") && up(a));
		T("Locomotion", "B", Is("bdown"));
		T("Locomotion", "Shield", Is("r1"));
		if (!titus) T("Locomotion", "Grab", Is("l2down"));
		// A smash takes a tap of this step or of the last few.
		Func<Animator, bool> smash = a => a.GetBool("adown")
			&& (a.GetInteger("stimer") > 0 || a.GetBool("ftap") || a.GetBool("utap") || a.GetBool("dtap"));
		// A tap with adown picks a charge, adown alone a tilt, and adown with no direction Jab 1;
		// for example, adown, up and stimer 3 give Up Charge, but with stimer 0 and no tap they
		// give Up Tilt.
		T("Locomotion", "Up Charge", a => smash(a) && up(a));
		T("Locomotion", "Down Charge", a => smash(a) && down(a));
		T("Locomotion", "Forward Charge", a => smash(a) && a.GetFloat("lhor") > 0.5f);
		T("Locomotion", "Up Tilt", a => a.GetBool("adown") && up(a));
		T("Locomotion", "Down Tilt", a => a.GetBool("adown") && down(a));
		T("Locomotion", "Forward Tilt", a => a.GetBool("adown") && a.GetFloat("lhor") > 0.5f);
		T("Locomotion", "Jab 1", Is("adown"));
		// torun and rprep name their transitions, which scripts can test with IsUserName while the
		// blend runs.
		T("Locomotion", "Run", Is("ftap"), false, 0.04f, "torun");
		T("Run", "Dash Attack", Is("adown"));
		T("Run", "Dash Grab", Is(grab));
		T("Run", "Locomotion", a => a.GetFloat("lhor") < 0.2f);
		// Jump Prep leaves when x is released or, failing that, from normalized time 0.833 (1 -
		// 0.05 / 0.3), with a shorter blend of 0.02.
		T("Jump Prep", "Jump", Not("x"), false, 0.02f);
		T("Jump Prep", "Jump", null, true, 0.02f);

		string[] aerials = { "nAir", "fAir", "bAir", "uAir", "dAir" };
		Func<Animator, bool> again = a => a.GetBool("xdown") && !a.GetBool("sjumped");
		// From each of these states, Land is tried first, then Air Dodge, the second jumps, Up B,
		// and the aerials from uAir down to the nAir catch-all.
		foreach (string air in new[] { "Jump", "Fall", "nSecond Jump", "fSecond Jump", "bSecond Jump" })
		{
			T(air, "Land", landed);
			T(air, "Air Dodge", Is("r1down"));
			// A second jump cannot chain into another, and again also requires sjumped to be
			// false.
			if (!air.Contains("Second"))
			{
				T(air, "fSecond Jump", a => again(a) && forward(a));
				T(air, "bSecond Jump", a => again(a) && back(a));
				T(air, "nSecond Jump", again);
			}
			T(air, "Up B", a => a.GetBool("bdown") && up(a) && !a.GetBool("upbed"));
			T(air, "uAir", a => a.GetBool("adown") && up(a));
			T(air, "dAir", a => a.GetBool("adown") && down(a));
			T(air, "bAir", a => a.GetBool("adown") && back(a));
			T(air, "fAir", a => a.GetBool("adown") && a.GetFloat("lhor") > 0.5f);
			T(air, "nAir", Is("adown"));
		}
		// This is added after the loop, so from Jump a landing or an aerial is tried before Fall.
		T("Jump", "Fall", a => a.GetFloat("yvel") < 0);
		// Aerials land on contact; they, the second jumps, Air Dodge and Up B all fall when they
		// end.
		foreach (string air in aerials) T(air, "Land", landed);
		foreach (string air in new[] { "nSecond Jump", "fSecond Jump", "bSecond Jump", "Air Dodge", "Up B", "nAir", "fAir", "bAir", "uAir", "dAir" })
			T(air, "Fall", null, true);
		T("Air Dodge", "Land", landed);

		T("Shield", "Dizzy", a => a.GetInteger("diztimer") > 0);
		T("Shield", "Grab", Is("adown"));
		T("Shield", "Sidestep", Is("dtap"));
		T("Shield", "Front Roll", forward);
		T("Shield", "Back Roll", back);
		T("Shield", "Locomotion", Not("r1"));
		T("Dizzy", "Locomotion", a => a.GetInteger("diztimer") == 0);

		foreach (string g in new[] { "Grab", "Dash Grab" }) T(g, "Hold", Is("hold"));
		T("Hold", "Pummel", Is("adown"));
		T("Hold", "Forward Throw", forward);
		T("Hold", "Back Throw", back);
		T("Hold", "Up Throw", up);
		T("Hold", "Down Throw", down);
		T("Hold", "Locomotion", Not("hold"));
		T("Pummel", "Hold", null, true);

		T("Ledge Grab", "Ledge Hold", null, true);
		foreach (string l in new[] { "Ledge Grab", "Ledge Hold" })
			T(l, "Fall", a => !a.GetBool("ledge") || a.GetInteger("ltimer") == 0);
		T("Ledge Hold", "Ledge Attack", Is("adown"));
		T("Ledge Hold", "Ledge Roll", Is("r1down"));
		T("Ledge Hold", "Ledge Climb", a => up(a) || forward(a));
		T("Ledge Hold", "nSecond Jump", Is("xdown"));
		// At its end, Ledge Attack returns to Ledge Hold if ledge is still set; otherwise the end
		// transition added later takes it to Locomotion.
		T("Ledge Attack", "Ledge Hold", Is("ledge"), true);

		// Jab 1 chains to Jab 2 at its end only while dtimer is above 0, and Jab 2 to Jab 3 only
		// while it is above 1000; otherwise each ends in Locomotion. Titus has no Jab 3, so that
		// transition is dropped for him.
		T("Jab 1", "Jab 2", a => a.GetInteger("dtimer") > 0, true);
		T("Jab 2", "Jab 3", a => a.GetInteger("dtimer") > 1000, true);
		foreach (string charge in new[] { "Forward", "Up", "Down" })
		{
			// Releasing a fires the smash early; otherwise it fires as the charge ends.
			T(charge + " Charge", charge + " Smash", Not("a"));
			T(charge + " Charge", charge + " Smash", null, true);
		}
		T("Final Charge", "Final Smash", null, true);
		// Added last, so each listed state falls back to Locomotion at its end only when no
		// earlier transition from it has matched.
		foreach (string s in new[] { "Land", "Front Roll", "Back Roll", "Sidestep", "Getup Up Attack", "Grab", "Dash Grab", "Forward Throw",
			"Back Throw", "Up Throw", "Down Throw", "Ledge Climb", "Ledge Attack", "Ledge Roll", "Jab 1", "Jab 2", "Jab 3", "Forward Tilt",
			"Up Tilt", "Down Tilt", "Dash Attack", "Forward Smash", "Up Smash", "Down Smash", "B", "Final Smash" })
			T(s, "Locomotion", null, true);

		// Where a move's animation carries its box behind, above or below the model.
		Vector3 behind = new Vector3(0, 1, -0.7f), above = new Vector3(0, 2.2f, 0.3f), below = new Vector3(0, -0.3f, 0);
		// From the given normalized time on, the named box moves to that local spot while the
		// state plays; for example, Down Smash moves the sword from 0.2.
		if (titus)
		{
			c.Place("Back Throw", "sword", new Vector3(0, 1, -2.4f));
			c.Place("bAir", "rLeg", behind);
			c.Place("Ledge Attack", "sword", new Vector3(0, 2.3f, 0.8f));
			foreach (string s in new[] { "uAir", "Up Tilt", "Up Smash" }) c.Place(s, "sword", above);
			c.Place("dAir", "sword", below);
			c.Place("Down Smash", "sword", new Vector3(0, 0.4f, -0.9f), 0.2f);
			c.Place("Getup Up Attack", "sword", new Vector3(0, 0.4f, -0.9f), 0.45f);
		}
		else
		{
			c.Place("bAir", "rLeg", behind);
			c.Place("bAir", "lLeg", behind);
			c.Place("uAir", "rLeg", above);
			c.Place("Up Tilt", "fist", above);
			c.Place("dAir", "lElbow", below);
		}
		return c;
	}

	/// <summary>
	/// Reads one bool parameter; an unset parameter reads as false with the stub Animator.
	/// </summary>
	static Func<Animator, bool> Is(string p) { return a => a.GetBool(p); }
	static Func<Animator, bool> Not(string p) { return a => !a.GetBool(p); }
}
