/*
 * Checks how the stage meets a fighter: landing on the floor, the one-way floor above it and the
 * stage edge. The checks go through the fighter's position and the airborne flags that
 * playerController and its hurtBox keep.
 */
using UnityEngine;
using Xunit;

public class StageTests
{
	[Fact]
	public void FighterLandsOnTheFloorAndItsHurtBoxFollowsTheGround()
	{
		Fight.Ready("Titus");
		hurtBox hb = Fight.Body(1).GetComponentsInChildren<hurtBox>()[0];
		// Sixty runs settle the fighter on the floor at y 0, with both airborne flags false.
		Engine.Run(60);
		Assert.Equal(0, Fight.Body(1).position.y, 1);
		Assert.False(hb.airborne);
		Assert.False(Fight.Pc(1).airborne);

		// Dropped from y 6, both flags turn true within three runs and clear again on landing.
		Fight.Put(1, -5, 6);
		Engine.Run(3);
		Assert.True(hb.airborne);
		Assert.True(Fight.Pc(1).airborne);
		Assert.True(Fight.Until(() => !hb.airborne && Fight.Body(1).position.y < 0.1f));
		Assert.Equal(0, Fight.Body(1).position.y, 1);
	}

	[Fact]
	public void OneWayFloorLetsARiserThroughHoldsItAboveAndDropsItOnDown()
	{
		Fight.Ready("Titus", "Hali");
		// Player two is moved aside so it does not block player one's jump at x 0.
		Fight.Put(2, -6);
		Fight.Put(1, 0);
		Engine.Run(5);
		Fight.Press("x1", 12);
		float top = 0;
		for (int i = 0; i < 150; i++) { Engine.Step(); top = Mathf.Max(top, Fight.Body(1).position.y); }
		Assert.True(top > 3.2f, "rose through the one-way floor");
		// The jump passes up through the floor and the fighter then rests on its top, between 3.1
		// and 3.2, and counts as grounded.
		Assert.InRange(Fight.Body(1).position.y, 3.1f, 3.2f);
		Assert.False(Fight.Pc(1).airborne);

		// A down flick on it drops through to the floor below.
		Input.SetAxis("lver1", -1);
		Engine.Run(5);
		Input.SetAxis("lver1", 0);
		Engine.Run(60);
		Assert.Equal(0, Fight.Body(1).position.y, 1);

		// A jump that reaches into it without clearing it falls back below.
		Fight.Put(1, -6);
		Fight.Put(2, 0);
		Engine.Run(5);
		Fight.Press("x2", 11);
		top = 0;
		for (int i = 0; i < 150; i++) { Engine.Step(); top = Mathf.Max(top, Fight.Body(2).position.y); }
		// Holding jump for 11 steps peaks between 2.5 and 3.1, under the floor's top, so the
		// fighter ends back on the ground.
		Assert.InRange(top, 2.5f, 3.1f);
		Assert.Equal(0, Fight.Body(2).position.y, 1);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void EdgeStopsARollAtTheStageEnd()
	{
		Fight.Ready("Hali");
		// Starting at x 6.6 and rolling right, the fighter must finish before x 8 and still on the
		// floor.
		Fight.Put(1, 6.6f);
		Engine.Run(5);
		Input.SetButton("r11", true);
		Engine.Run(10);
		Input.SetAxis("lhor1", 1);
		Assert.True(Fight.Until(() => Fight.In(1, "Front Roll")));
		Input.SetAxis("lhor1", 0);
		Input.SetButton("r11", false);
		Assert.True(Fight.Until(() => Fight.In(1, "Locomotion"), 100));
		Engine.Run(30);
		Assert.True(Fight.Body(1).position.x < 8);
		Assert.Equal(0, Fight.Body(1).position.y, 1);
	}
}
