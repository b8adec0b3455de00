// Stand-in for Unity's camera, GUI elements, immediate GUI and legacy particles.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float fieldOfView = 60;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.All<Camera>()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, Vector3.down); }

		internal static bool InView(Vector3 position) { return false; }
	}

	public class GUIElement : Behaviour
	{
		internal static void ProcessMouse() { }
	}

	public class GUIText : GUIElement
	{
		Material own;
		public string text = "";
		public int fontSize;
		public Vector2 pixelOffset;

		/// <summary>The text's own material, made on first use.</summary>
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }

		internal override void OnCloned() { own = own == null ? null : new Material(own); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIStyle { }

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public float minEmission = 50, maxEmission = 50, minEnergy = 3, maxEnergy = 3, minSize = 0.1f, maxSize = 0.1f;
		public Vector3 localVelocity, worldVelocity;
		public int particleCount;

		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { particleCount = 0; }

		internal static void Step() { }
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct;
	}
}
