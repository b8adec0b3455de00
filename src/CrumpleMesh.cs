/*
 * Wobbles a mesh each frame by moving every vertex of its original shape with Perlin noise that
 * drifts over time. scale sets how far vertices move and speed sets how fast the pattern changes.
 */
using System;
using UnityEngine;

[Serializable]
public class CrumpleMesh : MonoBehaviour
{
	public float scale = 1f;

	public float speed = 1f;

	public bool recalculateNormals;

	private Vector3[] baseVertices;

	private Perlin noise;

	public virtual void Start()
	{
		noise = new Perlin();
	}

	public virtual void Update()
	{
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		if (baseVertices == null)
		{
			// The first shape is captured once, so offsets never pile up from frame to frame.
			baseVertices = mesh.vertices;
		}
		Vector3[] vertices = new Vector3[baseVertices.Length];
		// Each axis gets its own constant offset so x, y and z move independently.
		float x = Time.time * speed + 0.1365143f;
		float y = Time.time * speed + 1.21688f;
		float z = Time.time * speed + 2.5564f;
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 vector = baseVertices[i];
			vector.x = vector.x + noise.Noise(x + vector.x, x + vector.y, x + vector.z) * scale;
			vector.y = vector.y + noise.Noise(y + vector.x, y + vector.y, y + vector.z) * scale;
			vector.z = vector.z + noise.Noise(z + vector.x, z + vector.y, z + vector.z) * scale;
			vertices[i] = vector;
		}
		mesh.vertices = vertices;
		if (recalculateNormals)
		{
			mesh.RecalculateNormals();
		}
		// Bounds are refreshed so culling matches the moved vertices.
		mesh.RecalculateBounds();
	}
}
