/*
 * Runs whole matches through gmController, from the spawn on rising platforms to damage, the smash
 * meter, KOs and respawns. Each test drives the match with Engine runs and sent messages. The
 * vectors it sends carry a 1-based player number in x and an amount in y. The gm and hud arrays it
 * then checks are 0-based.
 */
using UnityEngine;
using Xunit;

public class MatchTests
{
	[Fact]
	public void FightersSpawnOnRisingPlatformsAndDropWhenTheyMove()
	{
		gmController gm = Scene.Build("Titus", "Hali");
		Engine.Run(2);
		spPlatform[] platforms = Object.FindObjectsOfType<spPlatform>();
		Assert.Equal(2, platforms.Length);
		// Each platform starts below its spawn height and after the 60 runs below has risen to y
		// 3.
		Assert.True(platforms[0].transform.position.y < 0.1f, "starts yOff below its spawn point");
		Engine.Run(60);
		Assert.Equal(3, platforms[0].transform.position.y, 2);
		// The fighters ride the platforms at x -5 and 5, 4.11 up.
		Assert.Equal(new Vector3(-5, 4.11f, 0), gm.characters[0].position);
		Assert.Equal(new Vector3(5, 4.11f, 0), gm.characters[1].position);
		playerController pc = gm.characters[0].GetComponent<playerController>();
		// While spawning, a fighter is invincible and held flashing white.
		Assert.True(pc.spawning);
		Assert.True(gm.characters[0].GetComponentsInChildren<hurtBox>()[0].invincible);
		Assert.True(gm.characters[0].GetComponent<mColor>().stillfwhite);

		// A small push in opposite directions for two runs is enough to end spawning for both
		// fighters. After that both platforms are gone and both fighters stand on the floor.
		Input.SetAxis("lhor1", 0.3f);
		Input.SetAxis("lhor2", -0.3f);
		Engine.Run(2);
		Input.SetAxis("lhor1", 0);
		Input.SetAxis("lhor2", 0);
		Engine.Run(80);
		Assert.Empty(Object.FindObjectsOfType<spPlatform>());
		Assert.False(pc.spawning);
		Assert.False(gm.characters[0].GetComponentsInChildren<hurtBox>()[0].invincible);
		Assert.Equal(0, gm.characters[0].position.y, 1);
		Assert.Equal(0, gm.characters[1].position.y, 1);
		Vector3 mid = (gm.characters[0].position + gm.characters[1].position) / 2;
		// The camera centre follows the fighters' midpoint in x and sits one unit above it in y.
		Assert.Equal(mid.x, gm.center.position.x, 2);
		Assert.Equal(mid.y + 1, gm.center.position.y, 2);
		// The integer division accepts 10 to 14 "0%" draws.
		Assert.Equal(2, GUI.drawn.FindAll(d => d.text == "0%").Count / 5);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void DamageReachesTheHudAndTheHurtBoxAndSmashFillsToAHundred()
	{
		gmController gm = Fight.Ready("Titus", "Hali");
		hurtBox hb = Fight.Body(2).GetComponentsInChildren<hurtBox>()[0];
		// Player 2 is index 1 in the HUD. The hurtBox keeps 40 while the HUD keeps 40.5.
		gm.SendMessage("setDamage", new Vector2(2, 40.5f));
		Engine.Run(1);
		Assert.Equal(40, hb.Damage);
		Assert.Equal(40.5f, gm.GetComponent<gameHUD>().damage[1]);
		Assert.Contains(GUI.drawn, d => d.text == "40%");

		gm.SendMessage("addSmash", new Vector2(1, 70));
		Assert.False(Fight.Pc(1).smashable);
		// The second 70 would make 140, but the meter stops at 100, and only a full meter makes
		// the fighter smashable.
		gm.SendMessage("addSmash", new Vector2(1, 70));
		Assert.Equal(100, gm.smash[0]);
		Assert.True(Fight.Pc(1).smashable);
		Fight.Pc(1).resetSmash();
		Assert.Equal(0, gm.smash[0]);
		Assert.False(Fight.Pc(1).smashable);
	}

	[Fact]
	public void KoedFighterFallsInTheBackgroundAndRespawnsWhileItHasStock()
	{
		gmController gm = Fight.Ready("Titus", "Hali");
		gameHUD hud = gm.GetComponent<gameHUD>();
		gm.SendMessage("setDamage", new Vector2(1, 30));
		Fight.Listen("deathExplode Sound");
		// Placing player one at x -19 KOs it within one run. Its body is removed, a stock is lost,
		// damage resets, and an explosion spawns where it died. A backfall copy appears at z 15,
		// behind the stage.
		Fight.Put(1, -19, 3);
		Engine.Run(1);
		Assert.True(gm.characters[0] == null);
		Assert.Equal(2, hud.stock[0]);
		Assert.Equal(0, gm.damage[0]);
		Assert.Equal(1, Fight.Count("KO Explosion(Clone)"));
		Assert.Equal(-19, GameObject.Find("KO Explosion(Clone)").transform.position.x, 1);
		GameObject backfall = GameObject.Find("Titus_Backfall(Clone)");
		Assert.Equal(15, backfall.transform.position.z);
		Engine.Run(1);
		// The KO sound is heard one run after the KO.
		Assert.Equal(1, Fight.Heard("deathExplode Sound"));

		// After 105 more runs player one respawns, spawning again, with its damage at 0.
		Engine.Run(105);
		Assert.True(gm.characters[0] != null);
		Assert.True(gm.characters[0].GetComponent<playerController>().spawning);
		Assert.Equal(0, hud.damage[0]);

		// In the corner both the left and the bottom wall destroy it in the same step.
		hud.stock[0] = 3;
		Input.SetAxis("lver1", -0.3f);
		Engine.Run(1);
		// At (-20, -12) the fighter is past both the left and the bottom wall at once.
		Fight.Put(1, -20, -12);
		Engine.Run(1);
		Assert.True(gm.characters[0] == null);
		Assert.Empty(Debug.errors);
		Engine.Run(105);
		Assert.True(gm.characters[0] != null);

		// With one stock left the KO empties it, and no respawn follows even after 200 runs.
		hud.stock[0] = 1;
		Input.SetAxis("lver1", -0.3f);
		Engine.Run(1);
		Fight.Put(1, -19, 3);
		Engine.Run(200);
		Assert.Equal(0, hud.stock[0]);
		Assert.True(gm.characters[0] == null);
		Assert.Empty(Debug.errors);
	}
}
