// Stand-in for the standard assets' image effects that src/CameraScript.cs holds: fields only, no rendering.
using UnityEngine;

/// <summary>Bloom on the camera; CameraScript only keeps a reference to it.</summary>
public class BloomAndFlares : MonoBehaviour
{
}

/// <summary>Vignette with blur and chromatic aberration, driven by CameraScript from the player's pain.</summary>
public class Vignetting : MonoBehaviour
{
	public float blurVignette;
	public float chromaticAberrationIntensity;
}

/// <summary>Full-screen blur; CameraScript switches it on while the shop is open.</summary>
public class BlurEffect : MonoBehaviour
{
}
