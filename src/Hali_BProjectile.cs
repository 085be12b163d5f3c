/*
 * Moves a projectile sideways by speed times face on every physics step and starts its particle
 * effect after one step. It removes itself on touching a Floor or BlastWall, or a non-invincible
 * hurtBox whose pNum differs from pnum. Floor and hurtBox hits also spawn the end sound and death
 * effect, at most once, guarded by exploded.
 */
using UnityEngine;

public class Hali_BProjectile : MonoBehaviour {
	public int face = 1;
	public string startSound;
	public string endSound;
	public string deathEffect;
	public float speed;
	public int pnum;
	/// <summary>
	/// Number of FixedUpdate steps to wait before the particle effect starts playing.
	/// </summary>
	int sdelay = 1;
	bool exploded;
	public Transform effect;
	bool started;
	/// <summary>
	/// An empty startSound skips the sound; the effect is paused until FixedUpdate starts it.
	/// </summary>
	void Start (){
		if(startSound != string.Empty)
		{
			Instantiate(Resources.Load(startSound));
		}
		effect.particleSystem.Pause();
	}
	void OnTriggerStay (Collider other) {
		if(other.CompareTag("Floor"))
		{
			Destroy (gameObject);
			implode();
		}
		if(other.CompareTag("BlastWall"))
		{
			Destroy (gameObject);
		}
		if(other.CompareTag("Hurtable"))
		{
			hurtBox hb = other.GetComponent<hurtBox>();
			if(!hb.invincible)
			{
				if(hb.pNum != pnum)
				{
					Destroy (gameObject);
					implode();
				}
			}
		}
	}
	void FixedUpdate(){
		if(sdelay > 0)
		{
			sdelay--;
		}
		else
		{
			if(!started)
			{
				effect.particleSystem.Play();
				started = true;
			}
		}
		Vector3 v = transform.position;
		v.x += speed*face;
		transform.position = v;	
	}
	void implode(){
		if(!exploded)
		{
			if(endSound != string.Empty)
			{
				Instantiate(Resources.Load(endSound));
			}
			if(deathEffect != string.Empty)
			{
				GameObject display = Instantiate(Resources.Load(deathEffect)) as GameObject;
				display.transform.position = transform.position;
			}
			exploded = true;
		}
	}
	void setPlayer(int p){
		pnum = p;
	}
	void setDir(int s){
		// Multiplies rather than assigns, so s = -1 turns a speed of 0.3 into -0.3.
		speed *= s;
	}
}
