/*
 * Runs the end-of-level result screen. Start shows the survival score, sets the Back key and picks
 * one item to offer; the buttons buy, reload the level, return to the map or open leaderboards. On
 * the fourth and tenth game (Global.gameCount 4 or 10), the first of OpenMap, Restart or
 * Leaderboards pressed is held back. It is stored in actionAfterOneTimeOffer and a one-time bundle
 * offer is shown instead; closing or buying the offer runs the stored action.
 */
using UnityEngine;
using System;

public class ResultWindow : MonoBehaviour
{

    public ResultType type;
    public enum ResultType
    {
        win,
        loose
    }

    public PurchaseButton purchaseButton;

    public GameObject purchaseText;

    public TextMesh score;

    public TextMesh oneTimeOfferText;

    public OneTimeOfferController oneTimeOfferWindow;

    void Start()
    {
        // OpenMap, Restart and Leaderboards read showOneTime, and showing the offer clears it, so
        // the offer appears at most once per result screen.
        if (Global.gameCount == 4 || Global.gameCount == 10)
        {
            showOneTime = true;
        }

        RatingManager.TryShowing();
        // Tells the menu to skip its own rating attempt on the next load, since one was just made
        // here.
        Global.justRated = true;

        SetPurchaseButtons();

        if (Global.survival)
        {
            score.text = LanguageData.GetText("Your Score");
            score.text += ": ";
            score.text += PlayerController.instance.points;
            // When logged in, the score goes to GPSManager. Otherwise it is kept in PlayerPrefs,
            // overwriting any stored score.
            if (GPSManager.instance.IsLoggedIn())
            {
                GPSManager.instance.SetScore(PlayerController.instance.points);
            }
            else
            {
                PlayerPrefs.SetInt(Global.PlayerPrefsName.score, PlayerController.instance.points);
            }
        }


        oneTimeOfferText.text = ShopManager.instace.GetPrice(ShopManager.PurchaseType.all);

        // A win sends Back to OpenMap; a loss sends it to the game interface's Menu action.
        if (type == ResultType.win)
        {
            GameInterface.instance.BackAction = OpenMap;
        }
        else
        {
            GameInterface.instance.BackAction = GameInterface.instance.Menu;
        }
    }

    void Update()
    {
        if (openLeaderboards && GPSManager.instance.IsLoggedIn())
        {
            GPSManager.instance.OpenLeaderboards();
            openLeaderboards = false;
        }
    }

    void BuyOneTimeOffer()
    {
        // No purchase starts once a scene load is underway.
        if (loading)
        {
            return;
        }
        // Both buy methods install PurchasePrize as ShopManager's purchaseAction before calling
        // Buy.
        ShopManager.instace.purchaseAction = PurchasePrize;
        ShopManager.instace.Buy(ShopManager.PurchaseType.all);
    }

    void Buy()
    {
        if (loading)
        {
            return;
        }
        ShopManager.instace.purchaseAction = PurchasePrize;
        ShopManager.instace.Buy(purchaseButton.GetPurchaseType());
    }

    /// <summary>
    /// This hides the offer, restores the result window and its Back key, and resumes the navigation
    /// that the offer interrupted.
    /// </summary>
    public void CloseOneTimeOffer()
    {
        gameObject.SetActive(true);
        oneTimeOfferWindow.gameObject.SetActive(false);
        // Back returns to the same choice Start made for a win or a loss, replacing
        // CloseOneTimeOffer.
        GameInterface.instance.BackAction = type == ResultType.win ? (Action)OpenMap : GameInterface.instance.Menu;
        if (actionAfterOneTimeOffer != null)
        {
            // showOneTime is already false by now, so the stored action runs to completion instead
            // of showing the offer again.
            actionAfterOneTimeOffer();
        }
    }

    void ShowOneTimeOffer()
    {
        gameObject.SetActive(false);
        oneTimeOfferWindow.gameObject.SetActive(true);
        oneTimeOfferWindow.resultWindow = this;
        oneTimeOfferWindow.buyButton.control = this;
        // Escape on the offer closes it, and so also resumes the stored action.
        GameInterface.instance.BackAction = CloseOneTimeOffer;
        showOneTime = false;
    }

    System.Action actionAfterOneTimeOffer;

    /// <summary>
    /// Set when Leaderboards starts a login. Update opens the leaderboards once logged in and
    /// clears it.
    /// </summary>
    bool openLeaderboards = false;

    /// <summary>
    /// Set once a scene load starts. Buy, BuyOneTimeOffer, OpenMap and Restart return early while
    /// it is true.
    /// </summary>
    bool loading = false;

    bool showOneTime = false;

    void OpenMap()
    {
        if (showOneTime)
        {
            actionAfterOneTimeOffer = OpenMap;
            ShowOneTimeOffer();
            return;
        }

        if (loading)
        {
            return;
        }
        // Makes the menu scene open straight on the stages pane, using the game interface's
        // loading animation meanwhile.
        Global.mapFirst = true;
        Application.LoadLevelAsync("menu");
        StartCoroutine(GameInterface.instance.Loading());
        AdManager.instance.showInGame = false;
        loading = true;
    }

    void Restart()
    {
        if (showOneTime)
        {
            actionAfterOneTimeOffer = Restart;
            ShowOneTimeOffer();
            return;
        }

        if (loading)
        {
            return;
        }



        ContinueAfterAd();

        AdManager.instance.showInGame = false;
    }

