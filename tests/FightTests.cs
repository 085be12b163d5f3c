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
		Input.SetAxis("lhor2", -0.3f);
		Engine.Run(1);
		Input.SetAxis("lhor2", 0);
		Engine.Run(20);
		Fight.Put(2, gap / 2);
		Engine.Run(5);
	}

	static Rigidbody Rb(int p) { return Fight.Body(p).GetComponent<Rigidbody>(); }

	// Player p attacks from the left with the stick at lhor: the damage dealt and the launch speed.
	static Vector2 Hit(int p, float lhor)
	{
		Engine.Run(60);
		int victim = 3 - p;
		Fight.Put(p, -0.5f);
		Fight.Put(victim, 0.5f);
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
		Assert.True(Fight.Pc(1).hitlag > 0 && Fight.Pc(2).hitlag > 0);
		Engine.Run(1);
		Assert.True(Rb(1).isKinematic && Rb(2).isKinematic, "both freeze");
		Assert.Equal(0, Fight.Pc(2).anim.speed);
		Assert.True(Fight.Until(() => !Rb(2).isKinematic, 10));
		Assert.True(Rb(2).velocity.x > 1, "launched away after the freeze");
		Assert.Contains(GUI.drawn, d => d.text == "5%");

		// Hali's jab on Titus.
		Assert.Equal(5, Hit(2, 0).x, 2);
		// Each repeat of a move lowers the proration for the next hit; another move restores it.
		Assert.Equal(5, Hit(1, 0).x, 2);
		Assert.Equal(4.5f, Hit(1, 0).x, 2);
		Assert.Equal(8.1f, Hit(1, 0.6f).x, 2);
		Assert.Equal(5, Hit(1, 0).x, 2);
		float low = Hit(1, 0.6f).y;
		Fight.gm.SendMessage("setDamage", new Vector2(2, 200));
		Assert.True(Hit(1, 0.6f).y > low * 2, "knockback grows with damage");

		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void HitboxesThatMeetClashAndHitNoOne()
	{
		FaceOff(1.2f);
		Input.SetButton("a1", true);
		Input.SetButton("a2", true);
		Engine.Run(2);
		Input.SetButton("a1", false);
		Input.SetButton("a2", false);
		Engine.Run(25);
		Assert.Equal(0, Fight.gm.damage[0]);
		Assert.Equal(0, Fight.gm.damage[1]);
		Assert.True(Fight.Count("small wave(Clone)") > 0);
		Assert.Empty(Debug.errors);
	}
}
