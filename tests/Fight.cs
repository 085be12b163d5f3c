using System;
using System.Collections.Generic;
using UnityEngine;

// The example's scene with its fighters spawned, released from their platforms and landed.
static class Fight
{
	public static gmController gm;

	public static gmController Ready(params string[] fighters)
	{
		gm = Scene.Build(fighters);
		Engine.Run(60);
		for (int p = 1; p <= fighters.Length; p++) Input.SetAxis("lver" + p, -0.3f);
		Engine.Run(1);
		for (int p = 1; p <= fighters.Length; p++) Input.SetAxis("lver" + p, 0);
		Engine.Run(60);
		return gm;
	}

	public static Transform Body(int p) { return gm.characters[p - 1]; }
	public static playerController Pc(int p) { return Body(p).GetComponent<playerController>(); }
	public static bool In(int p, string state) { return Pc(p).anim.GetCurrentAnimatorStateInfo(0).IsName(state); }

	// Setup only: puts a fighter somewhere at rest.
	public static void Put(int p, float x, float y = 0)
	{
		Body(p).position = new Vector3(x, y, 0);
		Body(p).GetComponent<Rigidbody>().velocity = Vector3.zero;
	}

	public static void Press(string button, int steps = 2)
	{
		Input.SetButton(button, true);
		Engine.Run(steps);
		Input.SetButton(button, false);
	}

	public static bool Until(Func<bool> condition, int steps = 300)
	{
		for (int i = 0; i < steps && !condition(); i++) Engine.Step();
		return condition();
	}

	public static int Count(string name)
	{
		return Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == name).Length;
	}

	// From now on, counts each start of these sounds, which go a step after they start.
	public static void Listen(params string[] names)
	{
		foreach (string name in names)
		{
			((GameObject)Resources.Load(name)).AddComponent<Ear>();
			Ear.heard.Remove(name + "(Clone)");
		}
	}

	public static int Heard(string name)
	{
		int n;
		return Ear.heard.TryGetValue(name + "(Clone)", out n) ? n : 0;
	}
}

class Ear : MonoBehaviour
{
	internal static readonly Dictionary<string, int> heard = new Dictionary<string, int>();
	void Awake()
	{
		int n;
		heard.TryGetValue(name, out n);
		heard[name] = n + 1;
	}
}
