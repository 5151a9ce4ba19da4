/*
 * Runs the in-game HUD and the round's flow. Awake registers the static instance, binds Escape to
 * Pause and sets the music volume. Start either spawns a wave manager prefab or shows the
 * tutorial, then fades in and tints the sandbag material by level band. Win and Loose mark the
 * game over, stop shooting, fade out, and after a second try an interstitial on odd game counts
 * before opening their window. Menu loads the menu scene while Loading animates. Update drives the
 * grenade flash fade, which freezes while paused.
 */
using System.Collections;
using UnityEngine;

public class GameInterface : MonoBehaviour
{
	public static GameInterface instance;

	public TextMesh grenadeTimeText;
	public TextMesh gunClipSizeText;
	public TextMesh enemyLeft;
	public TextMesh loadingText;

	public SpriteRenderer grenadeCircle;
	public SpriteRenderer gunCircle;
	public BarController healthBar;
	public BarController armorBar;

	public GameObject winWindow;
	public GameObject looseWindowNormal;
	public GameObject looseWindowSurvival;
	public GameObject pauseWindow;
	public GameObject loadingWindow;
	public GameObject tutorial;
	public BloodController leftBlood;
	public BloodController rightBlood;

	public System.Action BackAction;

	public Renderer flashRenderer;
	public Renderer sandbaxRenderer;
	public float flashTime;

	public GrenadeEffect grenadeEffect;
	public int currLv;

	public FadeController fadeController;

	//grenade
	private float time;
	private float flashAlpha;
	private bool flash;

	private AudioSource audioSource;

	void Awake() 
	{
		instance = this;

		Touchable.globalResize = false;

		BackAction = Pause;

		audioSource = GetComponent<AudioSource>();
		// The stored setting defaults to 0.5 and is scaled by a quarter, so 0.5 gives a volume of
		// 0.125.
		audioSource.volume = PlayerPrefs.GetFloat(Global.PlayerPrefsName.musicVolume, 0.5f) * 0.25f;
	}

	void Start()
	{
		Global.pause = false;

		// A wave manager spawns only once the tutorial flag is 1. For example, level index 4 loads
		// "WaveManager5", and survival always loads "WaveManager31".
		if(PlayerPrefs.GetInt(Global.PlayerPrefsName.tutorial, 0) == 1)
		{
			string name = "Prefabs/WaveManagers/WaveManager";
			if(!Global.survival)
			{
				name += (Global.currentLevelIndex + 1).ToString();
			}
			else
			{
				name += "31";
			}
			
			Instantiate(Resources.Load<GameObject>(name));
		}
		else
		{
			tutorial.SetActive(true);
		}

		// The material's starting alpha is kept here so that the flash can fade from it down to
		// zero.
		flashAlpha = flashRenderer.material.color.a;

		if(Global.survival)
		{
			enemyLeft.gameObject.SetActive(false);
		}
		else
		{
			UpdateEnemyLeft();
		}

		Global.adAvailable = false;
		if(AdManager.instance != null)
		{
			AdManager.instance.showInGame = true;
		}

		fadeController.Fade(true, 2);

		if(Global.currentLevelIndex < 10 || Global.survival)
		{
			sandbaxRenderer.material.color = new Color(255/255f, 212/255f, 158/255f);
		}
		else if(Global.currentLevelIndex < 20)
		{
			sandbaxRenderer.material.color = new Color(101/255f, 96/255f, 89/255f);
		}
		else
		{
			sandbaxRenderer.material.color = new Color(109/255f, 125/255f, 133/255f);
		}
	}

	void Pause()
	{
		// Pause toggles state, so calling it twice restores it. The window, the global flag and
		// the audio are flipped together, and every enemy and the gun then receive the new state.
		pauseWindow.SetActive(!pauseWindow.activeSelf);
		Global.pause = !Global.pause;
		AudioListener.pause = !AudioListener.pause;

		if(WavesController.instance != null)
		{
			for(int i = 0 ; i < WavesController.instance.enemyList.Count ; i++)
			{
				// Each enemyList entry is cast to GameObject and must carry an EnemyController.
				GameObject go = (GameObject)WavesController.instance.enemyList[i];
				go.GetComponent<EnemyController>().Pause(Global.pause);
			}
		}

		GunController.instance.Pause(Global.pause);
	}

	void OnApplicationPause(bool pause)
	{
		// When the app resumes while the game is still paused, the audio listener is paused again.
		if(!pause)
		{
			if(Global.pause)
			{
				AudioListener.pause = true;
			}
		}
	}

	public void MenuWithAd()
	{
		StartCoroutine("adShow");
	}

	IEnumerator adShow() 
	{
		Global.adAvailable = true;
		Debug.Log("AAAAA " + AdManager.instance.IsInterstitialAdReady() + " " + Global.gameCount + MoPubUniversal.IsInterstitialReady(AdManager.inGameAdUnitId));
		AdLoader.Show();

		yield return new WaitForSeconds(0.5f);

		// The ad is tried only on odd game counts, so gameCount 3 qualifies and 4 does not.
		// Otherwise onAdClose is cleared so no earlier callback fires.
		if(Global.gameCount % 2 == 1 && MoPubUniversal.IsInterstitialReady(AdManager.inGameAdUnitId))
		{
			Debug.Log("AAAAA " + AdManager.instance.IsInterstitialAdReady() + " " + Global.gameCount);
			AdManager.instance.ShowInGameInterstitialAfterDelay();
		}
		else
		{
			AdManager.onAdClose = null;
		}

		AdLoader.Hide();
		// Menu runs after the half-second wait whether or not an ad was shown.
		Menu();		

		yield return new WaitForSeconds(0.5f);
	}

