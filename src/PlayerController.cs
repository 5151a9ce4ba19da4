using UnityEngine;
using System;

/// <summary>
/// The player in a level. The shop's items set the tier of the gun, health, armor and grenade: an
/// owned item is tier 3, a video reward of the last 60 minutes tier 2, else tier 1. A finger on the
/// left two thirds of the screen turns the view; the right third belongs to the gun.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static PlayerController instance;

	public Camera playerCamera;

	[Header("One per tier: 1, 2, 3")]
	public GameObject[] guns;
	public float[] healthByTier;
	public float[] armorByTier;
	public float[] grenadePeriodByTier;

	public float grenadeDistance = 15f;

	/// <summary>
	/// Degrees the view turns for each pixel dragged at the highest sensitivity.
	/// </summary>
	public float lookSpeed = 0.3f;

	[NonSerialized]
	public int points;

	/// <summary>
	/// As long as the reward popup promises.
	/// </summary>
	private static readonly TimeSpan rewardTime = new TimeSpan(1, 0, 0);

	private float maxHealth;
	private float health;
	private float maxArmor;
	private float armor;
	private float grenadePeriod;
	private float grenadeTime;
	private float lookSensitivity;
	private int lookFingerId = -1;
	private float lookX;

	void Awake()
	{
		instance = this;
		Global.gameOver = false;
		Global.gameCount++;

		guns[GetTier(Global.PlayerPrefsName.gun, Global.PlayerPrefsName.gunTime) - 1].SetActive(true);
		maxHealth = health = healthByTier[GetTier(Global.PlayerPrefsName.health, Global.PlayerPrefsName.healthTime) - 1];
		maxArmor = armor = armorByTier[GetTier(Global.PlayerPrefsName.armor, Global.PlayerPrefsName.armorTime) - 1];
		grenadePeriod = grenadePeriodByTier[GetTier(Global.PlayerPrefsName.grenade, Global.PlayerPrefsName.grenadeTime) - 1];
		lookSensitivity = PlayerPrefs.GetFloat(Global.PlayerPrefsName.lookSensitive, Global.maxLookSensitive * 0.5f) / Global.maxLookSensitive;
	}

	int GetTier(string itemKey, string timeKey)
	{
		if(PlayerPrefs.GetInt(itemKey, 0) == 1)
		{
			return 3;
		}
		string time = PlayerPrefs.GetString(timeKey, string.Empty);
		if(time != string.Empty && ShopManager.instace.GetDeltaTime(time) < rewardTime)
		{
			return 2;
		}
		return 1;
	}

	void Update()
	{
		if(Global.pause || Global.gameOver)
		{
			return;
		}

		grenadeTime -= Time.deltaTime;
		if(grenadeTime < 0)
		{
			grenadeTime = 0;
		}
		GameInterface.instance.SetGrenadeProgress(1 - grenadeTime / grenadePeriod, Mathf.CeilToInt(grenadeTime));

		Look();
	}

	/// <summary>
	/// Follows one finger on the left two thirds of the screen; its sideways moves turn the player.
	/// </summary>
	void Look()
	{
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if(touch.position.x < Screen.width / 3 * 2)
			{
				if(touch.fingerId == lookFingerId)
				{
					transform.Rotate(0, (touch.position.x - lookX) * lookSpeed * lookSensitivity, 0);
				}
				lookFingerId = touch.fingerId;
				lookX = touch.position.x;
				return;
			}
		}
		lookFingerId = -1;
	}

	/// <summary>
	/// The grenade button calls this by name. When the grenade is ready and a wave manager runs, every
	/// living enemy within grenadeDistance explodes, and the cooldown starts.
	/// </summary>
	void ThrowGrenade()
	{
		if(grenadeTime > 0 || Global.pause || Global.gameOver || WavesController.instance == null)
		{
			return;
		}

		GameInterface.instance.grenadeEffect.Show();
		GameInterface.instance.FlashGrenade();

		foreach(GameObject enemy in WavesController.instance.enemyList.ToArray())
		{
			EnemyController controller = enemy.GetComponent<EnemyController>();
			if(controller.hp > 0 && Vector3.Distance(enemy.transform.position, transform.position) <= grenadeDistance)
			{
				controller.Explode();
			}
		}

		grenadeTime = grenadePeriod;
	}

	/// <summary>
	/// The armor takes a blow first and the health the rest. Blood shows on the side the blow came
	/// from, and the game is lost when the health runs out.
	/// </summary>
	public void SetDamage(float damage, Vector3 from)
	{
		if(Global.gameOver)
		{
			return;
		}

		armor -= damage;
		if(armor < 0)
		{
			health += armor;
			armor = 0;
		}

		GameInterface.instance.armorBar.SetValue(armor / maxArmor);
		GameInterface.instance.healthBar.SetValue(health / maxHealth);
		GameInterface.instance.ShowBlood(transform.InverseTransformPoint(from).x < 0);

		if(health <= 0)
		{
			GameInterface.instance.Loose();
		}
	}
}
