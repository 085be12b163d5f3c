using UnityEngine;

/// <summary>
/// Spawn platform. It starts yOff below where it was put and rises there in a second, holding
/// spCharacter at charPos, spawning and so invincible, until that player moves; then the fighter
/// is free and the platform goes.
/// </summary>
public class spPlatform : MonoBehaviour {

	public float yOff;
	public Transform spCharacter;
	public Vector3 charPos;

	private Vector3 target;
	private playerController pc;

	void Start () {
		target = transform.position;
		transform.position = target - new Vector3(0, yOff, 0);
		pc = spCharacter.GetComponent<playerController>();
	}

	void FixedUpdate () {
		if (spCharacter == null) {
			Destroy(gameObject);
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, target, yOff*Time.fixedDeltaTime);
		spCharacter.position = transform.position + charPos;
		pc.spawning = true;
		if (pc.lhor > .2f || Mathf.Abs(pc.vaxis) > .2f || pc.a || pc.b || pc.x || pc.r1) {
			pc.spawning = false;
			Destroy(gameObject);
		}
	}
}
