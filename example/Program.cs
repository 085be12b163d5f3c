/*
 * Builds a two-fighter scene with Scene.Build, then plays a fixed script by setting axes and
 * buttons on Input and stepping the engine, printing each event with the game time. Every step
 * goes through Run, which compares gm.characters and gm.damage with the present and damage
 * snapshots to report spawns, KOs and damage gains, so a wait written as a loop of Run(1) keeps
 * the report current. At the end it lists the HUD labels the GUI recorded and the number of errors
 * logged.
 */
using System;
using UnityEngine;

/// <summary>
/// A scripted two-player match, Titus against Hali, driven through Input like two players would,
/// printing what happens.
/// </summary>
public static class Program
{
	static gmController gm;
	static gameHUD hud;
	static readonly string[] names = { "Titus", "Hali" };
	/// <summary>
	/// Per-slot state as of the last step; Run updates both after every step.
	/// </summary>
	static readonly bool[] present = new bool[2];
	static readonly float[] damage = new float[2];

	public static void Main()
	{
		gm = Scene.Build(names);
		hud = gm.GetComponent<gameHUD>();
		Run(60);
		Say("both stand on their platforms, invincible until they move");

		// Both walk in towards the middle.
		Input.SetAxis("lhor1", 0.5f);
		Input.SetAxis("lhor2", -0.5f);
		while (gm.characters[1].position.x - gm.characters[0].position.x > 1.2f) Run(1);
		Input.SetAxis("lhor1", 0);
		Input.SetAxis("lhor2", 0);
		Run(30);

		Say("Titus jabs");
		Press("a1");
		Run(40);

		Say("Hali fires her B projectile");
		Press("b2");
		GameObject shot = null;
		while (shot == null) { Run(1); shot = GameObject.Find("Hali B Projectile(Clone)"); }
		Say("the projectile flies from x " + shot.transform.position.x.ToString("F1"));
		while (shot != null) Run(1);
		Say("the projectile bursts");
		Run(40);

		Say("Titus walks off the left edge");
		Input.SetAxis("lhor1", -0.5f);
		while (gm.characters[0].position.x > -8.3f) Run(1);
		Input.SetAxis("lhor1", 0);
		while (!gm.characters[0].GetComponent<playerController>().isLedging) Run(1);
		Say("Titus hangs from the ledge at " + Pos(0));
		Run(20);
		Say("Titus lets go of the ledge");
		Input.SetAxis("lver1", -1);
		Run(5);
		Input.SetAxis("lver1", 0);
		while (gm.characters[0] != null) Run(1);
		while (gm.characters[0] == null) Run(1);
		Run(60);
		Say("Titus moves and drops from the platform, no longer invincible");
		Input.SetAxis("lhor1", 0.3f);
		Run(60);
		Input.SetAxis("lhor1", 0);
		Run(30);

		// Each label is drawn over its outline: the last of each run is the label itself.
		Console.WriteLine("The HUD's labels:");
		for (int i = 0; i < GUI.drawn.Count; i++)
		{
			string text = GUI.drawn[i].text;
			// A run of entries with equal text prints once, with the rect of its last entry.
			if (text != null && (i + 1 == GUI.drawn.Count || GUI.drawn[i + 1].text != text))
				Console.WriteLine("  " + text.Trim() + " at (" + GUI.drawn[i].rect.x.ToString("F0") + ", " + GUI.drawn[i].rect.y.ToString("F0") + ")");
		}
		Console.WriteLine("Errors logged: " + Debug.errors.Count);
	}

	static void Press(string button)
	{
		Input.SetButton(button, true);
		Run(2);
		Input.SetButton(button, false);
	}

	static string Pos(int i)
	{
		Vector3 p = gm.characters[i].position;
		return "(" + p.x.ToString("F1") + ", " + p.y.ToString("F1") + ")";
	}

	static void Say(string what)
	{
		// The time is right-aligned in five characters with two decimals, so 3.5 seconds shows as
		// " 3.50".
		Console.WriteLine(string.Format("{0,5:F2}s  {1}", Time.time, what));
	}

	// Runs steps and reports spawns, KOs and damage as they happen.
	static void Run(int steps)
	{
		for (int s = 0; s < steps; s++)
		{
			Engine.Step();
			for (int i = 0; i < 2; i++)
			{
				bool now = gm.characters[i] != null;
				if (now && !present[i])
					Say(names[i] + " spawns on a platform at " + Pos(i) + " with " + hud.stock[i] + " stock");
				if (!now && present[i])
					Say(names[i] + " is KOed: " + hud.stock[i] + " stock left, backfall " + (GameObject.Find(names[i] + "_Backfall(Clone)") != null ? "shown" : "missing"));
				present[i] = now;
				// Only a rise is reported; a drop just updates the snapshot.
				if (gm.damage[i] > damage[i])
					Say(names[i] + " takes " + (gm.damage[i] - damage[i]).ToString("F0") + "%, now " + gm.damage[i].ToString("F0") + "%");
				damage[i] = gm.damage[i];
			}
		}
	}
}
