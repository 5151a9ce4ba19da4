using System.Collections;
using UnityEngine;

public class GunController : MonoBehaviour
{
	private const string idle = "Idle";

	private const string reload = "Reload";

	private const string shoot = "Shoot";

	private const string start = "Start";

	private const string stop = "Stop";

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
		base.animation.Play("Idle");
		float @float = UnityEngine.PlayerPrefs.GetFloat(Global.PlayerPrefsName.soundVolume, 0.5f);
		shootAudioSources = new AudioSource[shootSourceCount];
		for (int i = 0; i < shootSourceCount; i++)
		{
			shootAudioSources[i] = base.gameObject.AddComponent<AudioSource>();
			shootAudioSources[i].clip = shootClip;
			shootAudioSources[i].volume = @float;
		}
		reloadAudioSource = base.gameObject.AddComponent<AudioSource>();
		reloadAudioSource.clip = reloadClip;
		reloadAudioSource.volume = @float;
		reverbAudioSource = base.gameObject.AddComponent<AudioSource>();
		reverbAudioSource.clip = reverbClip;
		reverbAudioSource.volume = @float;
		GameInterface.instance.SetGunProgress(1f, clipSize);
	}

	private void Update()
	{
		if (Global.pause || Global.gameOver)
		{
			return;
		}
		bool flag = false;
		for (int i = 0; i < Input.touchCount; i++)
		{
			// Only touches in the rightmost third of the screen fire; with integer division a
			// width of 1000 gives a threshold of 666.
			if (Input.GetTouch(i).position.x >= (float)(Screen.width / 3 * 2))
			{
				flag = true;
				break;
			}
		}
		if (flag && !shooting)
		{
			StartShooting();
		}
		else if (!flag && shooting)
		{
			StopShooting();
		}
		if (!reloading)
		{
			return;
		}
		// Reload progress follows the Reload clip length, not the reloadTime field's inspector
		// value, which is reset to zero on each reload.
		if (reloadTime < base.animation.GetClip("Reload").length)
		{
			float num = reloadTime / base.animation.GetClip("Reload").length;
			// Example: halfway through the clip with clipSize 100 shows 50 rounds refilled.
			int count = (int)(num * (float)clipSize);
			GameInterface.instance.SetGunProgress(num, count);
		}
		else
		{
			EndReload();
		}
		// The increment comes after the check, so EndReload runs on the first frame after the clip
		// length is reached.
		reloadTime += Time.deltaTime;
	}

	public void Pause(bool pause)
	{
		foreach (AnimationState item in base.animation)
		{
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
			shootEffect.SetActive(value: true);
			// This value is computed here but only read in this line.
			shootingTime = shootSoundPeriod / (float)shootAudioSources.Length;
			// Coroutines of a touch lifted within one interval would otherwise fire beside the new ones.
			StopAllCoroutines();
			StartCoroutine(Shooting());
			StartCoroutine(ShootingSound());
			if (startAnimation)
			{
				base.animation.Play("Start");
				// PlayShootAnimation checks the state again because shooting may stop or reload
				// may begin during the Start clip.
				Invoke("PlayShootAnimation", base.animation.GetClip("Start").length);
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
			base.animation.Play("Shoot");
		}
	}

	private IEnumerator Shooting()
	{
		while (shooting && !reloading)
		{
			Shoot();
			// Fire interval spreads one clip across clipTime, for example 3 s / 100 gives one shot
			// every 0.03 s.
			yield return new WaitForSeconds(clipTime / (float)clipSize);
		}
	}

	public void StopShooting()
	{
		shooting = false;
		if (!reloading)
		{
			shootEffect.SetActive(value: false);
			reverbAudioSource.Play();
			base.animation.Play("Stop");
			Invoke("PlayIdleAnimation", base.animation.GetClip("Stop").length);
		}
	}

	private void PlayIdleAnimation()
	{
		if (!shooting && !reloading)
		{
			base.animation.Play("Idle");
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
			// Rotating through several sources lets each shot sound overlap the previous ones
			// instead of cutting them off.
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
		if (!Global.pause)
		{
			// Shots are skipped while paused, but the coroutine keeps looping, so no rounds are
			// used during a pause.
			currentClipSize--;
			Vector3 position = shootEffect.transform.position;
			Vector3 vector = default(Vector3);
			vector.x = Random.Range(0f - noise, noise);
			vector.y = Random.Range(0f - noise, noise);
			vector.z = Random.Range(0f - noise, noise);
			// Noise is added in local space before transforming, so the spread stays relative to
			// the gun's facing.
			Vector3 vector2 = base.transform.TransformDirection(Vector3.forward + vector);
			Quaternion rotation = base.transform.rotation;
			if ((bool)missleObject)
			{
				GameObject gameObject = Object.Instantiate(missleObject, position, rotation) as GameObject;
				if ((bool)gameObject.GetComponent<MissleController>())
				{
					gameObject.GetComponent<MissleController>().damage = damage;
				}
				if ((bool)gameObject.rigidbody)
				{
					gameObject.rigidbody.AddForce(vector2 * shootForce);
				}
			}
			// Reload sets reloading, which ends both coroutines at their next loop check.
			if (currentClipSize <= 0)
			{
				Reload();
			}
			GameInterface.instance.SetGunProgress((float)currentClipSize / (float)clipSize, currentClipSize);
		}
	}

	private void Reload()
	{
		reloading = true;
		// Reload plays once so the clip ends; EndReload restores Loop for Idle and Shoot.
		base.animation.wrapMode = WrapMode.Once;
		base.animation.Play("Reload");
		reloadAudioSource.Play();
		reverbAudioSource.Play();
		shootEffect.SetActive(value: false);
		reloadTime = 0f;
	}

	private void EndReload()
	{
		reloading = false;
		currentClipSize = clipSize;
		base.animation.wrapMode = WrapMode.Loop;
		GameInterface.instance.SetGunProgress(1f, clipSize);
		// If the touch is still held after a reload, firing resumes without the player lifting
		// their finger.
		if (shooting)
		{
			StartShooting();
		}
		else
		{
			base.animation.Play("Idle");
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
