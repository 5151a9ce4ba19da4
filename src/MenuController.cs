/*
 * Drives the main menu through a row of panes. By their titles, index 0 is the start pane, 1 is
 * game modes, 2 and 3 are shops and 4 is stages. NextPain and PreviousPane walk the row; there is
 * also a settings pane, popups and scene loading. Escape calls whatever BackAction holds at the
 * time. Each navigation step or popup replaces it, and popups save the old one in previousAction
 * for their close method to put back. Start picks the first pane from one-shot Global flags set
 * before the menu scene loaded.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake. Other scripts reach the menu through it; for example, the loader clears
    /// collider and ResultWindow shows the no-internet popup.
    /// </summary>
    public static MenuController instance;

    public GameObject[] panes;

    public GameObject topBar;

    public GameObject paneSettings;

    public GameObject collider;

    public TextMesh paneName;
    public TextMesh paneDescription;
    public TextMesh loadingText;

    public TwoButtonsPopup twoButtonsPopup;
    public OneButtonPopup oneButtonPopup;
    public PurchaseBar purchaseBar;
    public BoughtPopup boughtPopup;

    public AudioClip menuMusic;

    /// <summary>
    /// previousAction holds a single saved action, and every Show...Popup call overwrites it with
    /// the current BackAction.
    /// </summary>
    Action BackAction;
    Action previousAction;

    AudioSource musicAudioSource;

    /// <summary>
    /// Index into panes of the visible pane. It stays 0 unless Start or navigation changes it.
    /// </summary>
    int currentPainIndex;

    /// <summary>
    /// Set by LoadScene so that a second call cannot start another scene load.
    /// </summary>
    bool loading = false;

    void Awake()
    {
        instance = this;
        Touchable.globalResize = false;
        LanguageData.Initialize();
        Global.adAvailable = true;

        musicAudioSource = gameObject.AddComponent<AudioSource>();
        musicAudioSource.clip = menuMusic;
        musicAudioSource.loop = true;

        // AudioListener.pause is global, so clearing it here lets menu audio play even if a pause
        // was set earlier.
        AudioListener.pause = false;
    }

    void Start()
    {
        if (AdManager.instance != null)
        {
            AdManager.instance.showEntry = false;
        }

        // The loader clears collider itself once Global.loaderDone becomes true. When the menu is
        // entered after that, Start clears it instead.
        if (Global.loaderDone)
        {
            collider.SetActive(false);
        }

        // Each flag is cleared after use, so it only affects the next menu load. With neither flag
        // set, the menu opens on pane 0 and Back asks to quit.
        if (Global.mapFirst)
        {
            currentPainIndex = 4;
            BackAction = PreviousPane; 
            Global.mapFirst = false;
            topBar.SetActive(true);
            panes[currentPainIndex].GetComponent<StagesController>().SetPurchaseButtons();
        }
        else if (Global.gameModeFirst)
        {
            currentPainIndex = 1;
            BackAction = PreviousPane;
            Global.gameModeFirst = false;
            topBar.SetActive(true);
        }
        else
        {
            BackAction = Quit;
        }

        // The stored music volume defaults to 0.5 before SetMusicVolume scales it.
        SetMusicVolume(PlayerPrefs.GetFloat(Global.PlayerPrefsName.musicVolume, 0.5f));
        musicAudioSource.Play();
        panes[currentPainIndex].SetActive(true);
        Shine.instance.StartShining();

        // ResultWindow sets justRated after its own rating attempt. The first menu load after a
        // result therefore skips the prompt and clears the flag.
        if (!Global.justRated)
        {
            RatingManager.TryShowing();
        }
        else
        {
            Global.justRated = false;
        }

        SetNameAndDescription();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }


        // Leaderboards sets openLeaderboards when it starts a login. Polling here opens the
        // leaderboards once, as soon as the login has completed.
        if (openLeaderboards && GPSManager.instance.IsLoggedIn())
        {
            GPSManager.instance.OpenLeaderboards();
            openLeaderboards = false;
        }
    }

    public IEnumerator Loading()
    {
        // index % 3 gives 0, 1, 2, so the label shows one, two, then three dots, changing every
        // 0.35 seconds.
        int index = 0;
        topBar.SetActive(false);
        panes[currentPainIndex].SetActive(false);
        loadingText.gameObject.SetActive(true);
        // The loader is done by now; the dots go on until the next scene replaces this one.
        while (true)
        {
            loadingText.text = LanguageData.GetText("LOADING");
            for (int i = 0; i <= index % 3; i++)
            {
                loadingText.text += ".";
            }
            index++;
            yield return new WaitForSeconds(0.35f);
        }

    }

    void Back()
    {
        if (BackAction != null)
        {
            BackAction();
        }	
    }

    /// <summary>
    /// The texts are LanguageData keys and are translated here. back becomes the Escape action
    /// while the popup is open.
    /// </summary>
    void ShowTwoButtonsPopup(string text, string leftText, string rightText, Action left, Action right, Action back)
    {
        twoButtonsPopup.gameObject.SetActive(true);
        twoButtonsPopup.leftAction = left;
        twoButtonsPopup.rightAction = right;
        twoButtonsPopup.popupText.text = LanguageData.GetText(text);
        twoButtonsPopup.leftButtonText.text = LanguageData.GetText(leftText);
        twoButtonsPopup.rightButtonText.text = LanguageData.GetText(rightText); 
        previousAction = BackAction;
        BackAction = back;
    }

    void ShowOneButtonPopup(string text, string buttonText, Action back)
    {
        oneButtonPopup.gameObject.SetActive(true);
        oneButtonPopup.buttonAction = back;
        oneButtonPopup.popupText.text = LanguageData.GetText(text);
        oneButtonPopup.buttonText.text = LanguageData.GetText(buttonText);
        previousAction = BackAction;
        BackAction = back;
    }

    public void ShowBoughtPopup(ShopManager.PurchaseType type, Action back)
    {
        boughtPopup.gameObject.SetActive(true);
        boughtPopup.buttonAction = back;
        boughtPopup.SetPopupType(type);
        previousAction = BackAction;
        BackAction = back;
    }

    /// <summary>
    /// While the async load runs, collider is switched on and the menu swaps to the loading label.
    /// </summary>
    public void LoadScene(string stageName)
    {
        if (!loading)
        {
            Application.LoadLevelAsync(stageName);
            collider.SetActive(true);
            StartCoroutine(Loading());
            loading = true;
        }
    }

    void NextPain()
    {
        // On the last pane the call does nothing.
        if (currentPainIndex < panes.Length - 1)
        {   
            // In survival mode the stages pane is skipped: leaving pane 3 loads scene sc1 directly
            // instead of opening pane 4.
            if (currentPainIndex == 3 && Global.survival)
            {
                Global.survival = true;
                LoadScene("sc1");
                return;
            }
            panes[currentPainIndex].SetActive(false);
            panes[++currentPainIndex].SetActive(true);
            topBar.SetActive(true);
            BackAction = PreviousPane;

            // Pane 1 shows the purchase bar. Other panes hide it and refresh their shop or stage
            // purchase buttons so they reflect current purchases.
            if (currentPainIndex == 1)
            {
                purchaseBar.Show();
            }
            else
            {
                purchaseBar.Hide();
                if (currentPainIndex == 2 || currentPainIndex == 3)
                {
                    panes[currentPainIndex].GetComponent<ShopController>().UpdateButtons();
                }
                else
                    if (currentPainIndex == 4)
                    {
                        panes[currentPainIndex].GetComponent<StagesController>().SetPurchaseButtons();
                    }
            }

            SetNameAndDescription();

        }
        else
        {
        }
    }

    public void OnPurchaseBarSucceed(ShopManager.PurchaseType type)
    {
        purchaseBar.Hide();
        // The bar stays hidden while the bought popup is up. Closing the popup, by its button or
        // by Back, runs ShowBarAgain.
        ShowBoughtPopup(type, ShowBarAgain); 
    }

    void ShowBarAgain()
    {
        CloseBoughtPopup();
        // The bar returns only if pane 1 is still the one shown.
        if (panes[1].activeSelf)
        {
            purchaseBar.Show();
        }
    }

    /// <summary>
    /// Jumps straight to pane 2 from any pane, whereas NextPain moves one step at a time.
    /// </summary>
    void Armory()
    {
        panes[currentPainIndex].SetActive(false);
        currentPainIndex = 2;
        panes[currentPainIndex].SetActive(true);
        panes[currentPainIndex].GetComponent<ShopController>().UpdateButtons();
        topBar.SetActive(true);
        BackAction = PreviousPane;

        SetNameAndDescription();
    }

    void SetNameAndDescription()
    {
        switch (currentPainIndex)
        {
            case 1:
                paneName.text = LanguageData.GetText("Game Modes");
                paneDescription.text = LanguageData.GetText("Choose you game mode");
                break;
            case 2:
                paneName.text =LanguageData.GetText("Weapons");
                paneDescription.text =LanguageData.GetText("Choose your weapon and grenade");
                break;
            case 3:
                paneName.text = LanguageData.GetText("Genetic");
                paneDescription.text = LanguageData.GetText("Choose your health points and grenade");
                break;
            case 4:
                paneName.text =LanguageData.GetText("Stages");
                paneDescription.text =LanguageData.GetText("Choose mission");
                break;
        }
    }

    void PreviousPane()
    {
        // Pane 0 has nothing before it, so the call does nothing there. On pane 0, Back is
        // normally set to Quit instead.
        if (currentPainIndex > 0)
        {
            panes[currentPainIndex].SetActive(false);
            panes[--currentPainIndex].SetActive(true);

            // Back on the start pane asks to quit, and the top bar is hidden.
            if (currentPainIndex == 0)
            {
                topBar.SetActive(false);
                BackAction = Quit;
            }

            if (currentPainIndex == 1)
            {
                purchaseBar.Show();
            }
            else
            {
                purchaseBar.Hide();
                if (currentPainIndex == 2 || currentPainIndex == 3)
                {
                    panes[currentPainIndex].GetComponent<ShopController>().UpdateButtons();
                }
            }

            SetNameAndDescription();
        }
        else
        {
           
        }
    }

    void Quit()
    {
        // YES exits. NO and Escape both close the popup and restore the previous Back action.
        ShowTwoButtonsPopup("Are you sure you want quit?", "YES", "NO", ExitGame, CloseTwoButtonsPopup, CloseTwoButtonsPopup);
    }

    void ExitGame()
    {
        Application.Quit();
    }

    void CloseTwoButtonsPopup()
    {
        twoButtonsPopup.gameObject.SetActive(false);
        BackAction = previousAction;
    }

    void CloseOneButtonPopup()
    {
        oneButtonPopup.gameObject.SetActive(false);
        BackAction = previousAction;
    }

    public void CloseBoughtPopup()
    {
        boughtPopup.gameObject.SetActive(false);
        BackAction = previousAction;
    }

    public void ShowNoInternetPopup()
    {
        ShowOneButtonPopup("No internet connection", "OK", CloseOneButtonPopup);
    }

    public void ShowNoVideoPopup()
    {
        ShowOneButtonPopup("No video available", "OK", CloseOneButtonPopup);
    }

    /// <summary>
    /// The settings pane is not in panes, so currentPainIndex stays 0 and SettingsBack restores
    /// pane 0 directly.
    /// </summary>
    void Settings()
    {
        panes[0].SetActive(false);
        paneSettings.SetActive(true);
        topBar.SetActive(true);
        paneName.text = LanguageData.GetText("Settings");
        paneDescription.text = LanguageData.GetText("Customize");
        BackAction = SettingsBack;
    }

    void SettingsBack()
    {
        panes[0].SetActive(true);
        paneSettings.SetActive(false);
        topBar.SetActive(false);
        BackAction = Quit;
    }

    bool openLeaderboards = false;

    void Leaderboards()
    {
        // With no network, only the no-internet popup is shown.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MenuController.instance.ShowNoInternetPopup();
        }
        else
        {
            if (GPSManager.instance.IsLoggedIn())
            {
                GPSManager.instance.OpenLeaderboards();
            }
            else
            {
                GPSManager.instance.LogIn();
                openLeaderboards = true;
            }
        }
    }

    void SelectNormal()
    {

        Global.survival = false;

        // Updates the mode markers on pane 1 before moving on to pane 2.
        panes[1].GetComponent<GameModeController>().SelectMode(false);

        NextPain();
    }

    void SelectSurvival()
    {

        Global.survival = true;

        panes[1].GetComponent<GameModeController>().SelectMode(true);

        NextPain();
    }

	public void SetMusicVolume(float value)
	{
		// The slider value is scaled by a quarter; for example, the default 0.5 gives a source
		// volume of 0.125.
		musicAudioSource.volume = value * 0.25f;
	}
}
