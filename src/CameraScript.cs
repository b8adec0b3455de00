using System;
using UnityEngine;

[Serializable]
public class CameraScript : MonoBehaviour
{
	public Renderer mesh;

	public Renderer eliteSpider;

	public Renderer mine;

	public Renderer missile;

	public Transform player;

	public BloomAndFlares bloom;

	private bool fadingIn;

	public Player playerScript;

	public Vignetting vignette;

	public AudioLowPassFilter lowPassFilter;

	private float maxChromaticAberration;

	private float maxBlur;

	public float lowPassFilterLowAmount;

	public BlurEffect blur;

	public GameObject shop;

	public AudioLowPassFilter pauseLowPass;

	public virtual void Awake()
	{
		// Destroy is deferred to the end of the frame, so the vignette values just below can still
		// be read.
		if (QualitySettings.currentLevel < QualityLevel.Beautiful)
		{
			UnityEngine.Object.Destroy(blur);
			UnityEngine.Object.Destroy(vignette);
		}
		maxBlur = vignette.blurVignette;
		maxChromaticAberration = vignette.chromaticAberrationIntensity;
		// Each sprite sheet steps at its own rate: every 0.05, 0.03, 0.02 and 1 second.
		InvokeRepeating("AnimateSpider", 0.05f, 0.05f);
		InvokeRepeating("AnimateEliteSpider", 0.03f, 0.03f);
		InvokeRepeating("AnimateMissile", 0.02f, 0.02f);
		InvokeRepeating("AnimateMine", 1f, 1f);
	}

	public virtual void Update()
	{
		// Pause muffles audio: a 700 Hz cutoff while time scale is 0, and 22000 Hz otherwise.
		if (Time.timeScale == 0f)
		{
			pauseLowPass.cutoffFrequency = 700f;
		}
		else
		{
			pauseLowPass.cutoffFrequency = 22000f;
		}
		// blur is gone on low quality, so the vignette is only driven when the effects exist.
		if ((bool)blur)
		{
			if (shop.active)
			{
				blur.enabled = true;
			}
			else
			{
				blur.enabled = false;
			}
			// Blur and aberration reach full strength at pain 200. For example, pain 50 gives a
			// quarter.
			float num = Mathf.Clamp01(playerScript.painAmount / 200f);
			vignette.blurVignette = 0f + maxBlur * num;
			vignette.chromaticAberrationIntensity = 0f + maxChromaticAberration * num;
		}
		// The audio muffling reaches full at pain 100. Pain 25 gives 16500 Hz, never below
		// lowPassFilterLowAmount, and it only updates at time scale 1.
		float num2 = Mathf.Clamp01(playerScript.painAmount / 100f);
		if (!(Time.timeScale != 1f))
		{
			lowPassFilter.cutoffFrequency = 22000f - 22000f * num2;
			if (!(lowPassFilter.cutoffFrequency >= lowPassFilterLowAmount))
			{
				lowPassFilter.cutoffFrequency = lowPassFilterLowAmount;
			}
		}
	}

	/// <summary>
	/// Two-frame sheet: the offset goes 0, 0.5, then wraps to 0. Changing sharedMaterial affects
	/// every renderer that uses it.
	/// </summary>
	public virtual void AnimateSpider()
	{
		if ((bool)player)
		{
			float num = mesh.sharedMaterial.mainTextureOffset.x + 0.5f;
			Vector2 vector = mesh.sharedMaterial.mainTextureOffset;
			float num2 = num;
			vector.x = num2;
			mesh.sharedMaterial.mainTextureOffset = vector;
			if (!(mesh.sharedMaterial.mainTextureOffset.x < 1f))
			{
				int num3 = 0;
				Vector2 vector2 = mesh.sharedMaterial.mainTextureOffset;
				float num4 = num3;
				vector2.x = num4;
				mesh.sharedMaterial.mainTextureOffset = vector2;
			}
		}
	}

	public virtual void AnimateEliteSpider()
	{
		if ((bool)player)
		{
			float num = eliteSpider.sharedMaterial.mainTextureOffset.x + 0.5f;
			Vector2 vector = eliteSpider.sharedMaterial.mainTextureOffset;
			float num2 = num;
			vector.x = num2;
			eliteSpider.sharedMaterial.mainTextureOffset = vector;
			if (!(eliteSpider.sharedMaterial.mainTextureOffset.x < 1f))
			{
				int num3 = 0;
				Vector2 vector2 = eliteSpider.sharedMaterial.mainTextureOffset;
				float num4 = num3;
				vector2.x = num4;
				eliteSpider.sharedMaterial.mainTextureOffset = vector2;
			}
		}
	}

	public virtual void AnimateMissile()
	{
		float num = missile.sharedMaterial.mainTextureOffset.x + 0.5f;
		Vector2 vector = missile.sharedMaterial.mainTextureOffset;
		float num2 = num;
		vector.x = num2;
		missile.sharedMaterial.mainTextureOffset = vector;
		if (!(missile.sharedMaterial.mainTextureOffset.x < 1f))
		{
			int num3 = 0;
			Vector2 vector2 = missile.sharedMaterial.mainTextureOffset;
			float num4 = num3;
			vector2.x = num4;
			missile.sharedMaterial.mainTextureOffset = vector2;
		}
	}

	public virtual void AnimateMine()
	{
		float num = mine.sharedMaterial.mainTextureOffset.x + 0.5f;
		Vector2 vector = mine.sharedMaterial.mainTextureOffset;
		float num2 = num;
		vector.x = num2;
		mine.sharedMaterial.mainTextureOffset = vector;
		if (!(mine.sharedMaterial.mainTextureOffset.x < 1f))
		{
			int num3 = 0;
			Vector2 vector2 = mine.sharedMaterial.mainTextureOffset;
			float num4 = num3;
			vector2.x = num4;
			mine.sharedMaterial.mainTextureOffset = vector2;
		}
	}

	public virtual void BloomUp()
	{
		fadingIn = true;
	}

	public virtual void Main()
	{
	}
}
