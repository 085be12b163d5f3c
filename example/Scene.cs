using System;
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

	public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
	{
		var g = new GameObject(name);
		g.tag = tag;
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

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

	static void Materials(GameObject g, string prefix, int count, bool enabled = true)
	{
		Renderer r = g.AddComponent<Renderer>();
		r.enabled = enabled;
		r.sharedMaterials = new Material[count];
		for (int i = 0; i < count; i++) r.sharedMaterials[i] = new Material(prefix + i) { color = Color.gray };
	}

	public static gmController Stage()
	{
		Box<BoxCollider>(Object("Floor", null, 0, -2.5f, "Floor"), 16, 5, false, 0, 4);
		Box<BoxCollider>(Object("OneWay", null, 0, 3, "OneWay"), 4, 0.3f, false, 0, 4);
		foreach (int side in new[] { -1, 1 })
		{
			GameObject ledge = Object("Ledge", null, 8 * side, 0, "Ledge");
			Box<BoxCollider>(ledge, 0.6f, 0.6f, true);
			ledge.AddComponent<ledgeBox>().face = -side;
			GameObject edge = Object("Edge", null, 7.8f * side, 1);
			Box<BoxCollider>(edge, 0.4f, 2, true);
			edge.AddComponent<pEdge>().face = side;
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
		for (int i = 0; i < 4; i++)
		{
			hud.face[i] = new Texture2D { name = "face" + (i + 1) };
			hud.tstock[i] = new Texture2D { name = "stock" + (i + 1) };
			hud.pname[i] = "Player " + (i + 1);
			hud.stock[i] = 3;
		}

		GameObject center = Object("Center");
		centerTracker ct = center.AddComponent<centerTracker>();
		ct.xmin = -10; ct.xmax = 10; ct.ymin = -2; ct.ymax = 10;
		gm.center = center.transform;

		GameObject cam = Object("Main Camera", null, 0, 2, "MainCamera");
		cam.transform.position = new Vector3(0, 2, -20);
		cam.AddComponent<Camera>();
		cameraTracker tracker = cam.AddComponent<cameraTracker>();
		tracker.mid = center.transform;
		tracker.zmax = -8;
		tracker.xmaxDist = 16;
		tracker.ymaxDist = 9;
		tracker.maxcDist = 16;
		return gm;
	}

	static void Wall(float x, float y, float w, float h)
	{
		GameObject wall = Object("BlastWall", null, x, y, "BlastWall");
		Box<BoxCollider>(wall, w, h, true, 0, 10);
		wall.AddComponent<killer>().effect = "KO Explosion";
	}

	static void Prefabs()
	{
		RuntimeAnimatorController controller = Controller();
		Resources.Register("titus", Fighter("titus", controller));
		Resources.Register("hali", Fighter("hali", controller));
		Resources.Register("Titus_Backfall", Backfall("titus"));
		Resources.Register("Hali_Backfall", Backfall("hali"));

		GameObject platform = Object("rezPlatform", null, 0, 0, "Respawn");
		Box<BoxCollider>(platform, 2, 0.3f, true, 1);
		Materials(platform, "platform", 1);
		platform.AddComponent<spPlatform>();
		Resources.Register("rezPlatform", platform);

		Resources.Register("Hali B Projectile", Shot("Hali B Projectile", 8));
		Resources.Register("Hali B Projectile Weak", Shot("Hali B Projectile Weak", 4));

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
	}

	// A hitBox of its own that hits whoever it touches, with a particle system.
	static GameObject Projectile(string name, float damage, float power, Vector3 direction, float w, float h)
	{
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
		Materials(Object("Hali_Mesh", hali.transform), "hali ", 11);
		look.matObjs = new Transform[0];
		look.sharedColors = new Color[0];
		look.matNames = new string[0];
		return hali;
	}

	static GameObject Backfall(string kind)
	{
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
		Rigidbody body = root.AddComponent<Rigidbody>();
		body.mass = 2;
		body.drag = 4;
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
		mColor look = root.AddComponent<mColor>();
		root.AddComponent<dmSource>();
		root.AddComponent<numRecord>();

		GameObject model = Model(kind, root, look);
		model.AddComponent<Animator>().runtimeAnimatorController = controller;
		string[] boxes = kind == "titus" ? new[] { "arm", "lLeg", "rLeg", "sword" } : new[] { "fist", "lElbow", "lLeg", "rLeg" };
		foreach (string name in boxes)
		{
			// In front of the model, which turns to face the way the fighter faces.
			GameObject g = Object(name, model.transform, 0, 0, "Damage");
			g.transform.localPosition = new Vector3(0, 1, 0.7f);
			Box<BoxCollider>(g, 0.8f, 0.8f, true, 0, 0.8f);
			hitBox hb = g.AddComponent<hitBox>();
			hb.dmName = name;
			hb.dmowner = root.transform;
		}

		GameObject guard = Object("shield", root.transform);
		Box<SphereCollider>(guard, 2, 2, true, 0.9f);
		Materials(guard, "shield", 1, false);
		guard.AddComponent<shield>();

		GameObject hurt = Object("hurtBox", root.transform, 0, 0, "Hurtable");
		Kinematic(hurt);
		Box<BoxCollider>(hurt, 0.6f, 1.8f, true, 0.9f, 1);
		hurt.AddComponent<hurtBox>().isPlayer = true;

		GameObject feet = Object("gcheck", root.transform);
		Kinematic(feet);
		Box<BoxCollider>(feet, 0.5f, 0.2f, true);
		feet.AddComponent<gcheck>();

		Box<BoxCollider>(Object("pcheck", root.transform), 0.6f, 1.8f, true, 1.3f, 1).gameObject.AddComponent<pcheck>();
		Box<BoxCollider>(Object("owgCheck", root.transform), 0.5f, 0.2f, true).gameObject.AddComponent<owgCheck>();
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
	/// One controller for both fighters, with the states the scripts name and test. Any-state
	/// transitions come first; exit times are in normalized time.
	/// </summary>
	public static RuntimeAnimatorController Controller()
	{
		var c = new RuntimeAnimatorController();
		foreach (string s in ("Locomotion:1,Run:0.5,Jump Prep:0.2,Jump:0.5,Fall:1,Land:0.1,nSecond Jump:0.4,Air Dodge:0.4,"
			+ "Front Roll:0.5,Back Roll:0.5,Shield:1,Dizzy:1,Hurt:0.5,Floored:0.5,Held:1,Ledge Grab:0.1,Ledge Hold:1,"
			+ "Ledge Climb:1,Ledge Attack:1,Grab:0.4,Hold:1,Pummel:0.4,Forward Throw:0.6,Back Throw:0.6,Up Throw:0.6,"
			+ "Down Throw:0.6,Jab 1:0.4,Jab 2:0.4,Jab 3:0.5,Forward Tilt:0.5,Up Tilt:0.5,Down Tilt:0.5,Dash Attack:0.5,"
			+ "Forward Charge:1,Up Charge:1,Down Charge:1,Forward Smash:0.8,Up Smash:0.8,Down Smash:0.8,B:0.6,Up B:0.8,"
			+ "Final Charge:0.5,Final Smash:3,nAir:0.5,fAir:0.5,bAir:0.5,uAir:0.5,dAir:0.5").Split(','))
			c.AddState(s.Split(':')[0], float.Parse(s.Split(':')[1], System.Globalization.CultureInfo.InvariantCulture));

		Func<Animator, bool> held = a => a.GetBool("Held") || a.GetBool("held");
		Func<Animator, bool> up = a => a.GetFloat("lver") > 0.5f, down = a => a.GetFloat("lver") < -0.5f;
		Func<Animator, bool> forward = a => a.GetFloat("lhor") > 0.5f && a.GetFloat("lbhor") == 0, back = a => a.GetFloat("lbhor") < -0.5f;
		Func<Animator, bool> landed = a => !a.GetBool("airborne") && a.GetFloat("yvel") <= 0;
		c.AddTransition(null, "Held", held);
		c.AddTransition(null, "Hurt", a => a.GetInteger("htimer") > 0 && !held(a));
		c.AddTransition(null, "Floored", a => a.GetInteger("downTimer") > 0);
		c.AddTransition("Held", "Fall", a => !held(a) && a.GetBool("airborne"));
		c.AddTransition("Held", "Locomotion", a => !held(a));
		c.AddTransition("Hurt", "Fall", a => a.GetInteger("htimer") == 0 && a.GetBool("airborne"));
		c.AddTransition("Hurt", "Locomotion", a => a.GetInteger("htimer") == 0);
		c.AddTransition("Floored", "Locomotion", a => a.GetInteger("downTimer") == 0);

		foreach (string g in new[] { "Locomotion", "Run" })
		{
			c.AddTransition(g, "Fall", a => a.GetBool("airborne") && a.GetFloat("yvel") < -1);
			c.AddTransition(g, "Jump Prep", Is("xdown"));
		}
		c.AddTransition("Locomotion", "Final Charge", a => a.GetBool("bdown") && a.GetBool("smashable"));
		c.AddTransition("Locomotion", "Up B", a => a.GetBool("bdown") && up(a));
		c.AddTransition("Locomotion", "B", Is("bdown"));
		c.AddTransition("Locomotion", "Shield", Is("r1"));
		c.AddTransition("Locomotion", "Grab", Is("l2down"));
		Func<Animator, bool> smash = a => a.GetBool("adown") && a.GetInteger("stimer") > 0;
		c.AddTransition("Locomotion", "Up Charge", a => smash(a) && up(a));
		c.AddTransition("Locomotion", "Down Charge", a => smash(a) && down(a));
		c.AddTransition("Locomotion", "Forward Charge", a => smash(a) && a.GetFloat("lhor") > 0.5f);
		c.AddTransition("Locomotion", "Up Tilt", a => a.GetBool("adown") && up(a));
		c.AddTransition("Locomotion", "Down Tilt", a => a.GetBool("adown") && down(a));
		c.AddTransition("Locomotion", "Forward Tilt", a => a.GetBool("adown") && a.GetFloat("lhor") > 0.5f);
		c.AddTransition("Locomotion", "Jab 1", Is("adown"));
		c.AddTransition("Locomotion", "Run", Is("ftap"), 0, 0.04f, "torun");
		c.AddTransition("Run", "Dash Attack", Is("adown"));
		c.AddTransition("Run", "Locomotion", a => a.GetFloat("lhor") < 0.2f);
		c.AddTransition("Jump Prep", "Jump", Not("x"));
		c.AddTransition("Jump Prep", "Jump", null, 1);

		string[] aerials = { "nAir", "fAir", "bAir", "uAir", "dAir" };
		foreach (string air in new[] { "Jump", "Fall", "nSecond Jump" })
		{
			c.AddTransition(air, "Land", landed);
			c.AddTransition(air, "Air Dodge", Is("r1down"));
			if (air != "nSecond Jump") c.AddTransition(air, "nSecond Jump", a => a.GetBool("xdown") && !a.GetBool("sjumped"));
			c.AddTransition(air, "Up B", a => a.GetBool("bdown") && up(a) && !a.GetBool("upbed"));
			c.AddTransition(air, "uAir", a => a.GetBool("adown") && up(a));
			c.AddTransition(air, "dAir", a => a.GetBool("adown") && down(a));
			c.AddTransition(air, "bAir", a => a.GetBool("adown") && back(a));
			c.AddTransition(air, "fAir", a => a.GetBool("adown") && a.GetFloat("lhor") > 0.5f);
			c.AddTransition(air, "nAir", Is("adown"));
		}
		c.AddTransition("Jump", "Fall", a => a.GetFloat("yvel") < 0);
		foreach (string air in aerials) c.AddTransition(air, "Land", landed);
		foreach (string air in new[] { "nSecond Jump", "Air Dodge", "Up B", "nAir", "fAir", "bAir", "uAir", "dAir" })
			c.AddTransition(air, "Fall", null, 1);
		c.AddTransition("Air Dodge", "Land", landed);

		c.AddTransition("Shield", "Dizzy", Is("shieldbreak"));
		c.AddTransition("Shield", "Grab", Is("adown"));
		c.AddTransition("Shield", "Front Roll", forward);
		c.AddTransition("Shield", "Back Roll", back);
		c.AddTransition("Shield", "Locomotion", Not("r1"));
		c.AddTransition("Dizzy", "Locomotion", a => a.GetInteger("diztimer") == 0);

		c.AddTransition("Grab", "Hold", Is("hold"));
		c.AddTransition("Hold", "Pummel", Is("adown"));
		c.AddTransition("Hold", "Forward Throw", forward);
		c.AddTransition("Hold", "Back Throw", back);
		c.AddTransition("Hold", "Up Throw", up);
		c.AddTransition("Hold", "Down Throw", down);
		c.AddTransition("Hold", "Locomotion", Not("hold"));
		c.AddTransition("Pummel", "Hold", null, 1);

		c.AddTransition("Ledge Grab", "Ledge Hold", null, 1);
		foreach (string l in new[] { "Ledge Grab", "Ledge Hold" })
			c.AddTransition(l, "Fall", a => !a.GetBool("ledge") || a.GetInteger("ltimer") == 0);
		c.AddTransition("Ledge Hold", "Ledge Attack", Is("adown"));
		c.AddTransition("Ledge Hold", "Ledge Climb", a => up(a) || forward(a));
		c.AddTransition("Ledge Hold", "nSecond Jump", Is("xdown"));
		c.AddTransition("Ledge Attack", "Ledge Hold", Is("ledge"), 1);

		c.AddTransition("Jab 1", "Jab 2", a => a.GetInteger("dtimer") > 0, 0.9f);
		c.AddTransition("Jab 2", "Jab 3", a => a.GetInteger("dtimer") > 1000, 0.9f);
		foreach (string charge in new[] { "Forward", "Up", "Down" })
		{
			c.AddTransition(charge + " Charge", charge + " Smash", Not("a"));
			c.AddTransition(charge + " Charge", charge + " Smash", null, 1);
		}
		c.AddTransition("Final Charge", "Final Smash", null, 1);
		foreach (string s in new[] { "Land", "Front Roll", "Back Roll", "Grab", "Forward Throw", "Back Throw", "Up Throw", "Down Throw",
			"Ledge Climb", "Ledge Attack", "Jab 1", "Jab 2", "Jab 3", "Forward Tilt", "Up Tilt", "Down Tilt", "Dash Attack",
			"Forward Smash", "Up Smash", "Down Smash", "B", "Final Smash" })
			c.AddTransition(s, "Locomotion", null, 1);
		return c;
	}

	static Func<Animator, bool> Is(string p) { return a => a.GetBool(p); }
	static Func<Animator, bool> Not(string p) { return a => !a.GetBool(p); }
}
