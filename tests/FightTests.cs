/*
 * Drives Titus and Hali through the Fight helpers and set Input axes and buttons, stepping Engine
 * and checking gm.damage, the states Fight.In names and the fighters' Rigidbodies. Axes and
 * buttons are mostly held for one or a few steps and then cleared, so each reads as a single flick
 * or press. FaceOff and Hit place and turn both fighters first, so every check starts from a known
 * stance. Each test ends by asserting Debug.errors is empty, which also fails on any SendMessage
 * that found no receiver.
 */
using UnityEngine;
using Xunit;

public class FightTests
{
	// Titus at the left facing right, Hali at the right turned to face him.
	static void FaceOff(float gap)
	{
		Fight.Ready("Titus", "Hali");
		Fight.Put(1, -gap / 2);
		Fight.Put(2, gap / 2);
		// A one-step tap left turns Hali to face Titus (face -1, asserted in the first test); the
		// 20 steps let the turn finish before she is put back on her mark.
		Input.SetAxis("lhor2", -0.3f);
		Engine.Run(1);
		Input.SetAxis("lhor2", 0);
		Engine.Run(20);
		Fight.Put(2, gap / 2);
		Engine.Run(5);
	}

	/// <summary>
	/// Fighters are numbered 1 and 2 here, while gm.damage is indexed from 0.
	/// </summary>
	static Rigidbody Rb(int p) { return Fight.Body(p).GetComponent<Rigidbody>(); }

	// Player p attacks from the left with the stick at lhor: the damage dealt and the launch speed.
	static Vector2 Hit(int p, float lhor)
	{
		Engine.Run(60);
		// With players 1 and 2, 3 - p is always the other one: p 1 gives victim 2.
		int victim = 3 - p;
		Fight.Put(p, -0.5f);
		Fight.Put(victim, 0.5f);
		// The one-step tap right turns the attacker toward the victim. After 5 steps the attacker
		// is put back at -0.5, so the hit starts 1 unit away.
		Input.SetAxis("lhor" + p, 0.3f);
		Engine.Run(1);
		Input.SetAxis("lhor" + p, 0);
		Engine.Run(5);
		Fight.Put(p, -0.5f);
		float before = Fight.gm.damage[victim - 1];
		Input.SetAxis("lhor" + p, lhor);
		Fight.Press("a" + p);
		Input.SetAxis("lhor" + p, 0);
		Assert.True(Fight.Until(() => Fight.gm.damage[victim - 1] > before, 40));
		Engine.Run(1);
		// The victim's body stays kinematic through hitlag, so the launch speed is read only once
		// it has been released.
		Assert.True(Fight.Until(() => !Rb(victim).isKinematic, 20));
		return new Vector2(Fight.gm.damage[victim - 1] - before, Rb(victim).velocity.magnitude);
	}

