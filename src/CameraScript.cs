/*
 * Ties camera effects and audio to game state. It muffles sound while paused or while the player
 * is in pain, scales vignette blur and chromatic aberration with pain, blurs the screen while the
 * shop is open, and steps shared texture offsets to flip-animate the spider, elite spider, missile
 * and mine. Awake removes blur and vignette below the Beautiful quality level and starts the four
 * repeating animations.
 */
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
		// The two effects are destroyed together, so the later check on blur also skips the
		// vignette work.
		if (QualitySettings.currentLevel < QualityLevel.Beautiful)
		{
			UnityEngine.Object.Destroy(blur);
			UnityEngine.Object.Destroy(vignette);
		}
		// The inspector values become the maxima that pain scales down from.
		maxBlur = vignette.blurVignette;
		maxChromaticAberration = vignette.chromaticAberrationIntensity;
		InvokeRepeating("AnimateSpider", 0.05f, 0.05f);
		InvokeRepeating("AnimateEliteSpider", 0.03f, 0.03f);
		InvokeRepeating("AnimateMissile", 0.02f, 0.02f);
		InvokeRepeating("AnimateMine", 1f, 1f);
	}

	public virtual void Update()
	{
		if (Time.timeScale == 0f)
		{
			// Audio is cut to 700 Hz while time is stopped and opened to 22000 Hz otherwise.
			pauseLowPass.cutoffFrequency = 700f;
		}
		else
		{
			pauseLowPass.cutoffFrequency = 22000f;
		}
		if (blur)
		{
			if (shop.active)
			{
				blur.enabled = true;
			}
			else
			{
				blur.enabled = false;
			}
			// Pain of 100 gives half the maximum effect; 200 or more gives all of it.
			float blurAmount = Mathf.Clamp01(playerScript.painAmount / 200f);
			vignette.blurVignette = maxBlur * blurAmount;
			vignette.chromaticAberrationIntensity = maxChromaticAberration * blurAmount;
		}
		float muffleAmount = Mathf.Clamp01(playerScript.painAmount / 100f);
		if (!(Time.timeScale != 1f))
		{
			// Applied only at normal time scale. Pain 50 gives 11000 Hz, and the cutoff never goes
			// below lowPassFilterLowAmount.
			lowPassFilter.cutoffFrequency = 22000f - 22000f * muffleAmount;
			if (!(lowPassFilter.cutoffFrequency >= lowPassFilterLowAmount))
			{
				lowPassFilter.cutoffFrequency = lowPassFilterLowAmount;
			}
		}
	}

	public virtual void AnimateSpider()
	{
		if (player)
		{
			// The offset steps 0, 0.5, then 1, which wraps to 0, giving a two-frame loop. It runs
			// on sharedMaterial, so every renderer using that material animates together, and only
			// while player is set.
			Vector2 offset = mesh.sharedMaterial.mainTextureOffset;
			offset.x += 0.5f;
			mesh.sharedMaterial.mainTextureOffset = offset;
			if (!(mesh.sharedMaterial.mainTextureOffset.x < 1f))
			{
				offset.x = 0;
				mesh.sharedMaterial.mainTextureOffset = offset;
			}
		}
	}

	public virtual void AnimateEliteSpider()
	{
		if (player)
		{
			Vector2 offset = eliteSpider.sharedMaterial.mainTextureOffset;
			offset.x += 0.5f;
			eliteSpider.sharedMaterial.mainTextureOffset = offset;
			if (!(eliteSpider.sharedMaterial.mainTextureOffset.x < 1f))
			{
				offset.x = 0;
				eliteSpider.sharedMaterial.mainTextureOffset = offset;
			}
		}
	}

	public virtual void AnimateMissile()
	{
		// Missile and mine frames advance whether or not a player is set.
		Vector2 offset = missile.sharedMaterial.mainTextureOffset;
		offset.x += 0.5f;
		missile.sharedMaterial.mainTextureOffset = offset;
		if (!(missile.sharedMaterial.mainTextureOffset.x < 1f))
		{
			offset.x = 0;
			missile.sharedMaterial.mainTextureOffset = offset;
		}
	}

	public virtual void AnimateMine()
	{
		Vector2 offset = mine.sharedMaterial.mainTextureOffset;
		offset.x += 0.5f;
		mine.sharedMaterial.mainTextureOffset = offset;
		if (!(mine.sharedMaterial.mainTextureOffset.x < 1f))
		{
			offset.x = 0;
			mine.sharedMaterial.mainTextureOffset = offset;
		}
	}

	public virtual void BloomUp()
	{
		fadingIn = true;
	}
}
