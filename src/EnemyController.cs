/*
 * Drives one enemy from spawn to removal. It fades in through a dissolve shader, walks straight
 * toward where the player stood at Start, and attacks on a fixed period once within
 * attackDistance. It reacts to hits, and on death plays a death clip, dissolves out and destroys
 * itself. Timed steps are chained with Invoke, with delays taken from the current animation clip's
 * length. While Global.pause is set, the damage and hit callbacks only record when they fell due,
 * and Pause(false) reschedules them. The NonSerialized stats must be assigned before Start, which
 * copies hp into startHp.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// move lets Update walk, and attack keeps the Attack coroutine looping. hit and none stop
    /// both: only ResetHit leaves hit, and Dead sets none for good.
    /// </summary>
    private enum EnemyState
    {
        move,
        attack,
        none,
        hit
    }

	private enum DissovleState
	{
		show,
		hide,
		none
	}
	/// <summary>
	/// _DissolvePower runs between these bounds over dissolveTime seconds: show climbs from 0.25 to
	/// 0.65, and hide falls from 0.65 to 0.25. With dissolveTime 2 and 0.5 s left, show gives 0.65
	/// - 0.4 * 0.25 = 0.55.
	/// </summary>
	private const float dissolveMin = 0.25f;
	private const float dissolveMax = 0.65f;

	public string moveAnim;
	public string idleAnim;
	public string hitAnim;
	public string[] deadAnim;
	public string[] attackAnim;

	public GameObject bloodEffect;
	public GameObject hpBarParent;
	public GameObject hpBar;

	public Renderer render;
	public Shader[] shaders;

	public AudioClip[] hitClips;
	public AudioClip[] attackCips;
	public AudioClip[] walksClips;
	public AudioClip[] explodeClips;

	private AudioSource[] audioSources;

	private float xBarMin;
	private float xBarMax;
	private float barStartScale;
    [System.NonSerialized]
    public float hp;
    [System.NonSerialized]
    public float damage;
    [System.NonSerialized]
    public float speed;
    [System.NonSerialized]
    public float attackPeriod;
    [System.NonSerialized]
    public float attackDistance;
    [System.NonSerialized]
    public int points;
	private Animator animator;

    private EnemyState enemyState;
    private Vector3 targetPosition;
    private float startHp;
	public float dissolveTime;

	private DissovleState dissovleState;
	private float time;

	private float animSpeed;
	private float pauseDamageTime;
	private float pauseHitTime;
	private bool pauseDamage;
	private bool pauseHit;
	private RigidbodyConstraints pausedConstraints;
	private GameObject explode;
	private bool justPaused;
	private float pauseTime;
	private float lastAttackTime;
	private bool hitReady = true;

	/// <summary>
	/// Switches to shaders[1] and restarts the timer. Update restores shaders[0] once a show fade
	/// completes, so shaders needs at least two entries.
	/// </summary>
	private void Dissolve(DissovleState state)
	{
		this.dissovleState = state;
		this.time = this.dissolveTime;
		this.render.material.shader = this.shaders[1];
	}

	private void Awake()
	{
		// The bar is anchored at its starting x and slides right by up to 0.53 as it shrinks.
		// UpdateHPBar interpolates between these two values.
		this.xBarMax = this.hpBar.transform.localPosition.x + 0.53f;
		this.xBarMin = this.hpBar.transform.localPosition.x;
		this.barStartScale = this.hpBar.transform.localScale.x;

		// Source 0 plays hit sounds and supplies the volume Explode copies, source 1 plays attack
		// sounds and source 2 plays footsteps.
		audioSources = new AudioSource[3];

		audioSources[0] = gameObject.AddComponent<AudioSource> ();
		audioSources[1] = gameObject.AddComponent<AudioSource> ();
		audioSources[2] = gameObject.AddComponent<AudioSource> ();

		audioSources [0].volume = audioSources [2].volume = audioSources [1].volume = PlayerPrefs.GetFloat (Global.PlayerPrefsName.soundVolume, 0.5f);
	}

	private void Start()
	{
		Dissolve (DissovleState.show);

		this.animator = base.GetComponent<Animator>();
		this.Move();
		// The target is a snapshot of the player's position and is never updated. Its y is set to
		// the enemy's own height, so facing and walking stay horizontal while that height holds.
		this.targetPosition = PlayerController.instance.transform.position;
		this.targetPosition.y = base.transform.position.y;

		GetAnimLengths ();

		startHp = this.hp;
	}

	/// <summary>
	/// Pausing saves and zeroes the animator speed and pauses particles on this enemy and on any
	/// explosion debris. It also sleeps the debris rigidbodies and freezes this rigidbody, and
	/// resuming restores the earlier constraints.
	/// </summary>
	public void Pause(bool pause)
    {
		if (pause) {
			animSpeed = animator.speed;
			animator.speed = 0f;

			this.pauseTime = Time.time;

			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < particles.Length; i++) {
				particles [i].Pause ();
			}

			if (explode != null) {
				particles = explode.GetComponentsInChildren<ParticleSystem> ();
				for (int i = 0; i < particles.Length; i++) {
					particles [i].Pause ();
				}

				Rigidbody[] rigs = explode.GetComponentsInChildren<Rigidbody> ();
				for (int i = 0; i < rigs.Length; i++) {
					rigs [i].Sleep();
				}
			}

			pausedConstraints = rigidbody.constraints;
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		} else {
			animator.speed = animSpeed;

			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < particles.Length; i++) {
				particles [i].Play ();
			}

			// A damage callback that fell due during the pause is replayed after the same offset
			// it had from the pause start. Paused at 10.0 with damage due at 10.3, it lands 0.3 s
			// after resume.
			if (pauseDamage) {
				float time = pauseDamageTime - this.pauseTime;
				Invoke ("DamageToPlayer", time);
				pauseDamage = false;
			}

			if (pauseHit) {
				float time = pauseHitTime - this.pauseTime;
				Invoke ("ResetHit", time);
				pauseHit = false;
			}

			if (explode != null) {
				particles = explode.GetComponentsInChildren<ParticleSystem> ();
				for (int i = 0; i < particles.Length; i++) {
					particles [i].Play ();
				}

				Rigidbody[] rigs = explode.GetComponentsInChildren<Rigidbody> ();
				for (int i = 0; i < rigs.Length; i++) {
					rigs [i].WakeUp();
				}
			}

			rigidbody.constraints = pausedConstraints;

			// Tells the Attack loop to wait out the rest of the interrupted period instead of
			// swinging at once.
			justPaused = true;
		}
    }

	private void GetAnimLengths()
	{
	}

	private void OnDestroy()
    {
        // Reports this object to WavesController on every destruction, including the timed ones
        // from Hide and Explode.
        WavesController.instance.EnemyKilled(base.gameObject);
    }

    private void Update()
    {
        // A global pause halts walking, facing and the dissolve timer alike.
        if (Global.pause)
        {
            return;
        }

		// Dropping below y = -0.25 counts as a death, once.
		if (transform.position.y < -0.25f && hp > 0f) {
			hp = 0f;
			Dead();
			return;
		}


        base.transform.LookAt(this.targetPosition);
		hpBarParent.transform.LookAt (PlayerController.instance.playerCamera.transform);
	    if (enemyState == EnemyState.move)
	    {
	        // dir points from the target to the enemy, so subtracting the scaled step moves the
	        // enemy toward the target at speed units per second, until it is within
	        // attackDistance.
	        Vector3 dir = base.transform.position - this.targetPosition;
	        Vector3 force = dir.normalized*this.speed*Time.deltaTime;
	        float distance = Vector3.Distance(this.targetPosition, base.transform.position);
	        if (distance <= this.attackDistance)
	        {
	            this.StartAttack();
	        }
	        else
	        {
	            base.transform.position -= force;
	        }
	    }

		if (dissovleState == DissovleState.show) {
			float value = dissolveMax - ((dissolveMax - dissolveMin) * (time / dissolveTime));
			if (value < dissolveMax) {
				render.material.SetFloat ("_DissolvePower", value);
			} else {
				render.material.shader = shaders [0];
				dissovleState = DissovleState.none;
			}
			time -= Time.deltaTime;
		} else if (dissovleState == DissovleState.hide) {
			// Mirror of the show fade; once the value reaches dissolveMin the object is destroyed.
			float value = dissolveMin + ((dissolveMax - dissolveMin) * (time / dissolveTime));
            if (value > dissolveMin)
            {
				render.material.SetFloat ("_DissolvePower", value);
            }
            else
            {
                Destroy(base.gameObject);
            }
			time -= Time.deltaTime;
		}
    }

	private void Move()
    {
        animator.speed = 1f;
        this.animator.Play(this.moveAnim);
        this.enemyState = EnemyState.move;
		// Each call starts a new footstep coroutine, and each loop ends once the state is no
		// longer move.
		StartCoroutine (Moving ());
    }

	private IEnumerator Moving()
	{
		// The first footstep comes after 1 to 3 s, then a random walk clip plays every 3 to 5 s
		// while moving.
		yield return new WaitForSeconds (Random.Range (1f, 3f));
		while (enemyState == EnemyState.move) {
			audioSources[2].clip = walksClips[Random.Range(0, walksClips.Length)];
			audioSources[2].Play();
			yield return new WaitForSeconds (Random.Range (3f, 5f));
		}
	}

    private void StartAttack()
    {
		// Clearing the pause markers keeps an earlier pause from delaying the first swing or
		// replaying stale damage.
		justPaused = false;

        pauseDamage = false;

		audioSources [2].Stop ();

		this.enemyState = EnemyState.attack;
		StartCoroutine(Attack());

		// FreezeAll locks the rigidbody's position and rotation for physics during the attack.
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

	private IEnumerator Attack()
	{
		while (enemyState == EnemyState.attack) { 
			if (!Global.pause)
            {
				// After a resume the loop waits out the rest of the period. With attackPeriod 2,
				// the last swing at 9.0 and a pause at 10.0, it waits 1 s.
				if (justPaused)
				{
					justPaused = false;
					yield return new WaitForSeconds(attackPeriod - (pauseTime - lastAttackTime));
				}
				else
				{
					int index = Random.Range (0, attackAnim.Length);
					animator.speed = 1f;
					animator.Play (attackAnim[index]);
					// The 0.1 s delay lets the animator switch to the new attack clip before
					// GetCurrentAnimationClipState reads its length.
					Invoke ("SetDamageInHalfClip", 0.1f);
					
					audioSources [1].clip = attackCips [Random.Range (0, attackCips.Length)];
					audioSources [1].Play ();
					
					lastAttackTime = Time.time;
					yield return new WaitForSeconds (this.attackPeriod);
				}
            }
            else
            {
                yield return null;
            }
		} 
	}

	private void SetDamageInHalfClip()
	{
		AnimationInfo[] info = animator.GetCurrentAnimationClipState(0);
		// The 0.1 s lead is subtracted back out, so damage lands half a clip after Play: a 1.2 s
		// clip hits at 0.6 s.
		Invoke("DamageToPlayer", info[0].clip.length/2f - 0.1f);
	}

    private void DamageToPlayer()
    {
		// During a pause only the time is recorded, and Pause(false) replays the hit.
		if (Global.pause) {
			pauseDamageTime = Time.time;
			pauseDamage = true;
		} else {
			// An enemy that died before its swing landed does no damage.
			if(hp > 0f)
            	PlayerController.instance.SetDamage(this.damage, base.transform.position);
		}
    }

	/// <summary>
	/// A surviving hit spawns a blood effect parented to the enemy, shrinks the bar and triggers
	/// the hit reaction. It also plays a hit clip unless one is still playing. A hit that takes hp
	/// to zero or below goes to Dead instead.
	/// </summary>
	public void SetDamage(float dmg)
    {
		this.hp -= dmg;

		if (hp > 0f) {
			GameObject effect = Instantiate (this.bloodEffect, this.bloodEffect.transform.position, this.bloodEffect.transform.rotation) as GameObject;
			effect.transform.parent = transform;
			effect.AddComponent<DestroyBlood> ();
			effect.SetActive (true);

			UpdateHPBar ();
			PlayHitAnimation ();

			if (!audioSources[0].isPlaying) {
				audioSources [0].clip = hitClips [Random.Range (0, hitClips.Length)];
				audioSources [0].Play ();
			}
		} else {
			Dead();
		}
    }

    /// <summary>
    /// hitReady keeps a hit reaction from restarting until ResetHit re-arms it. The hit state halts
    /// walking and ends the attack loop.
    /// </summary>
    private void PlayHitAnimation()
    {
        if (this.hitReady)
        {
			if (animator != null) {
				animator.speed = 2f;
				animator.Play (this.hitAnim);
			}
            this.hitReady = false;
			this.enemyState = EnemyState.hit;
            // At animator speed 2 a clip of length L plays in L/2 seconds. Adding this 0.1 s delay
            // to the L/2 - 0.1 wait that follows, the reaction ends when the clip does.
            Invoke("ResetHitAfterClip", 0.1f);
        }
    }

    private void ResetHitAfterClip()
    {
        AnimationInfo[] info = animator.GetCurrentAnimationClipState(0);
        Invoke("ResetHit", info[0].clip.length/2f - 0.1f);
    }

    private void ResetHit()
    {

		// Once unpaused and still alive, the enemy resumes attacking if it is within
		// attackDistance, otherwise it walks again. During a pause only the time is recorded for
		// Pause(false).
		if (!Global.pause) {
			this.hitReady = true;
			if (hp > 0) {
				float distance = Vector3.Distance (this.targetPosition, base.transform.position);
				if (distance <= this.attackDistance) {
					this.StartAttack ();
				} else {
					Move ();
				}
			}
		} else {
			pauseHitTime = Time.time;
			pauseHit = true;
		}
    }

	private void UpdateHPBar()
	{
		// Without a bar, or with a zero starting hp that would divide by zero, the bar is left
		// untouched.
		if (!hpBar || startHp == 0) {
			return;
		}
		
		// Any positive fraction shows at least 10 percent. Hp 30 of 100 gives scale 0.3 and x =
		// xBarMin + 0.53 * 0.7 = xBarMin + 0.371.
		float value = hp / startHp;
		if (value < 0f) {
			value = 0f;
		} else if (value < 0.1f) {
			value = 0.1f;
		}
		
		hpBar.transform.localScale = new Vector3 (barStartScale * value, hpBar.transform.localScale.y, hpBar.transform.localScale.z);
		
		float v = xBarMin + (xBarMax - xBarMin) * (1f - value);
		hpBar.transform.localPosition = new Vector3 (v, hpBar.transform.localPosition.y, hpBar.transform.localPosition.z);
	}


	private void Dead()
    {
        // Death plays a random clip, removes the box collider, sets the final none state and
        // reports the kill. It then drops the enemy from Navigator and hides the bar, and
        // DestroyAfterClip starts the dissolve when the clip ends.
        int index = Random.Range(0, this.deadAnim.Length);
		animator.speed = 1f;
        this.animator.Play(this.deadAnim[index]);
        Destroy(base.GetComponent<BoxCollider>());
        Invoke("DestroyAfterClip", 0.1f);
        this.enemyState = EnemyState.none;
        WavesController.instance.EnemyKilled(base.gameObject);
        this.RemoveFromNavi();
		hpBarParent.SetActive (false);
    }

    /// <summary>
    /// Nulls only the first slot holding this object, and the array keeps its length.
    /// </summary>
    private void RemoveFromNavi()
    {
        for (int i = 0; i < Navigator.enemies.Length; i++)
        {
            if (Navigator.enemies[i] == base.gameObject)
            {
                Navigator.enemies[i] = null;
                break;
            }
        }
    }

    private void DestroyAfterClip()
    {
        AnimationInfo[] info = animator.GetCurrentAnimationClipState(0);
        // With the 0.1 s lead from Dead, Hide starts exactly one clip length after the death
        // animation began.
        Invoke("Hide", info[0].clip.length - 0.1f);
    }

	private void Hide()
	{
		Dissolve (DissovleState.hide);
		// Update destroys the object when the fade reaches dissolveMin, and this timed Destroy
		// also fires after dissolveTime.
		Destroy (base.gameObject, this.dissolveTime);
	}   

    /// <summary>
    /// Replaces the enemy with a debris prefab placed at height 0.618, with the enemy's rotation
    /// and texture. Deactivating the enemy halts its Update and coroutines, and both objects are
    /// destroyed after 3 s.
    /// </summary>
    public void Explode()
    {
		string path = "Prefabs/Enemies/ZombieExplo";
		Vector3 pos = transform.position;
		pos.y = 0.618f;
        explode = Instantiate(Resources.Load<GameObject>(path), pos, transform.rotation) as GameObject;
		Renderer[] renders = explode.GetComponent<ZombieExplodeController> ().body.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].material.mainTexture = this.render.material.mainTexture;
        }
        base.gameObject.SetActive(false);
        Destroy(explode, 3f);
        Destroy(base.gameObject, 3f);

		// The enemy is inactive now and its sources are silent, so the debris plays the sound.
		AudioSource explodeSource = explode.AddComponent<AudioSource>();
		explodeSource.volume = audioSources[0].volume;
		explodeSource.clip = explodeClips[Random.Range(0, explodeClips.Length)];
		explodeSource.Play();

		RemoveFromNavi();
    }

    private void OnCollisionEnter(Collision collision)
    {
    }
}
