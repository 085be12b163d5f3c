/*
 * Represents a damageable body: it tracks owner, player number, invincibility, proration and
 * airborne state, and forwards damage updates to the GameController as (player, damage).
 */
using UnityEngine;

public class hurtBox : MonoBehaviour {

	public bool isPlayer;
	public int Damage;
	public Transform hOwner;
	public float resistanceFactor;
	public int pNum;
	public bool airborne;
	private int sdelay;
	public bool invincible;
	public float proration = 1;
	
	void Start () {
		if (isPlayer) {
			hOwner = transform.root;
		} else {
			hOwner = transform;
		}
		// Counts down two physics steps during which floor always reports grounded.
		sdelay = 2;
		proration = 1;
	}

	void FixedUpdate () {
		if (sdelay > 0) {
			sdelay--;
		}
		// An invincible body stops detecting collisions entirely.
		rigidbody.detectCollisions = !(invincible);
	}

	private void applyDamage(int dam) {
		Damage = dam;
	}

	private void updateDamage(float dam) {
		GameObject gc = GameObject.FindGameObjectWithTag("GameController");
		if (gc != null) {
			gc.transform.BroadcastMessage("setDamage", new Vector2(pNum, dam));
		}
	}

	private void floor(bool fcheck) {
		// Airborne unless the floor check passed and the owner's vertical velocity is below 10.
		airborne = true;
		if (fcheck) {
			if (hOwner.rigidbody.velocity.y < 10) {
				airborne = false;
			}
		}
		if (sdelay > 0) {
			airborne = false;
		}
	}

	private void setPlayer(int p) {
		pNum = p;
	}

	private void setInvincible(bool b_invin) {
		invincible = b_invin;
	}

	private void setProration(float pr) {
		proration = pr;
	}
}
