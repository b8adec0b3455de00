// Stand-in for Unity's assets and plain components (renderers, materials, meshes, textures, audio,
// animation, lines): they keep their values only, nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// An x or y outside the texture throws here, or reads a pixel in another row, whereas
		/// Unity clamps or repeats the coordinates by the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }

		/// <summary>Writes a block; the colours must number blockWidth x blockHeight, as Unity checks.</summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length != blockWidth * blockHeight)
				throw new System.ArgumentException("Texture2D.SetPixels: array size must be " + blockWidth * blockHeight);
			if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
				throw new System.ArgumentException("Texture2D.SetPixels: block out of the texture");
			for (int row = 0; row < blockHeight; row++)
				System.Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
		}

		/// <summary>
		/// Does nothing here; Unity uploads the changed pixels to the graphics card.
		/// </summary>
		public void Apply() { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];

		/// <summary>
		/// The normals come out as zero vectors here, while Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		Mesh own;
		public Mesh sharedMesh;

		/// <summary>The first read makes this filter's own copy of the shared mesh.</summary>
		public Mesh mesh
		{
			get
			{
				if (own == null && sharedMesh != null)
					own = new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone(), triangles = sharedMesh.triangles };
				return own;
			}
			set { own = value; sharedMesh = value; }
		}

		internal override void OnCloned() { own = null; }
	}

	public class Renderer : Component
	{
		Material own;
		public bool enabled = true;
		public Material sharedMaterial;

		/// <summary>The first read makes this renderer's own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (own == null && sharedMaterial != null) own = sharedMaterial = new Material(sharedMaterial);
				return own;
			}
			set { own = value; sharedMaterial = value; }
		}

		internal override void OnCloned() { own = null; }

		/// <summary>True when the renderer's position lies inside the main camera's view.</summary>
		public bool isVisible { get { return Camera.InView(transform.position); } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		internal override void OnCloned() { base.OnCloned(); positions = (Vector3[])positions.Clone(); }
	}

	public static class StaticBatchingUtility
	{
		/// <summary>A renderer optimisation: it changes nothing here.</summary>
		public static void Combine(GameObject root) { }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Only records the clip; no sound plays, unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }

		/// <summary>A clip's state, made on first use.</summary>
		public AnimationState this[string clipName]
		{
			get
			{
				if (!states.TryGetValue(clipName, out AnimationState state))
					states[clipName] = state = new AnimationState { name = clipName };
				return state;
			}
		}

		/// <summary>
		/// Returns true whether or not any clip exists, while Unity returns false when there is no
		/// default clip to play.
		/// </summary>
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
		internal override void OnCloned() { states = new Dictionary<string, AnimationState>(); }
	}
}
