/*
 * Moves the object by a random per-axis offset between minRange and maxRange on its first fixed
 * step and plays its particle system, then fades any attached light up and back down over timer
 * seconds before destroying the object.
 */
using UnityEngine;

public class tempParticle : MonoBehaviour
{
	[Tooltip("The ammount of time in second the particle should last for.")]
	public float timer;

	[Tooltip("The min postion offset to add to the particle in world space.")]
	public Vector3   minRange;

	[Tooltip("The max postion offset to add to the particle in world space.")]
	public Vector3   maxRange;

	private float midTime;
	private float stimer;

	private bool start = true;

	void FixedUpdate()
	{
		if(start)
		{
			stimer = timer;
			midTime = timer/2;
			start = false;
			Vector3 range = Vector3.zero;
			range.x = Random.Range(minRange.x,maxRange.x);
			range.y = Random.Range(minRange.y,maxRange.y);
			range.z = Random.Range(minRange.z,maxRange.z);
			transform.position += range;
			particleSystem.Play();
		}
		if(light != null)
		{
		if(timer >= midTime)
		{
			// Rising half: with timer 2 the midpoint is 1, so at 1.5 remaining intensity is (2 -
			// 1.5) / (2 - 1) = 0.5, reaching 1 at the midpoint.
			float minTime = stimer - timer;
			float maxTime = stimer - midTime;
			light.intensity = minTime / maxTime ;
		}
		else
		{
			light.intensity = timer / midTime;
		}
		}
		timer -= Time.fixedDeltaTime;

		if(timer <= 0)
		{
			Destroy(gameObject);
		}

	}
}
