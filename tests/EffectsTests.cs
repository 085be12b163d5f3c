/*
 * Checks several effect scripts over counted steps. A tempParticle is placed inside its range,
 * plays its particles and holds its light before fading and going. An endSound whose source has no
 * clip is removed, the hologram's alpha swings between 0 and 1, the gear turns steadily, and
 * Titus's trail lengthens while he attacks and shrinks after.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
	[Fact]
	public void EffectsPlayFadeTurnAndGo()
	{
		Fight.Ready("Titus", "Hali");
		GameObject spark = new GameObject("spark");
		spark.AddComponent<ParticleSystem>();
		spark.AddComponent<Light>();
		tempParticle tp = spark.AddComponent<tempParticle>();
		tp.timer = 1;
		tp.minRange = new Vector3(1, 1, 0);
		tp.maxRange = new Vector3(2, 2, 0);
		GameObject quiet = new GameObject("quiet");
		quiet.AddComponent<AudioSource>();
		quiet.AddComponent<endSound>();
		Engine.Run(1);
		Assert.InRange(spark.transform.position.x, 1, 2);
		Assert.True(spark.GetComponent<ParticleSystem>().isPlaying);
		// A source with no clip never reports playing here, so endSound removes it after the first
		// step.
		Assert.True(quiet == null, "a source that does not play is removed");
		Engine.Run(24);
		Assert.Equal(1, spark.GetComponent<Light>().intensity, 1);
		Engine.Run(20);
		Assert.True(spark.GetComponent<Light>().intensity < 0.25f);
		Engine.Run(10);
		Assert.True(spark == null);

		Material holo = GameObject.Find("Hologram").GetComponent<Renderer>().materials[0];
		float low = 1, high = 0;
		for (int i = 0; i < 60; i++) { Engine.Step(); low = Mathf.Min(low, holo.color.a); high = Mathf.Max(high, holo.color.a); }
		Assert.Equal(0, low);
		Assert.Equal(1, high);
		Transform gear = GameObject.Find("Gear").transform;
		float z = gear.eulerAngles.z;
		Engine.Run(10);
		// 18 degrees over 10 steps. The % 360 keeps the expectation in step with the wrapped
		// angle, so a start at 350 expects 8.
		Assert.Equal((z + 18) % 360, gear.eulerAngles.z, 1);

		// The trail runs full length while attacking and shrinks after.
		TrailRenderer trail = Fight.Body(1).Find("trail").GetComponent<TrailRenderer>();
		Fight.Press("a1");
		Engine.Run(5);
		Assert.Equal(0.3f, trail.time, 2);
		Assert.True(Fight.Until(() => !Fight.Pc(1).attacking));
		Engine.Run(8);
		Assert.InRange(trail.time, 0.05f, 0.25f);
		Engine.Run(20);
		Assert.Equal(0, trail.time);
		Assert.Empty(Debug.errors);
	}
}
