using System;
using UnityEngine;

[Serializable]
public class BakeSplat : MonoBehaviour
{
	private Texture2D texture2D;

	public virtual void Batch(Color[] colors, Vector2 position)
	{
		// The first call allocates the 4096x4096 texture and each call writes one 256x256 block
		// into it, so earlier blocks stay; colors needs 65536 entries.
		if (texture2D == null) texture2D = new Texture2D(4096, 4096, TextureFormat.ARGB32, false);
		texture2D.SetPixels((int)position.x, (int)position.y, 256, 256, colors);
		texture2D.Apply();
		renderer.material.mainTexture = texture2D;
		Debug.Log("Baked" + position);
	}
}
