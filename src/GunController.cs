/*
 * Drives an automatic gun from touch input: holding a touch on the right third of the screen
 * fires, and lifting it stops firing. While firing, the Shooting coroutine spawns a projectile at
 * each interval and spends one round per shot. Alongside it, ShootingSound cycles through a pool
 * of audio sources. An empty clip switches to reloading, which Update advances each frame and
 * reports to GameInterface. When the reload ends, the clip refills and firing resumes if the touch
 * is still held. Delayed animation callbacks check the shooting and reloading flags before
 * changing clips, so a late callback cannot override a newer state.
 */
using System.Collections;
using UnityEngine;

public class GunController : MonoBehaviour
{
	private const string idle = "Idle";

	private const string reload = "Reload";

	private const string shoot = "Shoot";

	private const string start = "Start";

	private const string stop = "Stop";

	/// <summary>
	/// Set in Awake, so the most recently awakened gun is the one other code reaches.
	/// </summary>
	public static GunController instance;

	public GameObject missleObject;

	public GameObject shootEffect;

	public AudioClip shootClip;

	public AudioClip reloadClip;

	public AudioClip reverbClip;

	public float shootForce = 10000f;

	public float noise;

	public int clipSize = 100;

	public float clipTime = 3f;

	public float reloadTime;

	public float damage = 10f;

	public float shootSoundPeriod = 0.1f;

	public int shootSourceCount = 5;

	public bool startAnimation;

	private AudioSource[] shootAudioSources;

	private AudioSource reloadAudioSource;

	private AudioSource reverbAudioSource;

	private int currentAudioSource;

	private bool shooting;

	private float shootingTime;

	private int currentClipSize;

	public ParticleSystem shootParticleSystem;

	private bool reloading;

	private int shootFingerId;

