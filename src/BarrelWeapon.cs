/*
 * While Shoot is held, LateUpdate calls Fire, which spawns a copy of the oil prefab at the weapon
 * with a random yaw, at most once per fireRate seconds and only at a time scale of exactly 1.
 * After each shot the oil particle emitter stays on for a few frames. Upgrade only raises
 * currentLevel, and any level above zero moves the object onto layer 21.
 */
using UnityEngine;

public class BarrelWeapon : MonoBehaviour {
	
	public Transform weapon;
	public Transform oil;
	public float fireRate;
	private float lastShot;
	public ParticleEmitter oilParticle;
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	int m_LastFrameShot = -1;

	public int currentLevel = 0;
	
	void LateUpdate () {
		
		if (currentLevel > 0)
			gameObject.layer = 21;
				
		if(m_LastFrameShot >= Time.frameCount)
			oilParticle.emit = true;
		else
			oilParticle.emit = false;
		
		if (Input.GetButton("Shoot"))
		{
			Fire();
		}
	}
	
	void Fire ()
	{
		if (Time.time > fireRate + lastShot && Time.timeScale == 1.0f)
		{
		Transform fireOil = Instantiate(oil, weapon.position, oil.rotation) as Transform;
		
		var tempEulerAngles = fireOil.eulerAngles;
		tempEulerAngles.y = Random.Range(0, 360);
		fireOil.eulerAngles = tempEulerAngles;
		
		lastShot = Time.time;

		// Frame through which emission stays on: a shot on frame 100 stores 105, and since this
		// frame's check already ran, frames 101 to 105 emit.
		m_LastFrameShot = Time.frameCount+5;
		}
	}
	
	void Upgrade()
	{
		currentLevel += 1;
	}
}
