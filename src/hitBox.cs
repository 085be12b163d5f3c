/*
 * Resolves what an active attack volume touches each physics step: an opposing attack volume, a
 * hurtable body, or a visible shield. Attack settings and activation arrive as dmUpdater messages
 * through upDamage and dmActive, filtered by dmName, while setPlayer and resetDamage set the owner
 * number and clear the clash flag. Roots already reported by the owner's dmSource through wasHit
 * are skipped. Hurt and shield contacts add the target root to that dmSource's hitTransforms.
 */
using UnityEngine;

public class hitBox : MonoBehaviour {

	public int pNum;
	public Transform dmowner;
	public dmSource dms;
	public bool isRoot;
	public float damage, launchPower;
	public Vector3 launchDirection;
	public string dmName;
	public string snd=string.Empty;
	public bool isActive;
	private bool notDamageBased;
    private bool isSpike;
	private bool isPummel;
	public bool wasClashed;
	private float hitlag;
	public float hitstun;
	public string identifier;

	/// <summary>
	/// Message payload for one named attack; upDamage copies its settings and dmActive reads its
	/// name and isActive flag.
	/// </summary>
	public class dmUpdater {
		public string dmName;
		public int damage;
		public float launchPower;
		public Vector3 launchDirection;
		public bool notDamageBased;
		public bool isSpike;
		public bool isActive;
		public bool isPummel;
		public string snd;
		public float hitlag;
		public float hitstun;
        public string identifier;
	}
	
	
	
	void Start () {
	
		// With isRoot the owner becomes this object's root; otherwise dmowner must already be
		// assigned before Start looks up its dmSource.
		if (isRoot) {
			dmowner = transform.root;
		}
		dms = dmowner.GetComponent<dmSource>();
	}