	private float startShootTime;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		currentClipSize = clipSize;
		base.animation.wrapMode = WrapMode.Loop;
		base.animation.Play(idle);
		float soundVolume = PlayerPrefs.GetFloat(Global.PlayerPrefsName.soundVolume, 0.5f);
		// Each shot sound gets its own source in turn, so a new shot does not cut off the one
		// still playing.
		shootAudioSources = new AudioSource[shootSourceCount];
		for (int i = 0; i < shootSourceCount; i++)
		{
			shootAudioSources[i] = base.gameObject.AddComponent<AudioSource>();
			shootAudioSources[i].clip = shootClip;
			shootAudioSources[i].volume = soundVolume;
		}
		reloadAudioSource = base.gameObject.AddComponent<AudioSource>();
		reloadAudioSource.clip = reloadClip;
		reloadAudioSource.volume = soundVolume;
		reverbAudioSource = base.gameObject.AddComponent<AudioSource>();
		reverbAudioSource.clip = reverbClip;
		reverbAudioSource.volume = soundVolume;
		GameInterface.instance.SetGunProgress(1f, clipSize);
	}

	private void Update()
	{
		if (Global.pause || Global.gameOver)
		{
			return;
		}
		bool fireTouch = false;
		for (int i = 0; i < Input.touchCount; i++)
		{
			// The threshold uses integer division, so with a width of 1000 it is 333 * 2 = 666,
			// and touches at x >= 666 fire.
			if (Input.GetTouch(i).position.x >= Screen.width / 3 * 2)
			{
				fireTouch = true;
				break;
			}
		}
		if (fireTouch && !shooting)
		{
			StartShooting();
		}
		else if (!fireTouch && shooting)
		{
			StopShooting();
		}
		if (!reloading)
		{
			return;
		}
		// With a 2 s reload clip and reloadTime at 1 s, progress is 0.5 and the count shown is 50
		// of 100. Time is added after this check, so EndReload runs on the first frame where the
		// total reaches the clip length.
		if (reloadTime < base.animation.GetClip(reload).length)
		{
			float progress = reloadTime / base.animation.GetClip(reload).length;
			int count = (int)(progress * clipSize);
			GameInterface.instance.SetGunProgress(progress, count);
		}
		else
		{
			EndReload();
		}
		reloadTime += Time.deltaTime;
	}

	public void Pause(bool pause)
	{
		foreach (AnimationState item in base.animation)
		{
			// A speed of 0 freezes every animation state in place instead of stopping it, so
			// unpausing resumes each clip where it was.
			item.speed = (pause ? 0 : 1);
		}
		if (pause)
		{
			shootParticleSystem.Pause();
		}
		else
		{
			shootParticleSystem.Play();
		}
	}

	private void StartShooting()
	{
		if (Global.gameOver || GameInterface.instance.tutorial.activeSelf)
		{
			return;
		}
		shooting = true;
		startShootTime = Time.time;
		if (!reloading)
		{
			shootEffect.SetActive(true);
			shootingTime = shootSoundPeriod / shootAudioSources.Length;
			// Coroutines of a touch lifted within one interval would otherwise fire beside the new ones.
			StopAllCoroutines();
			StartCoroutine(Shooting());
			StartCoroutine(ShootingSound());
			if (startAnimation)
			{
				base.animation.Play(start);
				// Waits out the start clip before switching to the looping shoot clip; the
				// callback rechecks the flags because the touch may lift in the meantime.
				Invoke("PlayShootAnimation", base.animation.GetClip(start).length);
			}
			else
			{
				PlayShootAnimation();
			}
		}
	}

	private void PlayShootAnimation()
	{
		if (shooting && !reloading)
		{
			base.animation.Play(shoot);
		}
	}

	private IEnumerator Shooting()
	{
		while (shooting && !reloading)
		{
			Shoot();
			// The interval spreads one full clip over clipTime, e.g. 3 / 100 = 0.03 s between
			// shots, but a wait cannot end before the next frame.
			yield return new WaitForSeconds(clipTime / clipSize);
		}
	}

	public void StopShooting()
	{
		shooting = false;
		// During a reload the effects are left alone, and EndReload returns to idle because
		// shooting is now false.
		if (!reloading)
		{
			shootEffect.SetActive(false);
			reverbAudioSource.Play();
			base.animation.Play(stop);
			Invoke("PlayIdleAnimation", base.animation.GetClip(stop).length);
		}
	}

	private void PlayIdleAnimation()
	{
		if (!shooting && !reloading)
		{
			base.animation.Play(idle);
		}
	}

	private void PlayShootSound()
	{
		StartCoroutine(ShootingSound());
	}

	private IEnumerator ShootingSound()
	{
		while (shooting && !reloading)
		{
			// The modulo wraps the index, so with 5 sources the shots play on sources 0, 1, 2, 3,
			// 4, 0, and so on.
			shootAudioSources[currentAudioSource++ % shootAudioSources.Length].Play();
			yield return new WaitForSeconds(shootSoundPeriod);
		}
	}

	private float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}

	private void Shoot()
	{
		// The coroutine keeps looping while paused, but no rounds are spent or projectiles
		// spawned.
		if (!Global.pause)
		{
			currentClipSize--;
			Vector3 position = shootEffect.transform.position;
			Vector3 spread = default(Vector3);
			spread.x = Random.Range(-noise, noise);
			spread.y = Random.Range(-noise, noise);
			spread.z = Random.Range(-noise, noise);
			// The spread is added in local space before conversion to a world direction, so a
			// noise of 0 fires straight along the gun's forward axis.
			Vector3 direction = base.transform.TransformDirection(Vector3.forward + spread);
			Quaternion rotation = base.transform.rotation;
			if (missleObject)
			{
				GameObject missle = Object.Instantiate(missleObject, position, rotation) as GameObject;
				if (missle.GetComponent<MissleController>())
				{
					missle.GetComponent<MissleController>().damage = damage;
				}
				if (missle.rigidbody)
				{
					missle.rigidbody.AddForce(direction * shootForce);
				}
			}
			if (currentClipSize <= 0)
			{
				// Setting reloading ends both firing coroutines at their next loop check, and the
				// bar below then shows an empty clip.
				Reload();
			}
			GameInterface.instance.SetGunProgress((float)currentClipSize / clipSize, currentClipSize);
		}
	}

	private void Reload()
	{
		reloading = true;
		// Once makes the reload clip play a single time; EndReload restores Loop for the other
		// clips.
		base.animation.wrapMode = WrapMode.Once;
		base.animation.Play(reload);
		reloadAudioSource.Play();
		reverbAudioSource.Play();
		shootEffect.SetActive(false);
		reloadTime = 0f;
	}

	private void EndReload()
	{
		reloading = false;
		currentClipSize = clipSize;
		base.animation.wrapMode = WrapMode.Loop;
		GameInterface.instance.SetGunProgress(1f, clipSize);
		if (shooting)
		{
			// Because shooting stayed true throughout the reload, calling StartShooting here
			// restarts the coroutines, effect and animation without a new touch.
			StartShooting();
		}
		else
		{
			base.animation.Play(idle);
		}
	}

	public int GetClipSize()
	{
		return currentClipSize;
	}

	public bool IsShooting()
	{
		return shooting;
	}

	public float GetStartTimeDelta()
	{
		if (shooting)
		{
			return Time.time - startShootTime;
		}
		return 0f;
	}
}