	[Fact]
	public void JabsAndTiltsDealDamageHitlagAndGrowingKnockback()
	{
		FaceOff(1);
		Assert.Equal(-1, Fight.Pc(2).face);
		Fight.Press("a1");
		Assert.True(Fight.Until(() => Fight.gm.damage[1] > 0, 40));
		Assert.Equal(5, Fight.gm.damage[1]);
		// Both fighters freeze on contact. The frozen bodies are kinematic and the victim's
		// animator runs at speed 0 until the hitlag ends.
		Assert.True(Fight.Pc(1).hitlag > 0 && Fight.Pc(2).hitlag > 0);
		Engine.Run(1);
		Assert.True(Rb(1).isKinematic && Rb(2).isKinematic, "both freeze");
		Assert.Equal(0, Fight.Pc(2).anim.speed);
		Assert.True(Fight.Until(() => !Rb(2).isKinematic, 10));
		Assert.True(Rb(2).velocity.x > 1, "launched away after the freeze");
		// GUI.Label records its text in GUI.drawn, so the damage readout can be matched as the
		// string "5%".
		Assert.Contains(GUI.drawn, d => d.text == "5%");

		// Hali's jab on Titus.
		Assert.Equal(5, Hit(2, 0).x, 2);
		// Each repeat of a move lowers the proration for the next hit; another move restores it.
		Assert.Equal(5, Hit(1, 0).x, 2);
		// The second jab in a row lands at 90% of the first one's 5, giving 4.5.
		Assert.Equal(4.5f, Hit(1, 0).x, 2);
		Assert.Equal(8.1f, Hit(1, 0.6f).x, 2);
		// After the tilt, a jab is back at its full 5.
		Assert.Equal(5, Hit(1, 0).x, 2);
		float low = Hit(1, 0.6f).y;
		// Goes to gm's setDamage receiver. Hali, player 2, then takes the same tilt at far higher
		// damage, so her launch speed can be compared with low.
		Fight.gm.SendMessage("setDamage", new Vector2(2, 200));
		Assert.True(Hit(1, 0.6f).y > low * 2, "knockback grows with damage");

		// A forward flick with a pressed on the next step charges Titus's forward smash.
		Engine.Run(60);
		Fight.Put(1, -3);
		Engine.Run(5);
		// The stick is at full forward for one step and back at 0 by the next step, when a is
		// pressed, so the smash input reads as a flick.
		Input.SetAxis("lhor1", 1);
		Engine.Run(1);
		Fight.Press("a1");
		Input.SetAxis("lhor1", 0);
		Assert.True(Fight.Until(() => Fight.In(1, "Forward Charge"), 5));

		// Launched and landed without the shield button, Titus lies floored and attacks getting up.
		Hit(2, 0.6f);
		Assert.True(Fight.Until(() => Fight.In(1, "Floor Hit Up"), 100));
		// face is +1 or -1, so this puts Hali one unit away on the side Titus faces, inside his
		// getup attack's reach.
		Fight.Put(2, Fight.Body(1).position.x + Fight.Pc(1).face);
		float hali = Fight.gm.damage[1];
		Fight.Press("a1");
		Assert.True(Fight.Until(() => Fight.In(1, "Getup Up Attack"), 5));
		Assert.True(Fight.Until(() => Fight.gm.damage[1] > hali, 40));
		Assert.InRange(Fight.gm.damage[1] - hali, 9, 10);

		// Hali's up tilt puts its fist away after 0.7 of the move.
		Engine.Run(60);
		Fight.Put(2, 3);
		Engine.Run(60);
		Input.SetAxis("lver2", 0.6f);
		Fight.Press("a2");
		Input.SetAxis("lver2", 0);
		// cplaytime passing 0.72 means the move is past its 0.7 mark, so no hitbox of Hali's may
		// still be active.
		Assert.True(Fight.Until(() => Fight.In(2, "Up Tilt") && Fight.Pc(2).cplaytime > 0.72f, 40));
		Assert.DoesNotContain(Fight.Body(2).GetComponentsInChildren<hitBox>(), h => h.isActive);

		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void HitboxesThatMeetClashAndHitNoOne()
	{
		// A 1.2 gap puts both fighters' attacks in reach of each other, and both press on the same
		// steps.
		FaceOff(1.2f);
		Input.SetButton("a1", true);
		Input.SetButton("a2", true);
		Engine.Run(2);
		Input.SetButton("a1", false);
		Input.SetButton("a2", false);
		Engine.Run(25);
		Assert.Equal(0, Fight.gm.damage[0]);
		Assert.Equal(0, Fight.gm.damage[1]);
		// The clash is seen only through the "small wave" clones it leaves, since neither damage
		// changed.
		Assert.True(Fight.Count("small wave(Clone)") > 0);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void ProjectilesHitTheOtherFighterOnly()
	{
		Fight.Ready("Titus", "Hali");
		// Hali starts 5 units to Titus's left, so her shot has to fly toward +x to reach him.
		Fight.Put(1, 2);
		Fight.Put(2, -3);
		Engine.Run(5);
		Fight.Press("b2");
		Assert.True(Fight.Until(() => GameObject.Find("Hali B Projectile(Clone)") != null, 60));
		Transform shot = GameObject.Find("Hali B Projectile(Clone)").transform;
		float x = shot.position.x;
		Engine.Run(2);
		Assert.True(shot.position.x > x, "flies the way Hali faces");
		// shot compares equal to null once its object is destroyed, which happens after it hits.
		Assert.True(Fight.Until(() => shot == null, 60));
		// gm.damage[0] is Titus's: the shot hits him for 8 and never hits Hali herself.
		Assert.Equal(8, Fight.gm.damage[0]);
		Assert.Equal(0, Fight.gm.damage[1]);

		// Hali's forward throw fires the weak form.
		Engine.Run(60);
		Fight.Put(1, -1.9f);
		Engine.Run(2);
		Fight.Press("l22");
		Assert.True(Fight.Until(() => Fight.In(2, "Hold"), 30));
		Input.SetAxis("lhor2", 1);
		Assert.True(Fight.Until(() => GameObject.Find("Hali B Projectile Weak(Clone)") != null, 60));
		Input.SetAxis("lhor2", 0);
		Assert.True(Fight.Until(() => Fight.gm.damage[0] > 8, 30));
		// 12 is the first shot's 8 plus the 4 Titus took after the forward throw.
		Assert.Equal(12, Fight.gm.damage[0]);

		// Up Smash: held longer, each of the seven spheres carries more damage; the charge glows.
		Engine.Run(60);
		float[] sphere = new float[2];
		// The first pass releases the charge at once and the second after 40 more steps, so the
		// two recorded sphere damages differ by what 40 steps of charging add.
		for (int held = 0; held < 2; held++)
		{
			Input.SetAxis("lver2", 1);
			Engine.Run(2);
			Input.SetButton("a2", true);
			Assert.True(Fight.Until(() => Fight.In(2, "Up Charge"), 10));
			Engine.Run(held * 40);
			// Reads Hali's mesh material at index 8, the one expected to glow while the charge is
			// held.
			Material mesh = Fight.Body(2).Find("Hali V2/Hali_Mesh").renderer.materials[8];
			if (held == 1) Assert.True(mesh.color.r + mesh.color.g > 0.1f, "the charge glows");
			Input.SetButton("a2", false);
			Input.SetAxis("lver2", 0);
			Assert.True(Fight.Until(() => Fight.Count("Hali Up Sphere(Clone)") == 7, 60));
			sphere[held] = GameObject.Find("Hali Up Sphere(Clone)").GetComponent<hitBox>().damage;
			// They fan out upwards, the outermost at 22.5 degrees.
			ballProjectile[] balls = Object.FindObjectsOfType<ballProjectile>();
			Vector3[] from = System.Array.ConvertAll(balls, ball => ball.transform.position);
			Engine.Run(4);
			double widest = 0;
			for (int i = 0; i < balls.Length; i++)
			{
				Vector3 d = balls[i].transform.position - from[i];
				// Atan2 of |dx| over dy is the angle from straight up, turned into degrees. A ball
				// flying 22.5 degrees off vertical to either side gives 22.5.
				widest = System.Math.Max(widest, System.Math.Atan2(System.Math.Abs(d.x), d.y) * 180 / System.Math.PI);
			}
			Assert.InRange(widest, 21, 24);
			Assert.True(Fight.Until(() => Fight.Count("Hali Up Sphere(Clone)") == 0, 60), "spheres go after their distance");
		}
		Assert.True(sphere[1] >= sphere[0] + 8);

		// Titus's finisher, once his meter is full, raises swords that hit Hali and not him.
		Engine.Run(60);
		Fight.Put(1, -4);
		Fight.Put(2, 4);
		float titus = Fight.gm.damage[0], hali = Fight.gm.damage[1];
		// Goes to gm's addSmash receiver to fill Titus's meter before b1 is pressed.
		Fight.gm.SendMessage("addSmash", new Vector2(1, 100));
		Engine.Run(2);
		Fight.Press("b1");
		Assert.True(Fight.Until(() => Fight.Count("Sword(Clone)") > 0, 150));
		// smash[0] is Titus's meter, emptied by the finisher.
		Assert.Equal(0, Fight.gm.smash[0]);
		Assert.True(Fight.Until(() => Fight.gm.damage[1] > hali, 60));
		Engine.Run(60);
		// Titus's own damage is unchanged, so his swords never hit him.
		Assert.Equal(titus, Fight.gm.damage[0]);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void TitusGrabsPummelsAndThrowsHali()
	{
		// Charging a smash, Hali is not grabbable.
		FaceOff(1.2f);
		Input.SetAxis("lver2", -1);
		Engine.Run(2);
		Input.SetButton("a2", true);
		Engine.Run(3);
		// The grab lands while Hali charges her down smash, yet she must stay un-held and keep
		// charging.
		Grab();
		Engine.Run(15);
		Assert.True(Fight.In(2, "Down Charge"));
		Assert.False(Fight.Pc(2).held);
		Input.SetButton("a2", false);
		Input.SetAxis("lver2", 0);
		Assert.True(Fight.Until(() => Fight.In(1, "Locomotion") && Fight.In(2, "Locomotion"), 60));

		// Hali goes back on her mark 1.2 from Titus before the real grab.
		Fight.Put(2, 0.6f);
		Engine.Run(2);
		Grab();
		Assert.True(Fight.Until(() => Fight.In(1, "Hold"), 30));
		Engine.Run(2);
		Assert.True(Fight.Pc(2).held);
		Assert.True(Fight.Pc(1).grabbedPlayer == Fight.Body(2));
		Assert.True(Fight.Body(2).position.x > Fight.Body(1).position.x + 1, "held in front");

		Fight.Press("a1");
		Assert.True(Fight.Until(() => Fight.gm.damage[1] > 0, 40));
		// The pummel deals 3 and leaves Hali in Titus's hold.
		Assert.Equal(3, Fight.gm.damage[1]);
		Assert.True(Fight.Until(() => Fight.In(1, "Hold"), 40));
		Assert.True(Fight.Pc(2).held, "still held after the pummel");

		Input.SetAxis("lhor1", 1);
		Assert.True(Fight.Until(() => Fight.gm.damage[1] > 3, 60));
		Input.SetAxis("lhor1", 0);
		// 15 is the pummel's 3 plus 12 from the forward throw, after which neither fighter is
		// marked as holding or held.
		Assert.Equal(15, Fight.gm.damage[1]);
		Assert.False(Fight.Pc(2).held);
		Assert.False(Fight.Pc(1).isHolding);
		Assert.True(Fight.Pc(1).grabbedPlayer == null);
		float x = Fight.Body(2).position.x;
		Engine.Run(20);
		Assert.True(Fight.Body(2).position.x > x + 1, "thrown forward");

		// The back throw swings her behind him, where its sword hits her backwards.
		Engine.Run(60);
		Fight.Put(1, -0.6f);
		Fight.Put(2, 0.6f);
		Engine.Run(2);
		Grab();
		Assert.True(Fight.Until(() => Fight.In(1, "Hold"), 30));
		float before = Fight.gm.damage[1];
		Input.SetAxis("lhor1", -1);
		Assert.True(Fight.Until(() => Fight.gm.damage[1] > before, 60));
		Input.SetAxis("lhor1", 0);
		// The back throw adds 12 as well, counted from before so the damage already taken does not
		// matter.
		Assert.Equal(12, Fight.gm.damage[1] - before, 2);
		Engine.Run(20);
		Assert.True(Fight.Body(2).position.x < Fight.Body(1).position.x - 2, "thrown backwards");

		// Running, his grab button grabs on the run.
		Engine.Run(60);
		Fight.Put(1, -4);
		Fight.Put(2, 0);
		Engine.Run(5);
		Input.SetAxis("lhor1", 1);
		Assert.True(Fight.Until(() => Fight.In(1, "Run"), 10));
		Assert.True(Fight.Until(() => Fight.Body(1).position.x > -2, 30));
		Fight.Press("r11");
		Input.SetAxis("lhor1", 0);
		// Pressing r11 during the run must lead to Dash Grab within 5 steps, not to the standing
		// grab.
		Assert.True(Fight.Until(() => Fight.In(1, "Dash Grab"), 5));
		Assert.True(Fight.Until(() => Fight.In(1, "Hold"), 30));
		Assert.Empty(Debug.errors);
	}

	static void Grab()
	{
		// r11 is the shield button (see the shield test). Holding it and then pressing a1 is the
		// grab input, and the eight steps after give the grab time to start.
		Input.SetButton("r11", true);
		Engine.Run(4);
		Fight.Press("a1");
		Input.SetButton("r11", false);
		Engine.Run(8);
	}

	[Theory, InlineData("Titus"), InlineData("Hali")]
	public void FallingFighterHangsClimbsAndDropsFromTheLedge(string who)
	{
		Fight.Ready(who);
		ledgeBox ledge = null;
		// Picks the ledgeBox whose face is 1, the one the fighter hangs from after a drop at x
		// -8.6.
		foreach (ledgeBox l in Object.FindObjectsOfType<ledgeBox>()) if (l.face == 1) ledge = l;
		// The third argument is height: the fighter starts at x -8.6, y 0.5, off the stage edge,
		// and falls to the ledge.
		Fight.Put(1, -8.6f, 0.5f);
		Assert.True(Fight.Until(() => Fight.Pc(1).isLedging, 60));
		Engine.Run(10);
		Assert.True(ledge.ledgeGrabber == Fight.Body(1));
		Assert.True(Fight.In(1, "Ledge Hold"));
		// While hanging, the body sits between 1.7 and 2 below the stage's y 0.
		Assert.InRange(Fight.Body(1).position.y, -2, -1.7f);

		Input.SetAxis("lver1", 1);
		Engine.Run(3);
		Input.SetAxis("lver1", 0);
		Assert.True(Fight.Until(() => Fight.In(1, "Locomotion"), 100));
		Engine.Run(20);
		Assert.Equal(0, Fight.Body(1).position.y, 1);
		Assert.True(Fight.Body(1).position.x > -8, "climbed onto the stage");
		Assert.True(ledge.ledgeGrabber == null);
		// Climbing frees the ledge with its usableTimer at 0, so it can be grabbed again at once.
		Assert.Equal(0, ledge.usableTimer);

		if (who == "Titus")
		{
			// The shield button rolls him from the hang onto the stage, turned round once.
			Fight.Put(1, -8.6f, 0.5f);
			Assert.True(Fight.Until(() => Fight.Pc(1).isLedging, 60));
			Engine.Run(10);
			Fight.Press("r11");
			Assert.True(Fight.Until(() => Fight.In(1, "Ledge Roll"), 10));
			Assert.True(Fight.Until(() => Fight.In(1, "Locomotion"), 60));
			Assert.True(Fight.Body(1).position.x > -7.5f, "rolled onto the stage");
			Assert.Equal(-1, Fight.Pc(1).face);
			Assert.True(ledge.ledgeGrabber == null);
			Engine.Run(20);
		}

		Fight.Put(1, -8.6f, 0.5f);
		Assert.True(Fight.Until(() => Fight.Pc(1).isLedging, 60));
		Engine.Run(10);
		Input.SetAxis("lver1", -1);
		Engine.Run(2);
		Input.SetAxis("lver1", 0);
		Assert.False(Fight.Pc(1).isLedging);
		// Dropping, by contrast, sets usableTimer above 10, and it counts down to 0 within 20
		// steps.
		Assert.True(ledge.usableTimer > 10, "kept free of a regrab for a while");
		Assert.True(Fight.Until(() => ledge.usableTimer == 0, 20));
		Assert.True(Fight.Body(1).position.y < -2.5f, "dropped");
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void ShieldTakesHalfDamageAndBreaksIntoDizziness()
	{
		FaceOff(1);
		Input.SetButton("r11", true);
		Engine.Run(5);
		Assert.True(Fight.In(1, "Shield"));
		Renderer guard = Fight.Body(1).Find("shield").renderer;
		Assert.True(guard.enabled);
		float health = Fight.Pc(1).shieldHealth;
		Fight.Press("a2");
		Assert.True(Fight.Until(() => Fight.Pc(1).shieldHealth < health - 2, 30));
		// Hali's jab deals 5 unshielded (see Hit(2, 0)), so the shield losing between 2.5 and 4
		// takes in about half of it, and Titus takes none.
		Assert.InRange(Fight.Pc(1).shieldHealth, health - 4, health - 2.5f);
		Assert.Equal(0, Fight.gm.damage[0]);

		// A down flick in the shield sidesteps, invincible for a moment, with its sound.
		Fight.Listen("Dodge Sound");
		Input.SetAxis("lver1", -1);
		Assert.True(Fight.Until(() => Fight.In(1, "Sidestep"), 10));
		Engine.Run(1);
		Assert.True(Fight.Pc(1).isInvincible);
		// Fight.Heard counts plays of the sound since Fight.Listen, so exactly one dodge sound is
		// expected.
		Assert.Equal(1, Fight.Heard("Dodge Sound"));
		Input.SetAxis("lver1", 0);
		Assert.True(Fight.Until(() => Fight.In(1, "Shield"), 60));

		// The materials getter hands back the same per-renderer instances on every read, so
		// before, dizzy and the final gray all come from one material.
		Color before = Fight.Body(1).Find("Titus 1.02/Body").renderer.materials[0].color;
		// The float reaches Titus's damageShield receiver, and 100 is enough to break the shield
		// outright.
		Fight.Body(1).SendMessage("damageShield", 100f);
		Engine.Run(10);
		Assert.True(Fight.Pc(1).shieldbreak);
		// ParticleSystem adds every Emit count to emitted, so 50 is the total of all particles
		// emitted on the break.
		Assert.Equal(50, Fight.Body(1).Find("breakEmit").GetComponent<ParticleSystem>().emitted);
		Assert.True(Fight.In(1, "Dizzy"));
		Assert.False(guard.enabled);
		Color dizzy = Fight.Body(1).Find("Titus 1.02/Body").renderer.materials[0].color;
		Assert.True(dizzy.r + dizzy.g + dizzy.b > before.r + before.g + before.b + 0.5f, "dizzy tint");
		Input.SetButton("r11", false);
		Assert.True(Fight.Until(() => Fight.In(1, "Locomotion"), 200));
		Engine.Run(2);
		// Once Titus is back in Locomotion his body material is reset to gray.
		Assert.Equal(Color.gray, Fight.Body(1).Find("Titus 1.02/Body").renderer.materials[0].color);

		// Hali's shield breaks into dizziness too.
		Input.SetButton("r12", true);
		Engine.Run(5);
		// Hali holds her own shield (r12) for 5 steps before it is broken the same way.
		Fight.Body(2).SendMessage("damageShield", 100f);
		Assert.True(Fight.Until(() => Fight.In(2, "Dizzy"), 10));
		Input.SetButton("r12", false);
		Assert.Empty(Debug.errors);
	}
}
