using UnityEngine;
using Xunit;

public class SoundTests
{
	[Theory, InlineData("Titus"), InlineData("Hali")]
	public void StepsAndLandingsSoundOnce(string who)
	{
		Fight.Ready(who);
		Assert.Equal(1, Fight.Count("Foot1 Sound(Clone)"));
		Input.SetAxis("lhor1", 0.5f);
		Engine.Run(25);
		int before = Fight.Count("Foot1 Sound(Clone)");
		Engine.Run(50);
		Assert.Equal(before + 2, Fight.Count("Foot1 Sound(Clone)"));
	}

	[Fact]
	public void TitusGrabWhooshesOncePerGrab()
	{
		Fight.Ready("Titus");
		for (int grab = 1; grab <= 2; grab++)
		{
			Input.SetButton("r11", true);
			Engine.Run(5);
			Fight.Press("a1");
			Input.SetButton("r11", false);
			Assert.True(Fight.Until(() => Fight.In(1, "Grab")));
			Assert.True(Fight.Until(() => Fight.In(1, "Locomotion")));
			Assert.Equal(grab, Fight.Count("Arm Whoosh 06 Sound(Clone)"));
		}
		Assert.Empty(Debug.errors);
	}
}
