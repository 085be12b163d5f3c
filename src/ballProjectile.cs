/*
 * Moves along its local up axis by speed each physics step and destroys itself once the total
 * distance reaches distance.
 */
using UnityEngine;

public class ballProjectile : MonoBehaviour {
	public float speed;
	public float distance;
	float covered;
	
	void FixedUpdate () {
	transform.Translate(Vector3.up * speed);
	covered += speed;
	if(covered >= distance)
		Destroy(gameObject);
	if(!particleSystem.isPlaying)
		particleSystem.Play();
	}
}