	public void Menu()
	{
		Time.timeScale = 1;
		Global.gameOver = true;
		if(Global.survival)
		{
			Global.gameModeFirst = true;
		}
		else
		{
			Global.mapFirst = true;
		}
		// Loads the menu asynchronously while Loading animates until the menu replaces this scene.
		Application.LoadLevelAsync("menu");
		StartCoroutine(Loading());
	}

	public void Win()
	{
		Global.gameOver = true;
		GunController.instance.StopShooting();
		fadeController.Fade(false, 2);
		StartCoroutine("OpenWinWindow");
	}

	IEnumerator OpenWinWindow()
	{
		yield return new WaitForSeconds(1f);

		AdLoader.Show();
		Global.adAvailable = true;
		// The window opens through this callback or after the second wait below; both paths
		// activate it and hide the loader.
		AdManager.onAdClose = delegate
		{
			winWindow.SetActive(true);
			AdLoader.Hide();
		};

		if(AdManager.instance.IsInterstitialAdReady() && Global.gameCount % 2 == 1)
		{
			AdManager.instance.ShowInGameInterstitialAfterDelay();
		}

		yield return new WaitForSeconds(1f);
		
		winWindow.SetActive(true);
		AdLoader.Hide();
	}

	public void UpdateEnemyLeft()
	{
		if(enemyLeft == null || WavesController.instance == null)
		{
			return;
		}
		
		enemyLeft.text = LanguageData.GetText("Enemy left:");
		enemyLeft.text += " ";
		enemyLeft.text += WavesController.instance.GetEnemyLeftCount();
	}

	public void Loose()
	{
		Global.gameOver = true;
		GunController.instance.StopShooting();
		fadeController.Fade(false, 2f);
		StartCoroutine("OpenLooseWindow");
	}

	IEnumerator OpenLooseWindow()
	{
		yield return new WaitForSeconds(1);

		Global.adAvailable = true;
		AdLoader.Show();
		if(AdManager.instance.IsInterstitialAdReady() && Global.gameCount % 2 == 1)
		{
			AdManager.instance.ShowInGameInterstitialAfterDelay();
		}

		yield return new WaitForSeconds(1f);

		if(!Global.survival)
		{
			looseWindowNormal.SetActive(true);
		}
		else
		{
			looseWindowSurvival.SetActive(true);
		}

		// Enemies are destroyed only after the lose window has been shown.
		for(int i = 0 ; i < WavesController.instance.enemyList.Count ; i++)
		{
			Destroy((GameObject)WavesController.instance.enemyList[i], 0);
		}

		AdLoader.Hide();
	}

	public IEnumerator Loading()
	{
		winWindow.SetActive(false);
		looseWindowNormal.SetActive(false);
		looseWindowSurvival.SetActive(false);
		pauseWindow.SetActive(false);
		loadingWindow.SetActive(true);

		int count = 0;
		while(true)
		{
			loadingText.text = LanguageData.GetText("LOADING");
			// The dots cycle through 1, 2, 3: count 0 gives ".", 2 gives "..." and 3 gives "."
			// again.
			for(int i = 0 ; i <= count % 3 ; i++)
			{
				loadingText.text += ".";
			}
			count++;

			yield return new WaitForSeconds(0.35f);
		}
	}

	public void SetGrenadeProgress(float value, int time)
	{
		// Only the x component carries the progress value; the rest are fixed at 1.
		grenadeCircle.material.SetVector("_ColorThresholds", new Vector4(value, 1, 1, 1));
		// For example, time 3 displays as "3 s.".
		grenadeTimeText.text = time.ToString();
		grenadeTimeText.text += " s.";
	}

	public void SetGunProgress(float value, int clipSize)
	{
		gunCircle.material.SetVector("_ColorThresholds", new Vector4(value, 1, 1, 1));
		gunClipSizeText.text = clipSize.ToString();
	}

	void Update()
	{
		// Escape is checked before the pause early-return, which lets it undo Pause.
		if(Input.GetKeyDown(KeyCode.Escape) && BackAction != null)
		{
			BackAction();
		}

		if(Global.pause)
		{
			return;
		}

		if(flash)
		{
			Color color = flashRenderer.material.color;
			// Alpha falls linearly from flashAlpha to 0 over flashTime. With flashTime 1,
			// flashAlpha 0.8 and time 0.25, alpha is 0.2.
			color.a = time / flashTime * flashAlpha;
			flashRenderer.material.color = color;

			time -= Time.deltaTime;

			if(time < 0)
			{
				flashRenderer.gameObject.SetActive(false);
				flash = false;
			}
		}
	}

	public void FlashGrenade()
	{
		flash = true;	
		// A second call mid-flash restarts the timer at full strength.
		time = flashTime;
		flashRenderer.gameObject.SetActive(true);
	}

	public void ShowBlood(bool left)
	{
		if(left)
		{
			leftBlood.Show();
		}
		else
		{
			rightBlood.Show();
		}
	}
}
