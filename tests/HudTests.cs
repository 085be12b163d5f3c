/*
 * Checks the on-screen readouts that gameHUD draws for a ready two-fighter match, using the
 * GUI.drawn log to find text, textures and colours. One hit sets the damage readouts and a KO sets
 * stock and damage, and the test checks the screen each time. It then places a far-off third
 * fighter to check its arrow, and fills the smash meter to check the blink. State carries over
 * between steps, so the order matters.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void HudDrawsDamageNamesStocksMarkersAndArrows()
	{
		gmController gm = Fight.Ready("Titus", "Hali");
		gameHUD hud = gm.GetComponent<gameHUD>();
		// The hit adds 12.9 to player one, yet the readout shows "12%", so the shown damage drops
		// the fraction rather than rounding it to 13; x below 960 picks player one's readout.
		gm.SendMessage("hit", new Vector2(1, 12.9f));
		Engine.Run(1);
		Assert.Contains(GUI.drawn, d => d.text == "12%" && d.rect.x < 960);
		Assert.Contains(GUI.drawn, d => d.text == "0%" && d.rect.x > 960);
		foreach (string label in new[] { "Player 1", "Player 2", "P1", "P2" })
			Assert.Contains(GUI.drawn, d => d.text == label);
		// Player one starts with three stock icons, each drawn with tstock[0].
		Assert.Equal(3, GUI.drawn.FindAll(d => d.texture == hud.tstock[0]).Count);

		gm.SendMessage("KOed", 1);
		Engine.Run(25);
		// After the KO, stock falls from 3 to 2, damage resets to 0 and one icon fewer is drawn.
		Assert.Equal(2, hud.stock[0]);
		Assert.Equal(0, hud.damage[0]);
		Assert.Equal(2, GUI.drawn.FindAll(d => d.texture == hud.tstock[0]).Count);

		// A third player far to the right gets its marker and an arrow pinned 100 px in.
		Transform far = new GameObject("far").transform;
		far.position = new Vector3(100, 0, 0);
		gm.characters[2] = far;
		Engine.Run(1);
		// Arrows are told apart by texture and by colour: green above 0.9 and blue below 0.1.
		var arrows = GUI.drawn.FindAll(d => d.texture == hud.tarrow && d.color.g > 0.9f && d.color.b < 0.1f);
		Assert.Equal(2, arrows.Count);
		Assert.Equal(1810, arrows[1].rect.x, 1);

		// A full meter blinks: a flat box over the meter whose alpha changes.
		gm.smash[0] = 100;
		Engine.Run(1);
		Drawn meter = GUI.drawn.Find(d => d.texture == hud.tmeter && d.rect.x < 960);
		// FindLast takes the flat box drawn last at the meter's x and width, so it is the box over
		// the meter.
		float a = GUI.drawn.FindLast(d => d.texture == hud.flat && d.rect.x == meter.rect.x && d.rect.width == meter.rect.width).color.a;
		Engine.Run(10);
		meter = GUI.drawn.Find(d => d.texture == hud.tmeter && d.rect.x < 960);
		Assert.NotEqual(a, GUI.drawn.FindLast(d => d.texture == hud.flat && d.rect.x == meter.rect.x && d.rect.width == meter.rect.width).color.a);
		Assert.Empty(Debug.errors);
	}
}
