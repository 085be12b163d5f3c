using UnityEngine;

/// <summary>
/// Runs the match from the GameController, beside gameHUD and Spawner. It spawns each player's
/// fighter, keeps every player's damage and smash meter and hands them on each physics step.
/// Arrays are indexed by player number minus one.
/// </summary>
public class gmController : MonoBehaviour {

	public Transform[] characters = new Transform[4];//The fighter of each player, null while out
	public string[] fighters = new string[4];//"Titus" or "Hali", empty when the player is not in
	public Transform center;//The centerTracker's object
	public float[] damage = new float[4];
	public int[] smash = new int[4];
	public float respawnDelay = 2;//Seconds between a KO and the respawn

	private float[] respawnTimer = new float[4];
	private bool started;
	private gameHUD hud;

	void Start () {
		hud = GetComponent<gameHUD>();
	}

	void FixedUpdate () {
		// Spawns on the first step, once Spawner and gameHUD have started.
		if (!started) {
			started = true;
			for (int i = 0; i < fighters.Length; i++) {
				if (!string.IsNullOrEmpty(fighters[i]))
					spawn(i+1);
			}
		}
		for (int i = 0; i < respawnTimer.Length; i++) {
			if (respawnTimer[i] > 0) {
				respawnTimer[i] -= Time.fixedDeltaTime;
				// Only a player with stock left, when stocks are tracked, comes back.
				if (respawnTimer[i] <= 0 && (!hud.trackStock || hud.stock[i] > 0))
					spawn(i+1);
			}
		}
		center.SendMessage("setTarget1", characters[0]);
		center.SendMessage("setTarget2", characters[1]);
		SendMessage("setPforms", characters);
		SendMessage("setSmash", smash);
	}

	void spawn (int p) {
		SendMessage("spawn" + fighters[p-1], p);
		SendMessage("reSpawned", p);
	}

	/// <summary>
	/// dm.x is the player number and dm.y the damage taken; the new total goes to the fighter.
	/// </summary>
	void setDamage (Vector2 dm) {
		int p = (int)dm.x;
		damage[p-1] += dm.y;
		SendMessage("hit", dm);
		if (characters[p-1] != null)
			characters[p-1].BroadcastMessage("applyDamage", (int)damage[p-1]);
	}

	void addSmash (Vector2 sm) {
		int p = (int)sm.x;
		smash[p-1] = (int)Mathf.Min(smash[p-1] + sm.y, 100);
		if (smash[p-1] == 100 && characters[p-1] != null)
			characters[p-1].GetComponent<playerController>().smashable = true;
	}

	void resetSmash (int p) {
		smash[p-1] = 0;
	}

	void KOed (int p) {
		damage[p-1] = 0;
		smash[p-1] = 0;
		SendMessage("Backfall" + fighters[p-1], p);
		respawnTimer[p-1] = respawnDelay;
	}
}