    /// <summary>
    /// In normal mode the scene name is built from Global.currentLevelIndex. Indices 21, 22, 25 and
    /// 26 map to sc2, sc1, sc6 and sc5. Any other index uses its last digit plus one; for example,
    /// index 13 gives sc4 and index 0 gives sc1. Survival always loads sc1.
    /// </summary>
    void ContinueAfterAd()
    {
        if (!Global.survival)
        {
            string level = "sc";
            switch (Global.currentLevelIndex)
            {
                case 21:
                    level += "2";
                    break;
                case 22:
                    level += "1";
                    break;
                case 25:
                    level += "6";
                    break;
                case 26:
                    level += "5";
                    break;
                default:
                    level += (Global.currentLevelIndex % 10 + 1).ToString();
                    break;
            }
            Application.LoadLevelAsync(level);
        }
        else
        {
            Application.LoadLevelAsync("sc1");
        }
        StartCoroutine(GameInterface.instance.Loading());
        loading = true;
    }

    void Leaderboards()
    {
        if (showOneTime)
        {
            actionAfterOneTimeOffer = Leaderboards;
            ShowOneTimeOffer();
            return;
        }

        // Uses the menu's no-internet popup through MenuController.instance. The login-then-open
        // path finishes in Update.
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

    /// <summary>
    /// A bundle purchase hides the item offer, closes the offer and continues the deferred action. A
    /// single-item purchase picks the next item to offer.
    /// </summary>
    void PurchasePrize(ShopManager.PurchaseType type)
    {
        if (type == ShopManager.PurchaseType.all)
        {
            SetPurchaseButtons();
            CloseOneTimeOffer();
        }
        else
        {
            SetPurchaseButtons();
        }
    }

    public void SetPurchaseButtons()
    {
        // Bundle owners get no offer: the button and its label are hidden.
        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.buyAll, 0) == 1)
        {
            purchaseButton.gameObject.SetActive(false);
            // purchaseText is optional; a null one is skipped.
            if (purchaseText != null)
            {
                purchaseText.SetActive(false);
            }
        }
        else
        {
            // First pass: take the first of gun, grenade, armor and health that is not owned and
            // whose video unlock time is empty or older than Global.lockTime. That item gets a
            // video offer, but only while a video is ready. Example: gun owned, grenade video
            // watched three minutes ago, armor never watched and a video ready; the button offers
            // armorVideo.
            if (PlayerPrefs.GetInt(Global.PlayerPrefsName.gun, 0) == 0)
            {
                string strGunTime = PlayerPrefs.GetString(Global.PlayerPrefsName.gunTime, string.Empty);
                if (strGunTime == string.Empty || ShopManager.instace.GetDeltaTime(strGunTime) > Global.lockTime)
                {
                    if (AdManager.instance.IsVideoReady())
                    {
                        purchaseButton.SetPurchaseType(ShopManager.PurchaseType.gunVideo);
                        return;
                    }
                }
            }

            if (PlayerPrefs.GetInt(Global.PlayerPrefsName.grenade, 0) == 0)
            {
                string strGrenadeTime = PlayerPrefs.GetString(Global.PlayerPrefsName.grenadeTime, string.Empty);
                if (strGrenadeTime == string.Empty || ShopManager.instace.GetDeltaTime(strGrenadeTime) > Global.lockTime)
                {
                    if (AdManager.instance.IsVideoReady())
                    {
                        purchaseButton.SetPurchaseType(ShopManager.PurchaseType.grenadeVideo);
                        return;
                    }
                }
            }

            if (PlayerPrefs.GetInt(Global.PlayerPrefsName.armor, 0) == 0)
            {
                string strArmorTime = PlayerPrefs.GetString(Global.PlayerPrefsName.armorTime, string.Empty);
                if (strArmorTime == string.Empty || ShopManager.instace.GetDeltaTime(strArmorTime) > Global.lockTime)
                {
                    if (AdManager.instance.IsVideoReady())
                    {
                        purchaseButton.SetPurchaseType(ShopManager.PurchaseType.armorVideo);
                        return;
                    }
                }
            }

            if (PlayerPrefs.GetInt(Global.PlayerPrefsName.health, 0) == 0)
            {
                string strHealthTime = PlayerPrefs.GetString(Global.PlayerPrefsName.healthTime, string.Empty);
                if (strHealthTime == string.Empty || ShopManager.instace.GetDeltaTime(strHealthTime) > Global.lockTime)
                {
                    if (AdManager.instance.IsVideoReady())
                    {
                        purchaseButton.SetPurchaseType(ShopManager.PurchaseType.hpVideo);
                        return;
                    }
                }
            }


            // Second pass, reached when no video offer applied: the first unowned item in the same
            // order gets a paid offer. With everything owned, the button is hidden.
            if (PlayerPrefs.GetInt(Global.PlayerPrefsName.gun, 0) == 0)
            {
                purchaseButton.SetPurchaseType(ShopManager.PurchaseType.gun);
            }
            else
            if (PlayerPrefs.GetInt(Global.PlayerPrefsName.grenade, 0) == 0)
            {
                purchaseButton.SetPurchaseType(ShopManager.PurchaseType.grenade);
            }
            else
            if (PlayerPrefs.GetInt(Global.PlayerPrefsName.armor, 0) == 0)
            {
                purchaseButton.SetPurchaseType(ShopManager.PurchaseType.armor);
            }
            else
            if (PlayerPrefs.GetInt(Global.PlayerPrefsName.health, 0) == 0)
            {
                purchaseButton.SetPurchaseType(ShopManager.PurchaseType.hp);
            }
            else
            {
                purchaseButton.gameObject.SetActive(false);
                if (purchaseText != null)
                {
                    purchaseText.SetActive(false);
                }
            }
        }
    }
}
