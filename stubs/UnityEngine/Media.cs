// A stand-in for the Unity engine: GUI records, camera, renderers, materials, particles, audio and lights.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// GUI calls here only add a record to GUI.drawn, with the current color and matrix, and draw
	/// nothing, unlike Unity. An AudioSource counts as playing for its clip's length from the
	/// moment it is made, with no Play call. WorldToScreenPoint ignores the camera's rotation.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public Font font;
	}

	// What OnGUI drew this step, for the host to read.
	public class Drawn
	{
		public Rect rect;
		public Texture texture;
		public string text;
		public Color color;
		public Matrix4x4 matrix;
	}

	public static class GUI
	{
		public static readonly List<Drawn> drawn = new List<Drawn>();
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawTexture(Rect rect, Texture image, ScaleMode mode = ScaleMode.StretchToFill)
		{
			drawn.Add(new Drawn { rect = rect, texture = image, color = color, matrix = matrix });
		}

		public static void Label(Rect rect, string text, GUIStyle style)
		{
			drawn.Add(new Drawn { rect = rect, text = text, color = color, matrix = matrix });
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			float a = angle * (float)Math.PI / 180, c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			var rot = new Matrix4x4 { m00 = c, m01 = -s, m10 = s, m11 = c };
			var to = new Matrix4x4 { m00 = 1, m11 = 1, m03 = pivot.x, m13 = pivot.y };
			var back = new Matrix4x4 { m00 = 1, m11 = 1, m03 = -pivot.x, m13 = -pivot.y };
			GUI.matrix = to * rot * back * GUI.matrix;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		// A plain perspective projection looking along +z; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float half = d.z * (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Vector3(Screen.width / 2f + d.x / half * Screen.height / 2f, Screen.height / 2f + d.y / half * Screen.height / 2f, d.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public bool hasColor = true;
		public Material(string name) { this.name = name; }
		/// <summary>
		/// Unlike Unity, which checks the shader's properties, HasProperty here knows only _Color,
		/// and only while hasColor is set.
		/// </summary>
		public bool HasProperty(string property) { return property == "_Color" && hasColor; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] Material[] instances;

		// Per-renderer copies, made on first use.
		public Material[] materials
		{
			get
			{
				if (instances == null)
					instances = Array.ConvertAll(sharedMaterials, m => new Material(m.name + " (Instance)") { color = m.color, hasColor = m.hasColor });
				return (Material[])instances.Clone();
			}
		}
		public Material material { get { return materials[0]; } }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 1;
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] public int emitted;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Emit(int count) { emitted += count; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized] float started = Time.time;
		// A blank clip never plays.
		public bool isPlaying { get { return clip != null && Time.time - started < clip.length; } }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}
}

namespace UnityEngine.UI
{
	// Only so that the scripts' using directive has a namespace to name.
	class Namespace { }
}
