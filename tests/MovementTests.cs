/*
 * Drives a fighter with stick axes and buttons, then checks its position, velocity, facing and
 * animator state. It covers walking, running, jumping, the double jump, the air dodge and rolling.
 * Both fighters go through the same checks. The Jump helper measures a jump's peak and its fall so
 * that a short hop, a held jump and a fast fall can be compared.
 */
using UnityEngine;
using Xunit;

public class MovementTests
{
	// Jumps from x 0 with jump held for some steps; returns the peak and the steps from peak to floor.
	static float Jump(int held, bool fastFall, out int fall)
	{
		// Every jump starts from the same spot after ten settling runs, so the measures compare.
		Fight.Put(1, -4);
		Engine.Run(10);
		Fight.Press("x1", held);
		float top = 0;
		fall = 0;
		for (int i = 0; i < 200; i++)
		{
			Engine.Step();
			Vector3 p = Fight.Body(1).position;
			// fall counts the steps after the peak. Since fall++ compares before adding, the stick
			// goes down on the second step that is not above the peak.
			if (p.y > top) top = p.y;
			else if (fall++ == 1 && fastFall) Input.SetAxis("lver1", -1);
			// The first steps are skipped because the fighter may not have left the floor yet.
			if (i > 5 && !Fight.Pc(1).airborne) break;
		}
		Input.SetAxis("lver1", 0);
		Engine.Run(20);
		return top;
	}

	[Theory, InlineData("Titus"), InlineData("Hali")]
	public void StickAndButtonsMoveTheFighter(string who)
	{
		Fight.Ready(who);
		Fight.Put(1, -3);
		Engine.Run(5);
		Input.SetAxis("lhor1", 0.5f);
		Engine.Run(30);
		Assert.True(Fight.Body(1).position.x > -2.5f, "walks right");
		Assert.Equal(1, Fight.Pc(1).face);
		Assert.True(Fight.In(1, "Locomotion"));
		Input.SetAxis("lhor1", -0.5f);
		Engine.Run(30);
		Assert.Equal(-1, Fight.Pc(1).face);
		Input.SetAxis("lhor1", 0);
		Engine.Run(20);
		// Twenty runs after letting go, the fighter has stopped, to two decimals.
		Assert.Equal(0, Fight.Body(1).GetComponent<Rigidbody>().velocity.x, 2);

		Input.SetAxis("lhor1", 1);
		Engine.Run(5);
		Assert.True(Fight.In(1, "Run"), "a flick runs");
		Engine.Run(1);
		// A full-stick flick reaches Run within five runs and is past 9 units a second at once,
		// with no build-up.
		Assert.True(Fight.Body(1).GetComponent<Rigidbody>().velocity.x > 9, "at run speed at once");
		Input.SetAxis("lhor1", 0);
		Engine.Run(30);

		int fall, fastFall;
		float hop = Jump(2, false, out fall);
		float high = Jump(12, false, out fall);
		Jump(12, true, out fastFall);
		// Hop holds jump for 2 steps and high for 12; the fast fall must land more than 3 steps
		// sooner than the same jump without it.
		Assert.True(high > hop + 1, "holding jump longer jumps higher");
		Assert.True(fastFall < fall - 3, "down in the air falls faster");

		// One second jump in the air, and only one.
		ParticleSystem puff = Fight.Body(1).Find("jEmit").GetComponent<ParticleSystem>();
		Fight.Press("x1", 12);
		// Waiting until velocity turns downward puts each later press past the peak.
		Assert.True(Fight.Until(() => Fight.Body(1).GetComponent<Rigidbody>().velocity.y < 0));
		Fight.Press("x1");
		Engine.Run(3);
		Assert.True(Fight.Body(1).GetComponent<Rigidbody>().velocity.y > 5, "the second jump lifts");
		Assert.True(Fight.Until(() => Fight.Body(1).GetComponent<Rigidbody>().velocity.y < 0));
		Fight.Press("x1");
		Engine.Run(3);
		Assert.True(Fight.Body(1).GetComponent<Rigidbody>().velocity.y < 0, "no third lift");
		// The puff emits only for the air jump, once.
		Assert.Equal(1, puff.emitted);

		// The shield button in the air dodges with gravity off, and no one can grab the dodger.
		Input.SetButton("r11", true);
		Assert.True(Fight.Until(() => Fight.Pc(1).isInvincible, 5));
		Assert.False(Fight.Pc(1).grabbable);
		Input.SetButton("r11", false);
		Engine.Run(2);
		Assert.True(Fight.In(1, "Air Dodge"));
		Assert.False(Fight.Body(1).GetComponent<Rigidbody>().useGravity);
		Assert.True(Fight.Pc(1).isInvincible);
		Assert.True(Fight.Until(() => Fight.In(1, "Locomotion")));
		Assert.True(Fight.Body(1).GetComponent<Rigidbody>().useGravity);
		Assert.Equal(0, Fight.Body(1).position.y, 1);

		// A roll with the stick let go goes most of the way it goes with the stick held, and turns
		// the fighter round once.
		float[] roll = new float[2];
		// The first pass lets go of the stick as the roll starts, and the second keeps it held.
		for (int held = 0; held < 2; held++)
		{
			Fight.Put(1, -3);
			Input.SetAxis("lhor1", 0.3f);
			Engine.Run(1);
			Input.SetAxis("lhor1", 0);
			Engine.Run(20);
			Input.SetButton("r11", true);
			Engine.Run(5);
			Input.SetAxis("lhor1", 1);
			Assert.True(Fight.Until(() => Fight.In(1, "Front Roll"), 10));
			if (held == 0) Input.SetAxis("lhor1", 0);
			Input.SetButton("r11", false);
			float x = Fight.Body(1).position.x;
			int turns = 0, face = Fight.Pc(1).face;
			for (int i = 0; i < 60; i++)
			{
				// The distance is taken only while in Front Roll, so it keeps the last value from
				// inside the roll.
				if (Fight.In(1, "Front Roll")) roll[held] = Fight.Body(1).position.x - x;
				else Input.SetAxis("lhor1", 0);
				Engine.Step();
				if (Fight.Pc(1).face != face) { turns++; face = Fight.Pc(1).face; }
			}
			Assert.Equal(1, turns);
		}
		// For example, if the held roll covers 3 units, the unheld one must cover more than 2.4.
		Assert.True(roll[0] > 0.8f * roll[1], "friction leaves the roll's push");
		Assert.Empty(Debug.errors);
	}
}