	private void OnTriggerStay(Collider other) {
		if (isActive && !wasClashed) {
			if (other.CompareTag("Damage") && other.transform.root != transform.root) {
				bool check = dms.wasHit(other.transform.root);
				if (!check) {
					hitBox oHB = other.GetComponent<hitBox>();
					if (oHB.isActive && !oHB.wasClashed && oHB.pNum != pNum) {
						// This box is stopped when its damage is at most ten above the other's, so
						// 12 against 20 stops both (12<=30, 20<=22); with 35 against 20 this box
						// ignores the clash and only the other box's own check stops it.
						if (damage <= oHB.damage+10) {
							dms.hitTransforms.Add(other.transform.root);
							wasClashed = true;
							GameObject clashwave = Instantiate(Resources.Load("small wave")) as GameObject;
							Vector3 midpoint = (transform.position + other.transform.position)/2;
							clashwave.transform.position = midpoint;
							Instantiate(Resources.Load("shieldhit sound"));
							if (oHB.damage <= damage+10) {
								oHB.dms.hitTransforms.Add(transform.root);
								oHB.wasClashed = true;
								other.transform.root.BroadcastMessage("setLag", oHB.hitlag, SendMessageOptions.DontRequireReceiver);
							}
						}
						// Hitlag reaches this root whenever an opposing active box is met, even
						// when the damage gap left this box unclashed.
						transform.root.BroadcastMessage("setLag",hitlag,SendMessageOptions.DontRequireReceiver);
					}
				}
			} else if (other.CompareTag("Hurtable") && other.transform.root != transform.root) {
				bool check = dms.wasHit(other.transform.root);
				hurtBox oHB = other.GetComponent<hurtBox>();
				if (!check && oHB.pNum != pNum && !oHB.invincible) {
					// The victim's owner is brought to rest so knockback starts from zero
					// velocity.
					oHB.hOwner.rigidbody.velocity = Vector3.zero;
					int calcDam = oHB.Damage;
					transform.root.BroadcastMessage("setLag",hitlag,SendMessageOptions.DontRequireReceiver); //park the root while we deal with the damage.
					// Moves flagged notDamageBased ignore the victim's accumulated damage when
					// scaling knockback.
					if (notDamageBased) {
						calcDam = 0;
					}
					// Knockback grows with the victim's damage and shrinks with resistance: power
					// 10 at damage 999 and resistance 0 gives 10*8.5=85, at damage 0 just 10.
					Vector3 powVector = launchDirection*launchPower * (1+7.5f*calcDam/999f)/(1+oHB.resistanceFactor);
                    // A spike against a grounded target flips and halves the vertical part, so y
                    // -20 becomes 10.
                    if (isSpike && !oHB.airborne) {
                        powVector.y = -powVector.y/2;
                    }
					// setKnock receives the knockback magnitude truncated to an int.
					oHB.hOwner.BroadcastMessage("setKnock", (int)powVector.magnitude, SendMessageOptions.DontRequireReceiver);
					dms.hitTransforms.Add(other.transform.root);
					if (oHB.isPlayer) {
						// Only player hurt boxes take percentage damage, scaled by their
						// proration.
						other.transform.SendMessage("updateDamage", damage*oHB.proration, SendMessageOptions.DontRequireReceiver);
						other.transform.root.SendMessage("dflash");
						if (isPummel) {
							other.transform.root.SendMessage("Pummeled");
						}
					}
					GameObject theEffect = Instantiate(Resources.Load("hitEffect")) as GameObject;
					if (snd != null && snd.Length > 0) {
						Instantiate(Resources.Load(snd));
					}
					theEffect.transform.position = transform.position;
					other.transform.root.BroadcastMessage("setLag", hitstun, SendMessageOptions.DontRequireReceiver);
					other.transform.root.BroadcastMessage("struck", powVector, SendMessageOptions.DontRequireReceiver);
					other.transform.root.BroadcastMessage("setStale", identifier, SendMessageOptions.DontRequireReceiver);
					GameObject gc = GameObject.FindGameObjectWithTag("GameController");
					if (gc != null) {
						// Both sides gain meter as (player, amount): damage 12 gives the attacker
						// ceil(2)=2 and the victim ceil(4)=4.
						gc.transform.BroadcastMessage("addSmash",new Vector2(pNum, Mathf.CeilToInt(damage/6f)));
						gc.transform.BroadcastMessage("addSmash",new Vector2(oHB.pNum, Mathf.CeilToInt(damage/3f)));
					}
				}
			} else  if (other.name == "shield" && other.renderer.enabled) {
				bool check = dms.wasHit(other.transform.root);
				shield oSH = other.GetComponent<shield>();
				if (!check && oSH.pNum != pNum) {
					dms.hitTransforms.Add(other.transform.root);
					// A shield takes half the attack's damage and is recorded as hit like a hurt
					// box.
					other.transform.root.BroadcastMessage("damageShield", damage/2, SendMessageOptions.DontRequireReceiver);
					GameObject clashwave = Instantiate(Resources.Load("small wave")) as GameObject;
					Vector3 midpoint = (transform.position + other.transform.position)/2;
					clashwave.transform.position = midpoint;
					Instantiate(Resources.Load("Quick Zap Sound"));
				}
			}
		}
	}

	private void upDamage(dmUpdater dm) {
		// Only the box whose dmName matches adopts the settings; the int damage is stored in the
		// float field.
		if (dmName == dm.dmName) {
			damage = dm.damage;
		    launchPower = dm.launchPower;
			launchDirection = dm.launchDirection;
			notDamageBased = dm.notDamageBased;
		    isSpike = dm.isSpike;
			isPummel = dm.isPummel;
			snd = dm.snd;
			hitlag = dm.hitlag;
			hitstun = dm.hitstun;
			identifier = dm.identifier;
		}
	}

	private void dmActive(dmUpdater state) {
		// An inactive message switches off every receiving box whatever its name, while activation
		// only reaches the matching name.
		if (!state.isActive) {
			isActive = false;
		} else if (state.dmName == dmName) {
			isActive = true;
		}
	}

	private void setPlayer(int p) {
		pNum = p;
	}

	private void resetDamage() {
		// Clears only the clash flag; the dmSource hit list is left as it is.
		wasClashed = false;
	}
}
