/*
 * Counts the sound objects heard for footsteps, jumps, landings and Titus's grab. The checks make
 * sure each event sounds exactly once and not on every step.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Theory, InlineData("Titus"), InlineData("Hali")]
	public void StepsJumpsAndLandingsSoundOnce(string who)
	{
		Fight.Ready(who);
		Fight.Listen("Foot1 Sound", "Jump Sound");
		Fight.Put(1, -7);
		Input.SetAxis("lhor1", 0.5f);
		// After a 25-run warm-up, 50 runs of walking give exactly two footsteps.
		Engine.Run(25);
		int before = Fight.Heard("Foot1 Sound");
		Engine.Run(50);
		Assert.Equal(before + 2, Fight.Heard("Foot1 Sound"));

		// Running, both steps of each loop sound too.
		Input.SetAxis("lhor1", 0);
		Engine.Run(20);
		Fight.Put(1, -7);
		Input.SetAxis("lhor1", 1);
		Assert.True(Fight.Until(() => Fight.In(1, "Run"), 10));
		before = Fight.Heard("Foot1 Sound");
		// Runs one loop of the current Run state, turned into steps by fixedDeltaTime; for
		// example, 0.8 s at 0.02 s a step is 40 runs.
		Engine.Run((int)(Fight.Pc(1).anim.GetCurrentAnimatorStateInfo(0).length / Time.fixedDeltaTime));
		Assert.Equal(before + 2, Fight.Heard("Foot1 Sound"));
		Input.SetAxis("lhor1", 0);
		Engine.Run(40);

		// One sound a jump, gone the step after it starts, and one step on landing.
		before = Fight.Heard("Foot1 Sound");
		Fight.Press("x1", 12);
		Assert.True(Fight.Until(() => Fight.Count("Jump Sound(Clone)") == 1, 20));
		Engine.Run(1);
		// The jump sound object is removed the step after it appears.
		Assert.Equal(0, Fight.Count("Jump Sound(Clone)"));
		Assert.True(Fight.Until(() => Fight.In(1, "Locomotion"), 200));
		Assert.Equal(1, Fight.Heard("Jump Sound"));
		// Landing adds exactly one footstep.
		Assert.Equal(before + 1, Fight.Heard("Foot1 Sound"));
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void TitusGrabWhooshesOncePerGrab()
	{
		Fight.Ready("Titus");
		Fight.Listen("Arm Whoosh 06 Sound");
		for (int grab = 1; grab <= 2; grab++)
		{
			Input.SetButton("r11", true);
			Engine.Run(5);
			Fight.Press("a1");
			Input.SetButton("r11", false);
			Assert.True(Fight.Until(() => Fight.In(1, "Grab")));
			Assert.True(Fight.Until(() => Fight.In(1, "Locomotion")));
			// Because the count must equal the grab number, each grab adds exactly one whoosh.
			Assert.Equal(grab, Fight.Heard("Arm Whoosh 06 Sound"));
		}
		Assert.Empty(Debug.errors);
	}
}
