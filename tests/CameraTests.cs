/*
 * Puts two bare transforms into the controller's character slots and checks where the camera
 * settles as they spread, close in, rise and vanish. The assembly attribute runs tests one at a
 * time because they share Engine's lists, GUI.drawn and Debug.errors.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraTests
{
	[Fact]
	public void CameraFollowsTheRaisedMidpointAndZoomsWithTheSpread()
	{
		gmController gm = Scene.Build();
		Transform p1 = new GameObject("p1").transform, p2 = new GameObject("p2").transform;
		p1.position = new Vector3(-6, 0, 0);
		p2.position = new Vector3(6, 0, 0);
		gm.characters[0] = p1;
		gm.characters[1] = p2;
		Transform cam = Camera.main.transform;
		Engine.Run(300);
		Assert.Equal(0, cam.position.x, 1);
		// Raised by 1 over the midpoint, and by the spread's share of its maximum: 12 of 16.
		Assert.Equal(1.75f, cam.position.y, 2);
		float apart = cam.position.z;

		p1.position = new Vector3(-1, 0, 0);
		p2.position = new Vector3(1, 0, 0);
		Engine.Run(300);
		Assert.True(cam.position.z > apart + 1, "closer players bring the camera in");

		p1.position = new Vector3(3, 4, 0);
		p2.position = new Vector3(5, 4, 0);
		Engine.Run(300);
		Assert.Equal(4, cam.position.x, 1);
		// Same rule as the 1.75 above: midpoint y 4, plus 1, plus 2/16 of the spread, gives 5.125.
		Assert.Equal(5.125f, cam.position.y, 2);

		float close = cam.position.z;
		// With both players gone the camera settles back at z -20, farther out than the close-up
		// it held before.
		Object.Destroy(p1.gameObject);
		Object.Destroy(p2.gameObject);
		Engine.Run(300);
		Assert.Equal(-20, cam.position.z, 1);
		Assert.True(close > -20);
		Assert.Empty(Debug.errors);
	}
}
