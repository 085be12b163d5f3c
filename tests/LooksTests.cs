using UnityEngine;
using Xunit;

public class LooksTests
{
	static Color Titus(string part, int i) { return Fight.Body(1).Find("Titus 1.02/" + part).renderer.materials[i].color; }
	static Color Hali(int i) { return Fight.Body(2).Find("Hali V2/Hali_Mesh").renderer.materials[i].color; }

	[Fact]
	public void CostumesFlashesAndTints()
	{
		Fight.gm = Scene.Build("Titus", "Hali");
		Engine.Run(3);
		Assert.True(Titus("Body", 0).r > 2, "spawning flashes white");
		Fight.Ready("Titus", "Hali");
		// Costume 4 is red on the costume materials; the others keep their base colour.
		Assert.Equal(Color.red, Titus("Body", 1));
		Assert.Equal(Color.red, Titus("Body", 5));
		Assert.Equal(Color.red, Titus("Blade", 0));
		Assert.Equal(Color.gray, Titus("Body", 0));

		Fight.Body(1).SendMessage("dflash");
		Engine.Run(1);
		Assert.Equal(2.5f, Titus("Body", 0).r, 2);
		Engine.Run(20);
		Assert.Equal(Color.gray, Titus("Body", 0));
		Assert.Equal(Color.gray, Fight.Body(1).Find("shield").renderer.materials[0].color);

		// Hali's layers go again from her base colours: after the spawn flash, and after a hit.
		Assert.Equal(Color.gray, Hali(0));
		Fight.Body(2).SendMessage("dflash");
		Engine.Run(1);
		Assert.True(Hali(0).r > 2);
		Engine.Run(20);
		Assert.Equal(Color.gray, Hali(0));

		// Costume 8 is blue for Hali; 3 is white, and slots 8 and 10 are always black.
		Assert.Equal(Color.blue, Hali(1));
		Fight.Body(2).BroadcastMessage("setOutfit", 3);
		Engine.Run(1);
		Assert.Equal(Color.white, Hali(1));
		Assert.Equal(Color.black, Hali(8));
		Assert.Equal(Color.black, Hali(10));

		Fight.Body(2).SendMessage("flashDizzy", true);
		Engine.Run(1);
		Assert.True(Hali(8).r + Hali(8).g + Hali(8).b > 0.5f, "dizzy adds its tint");
		Fight.Body(2).SendMessage("flashDizzy", false);
		Engine.Run(1);
		Assert.Equal(Color.black, Hali(8));
		Assert.Empty(Debug.errors);
	}
}
