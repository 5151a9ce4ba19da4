/*
 * Controls a shop panel with two columns: gun and grenade for weapons, health and armor for
 * genetic. Each column has three ActiveButtons: index 1 is the rewarded video, index 2 the paid
 * purchase, and index 0 is switched off. Start clamps the button positions, then UpdateButtons
 * sets every button from the PlayerPrefs ownership flags and video timestamps. While a column's
 * video button is off but its buy button is on, Update shows the cooldown countdown and turns the
 * video button back on once Global.lockTime has passed. The Watch and Buy handlers register
 * SetPrize with ShopManager before buying, and Restore refreshes the panel after a successful
 * restore.
 */
using UnityEngine;
using System;

public class ShopController : MonoBehaviour {

    public enum ShopType
    {
        weapons,
        genetic
    }

    /// <summary>
    /// Chooses which PlayerPrefs keys and purchase types each column uses: the left column is gun
    /// or health, the right is grenade or armor.
    /// </summary>
    public ShopType shopType;

    [Header("Left - first button weapon/hp, second reward, thrid buy")]
    public ActiveButton[] leftButtons;

    [Header("Right - first button grenade/armor, second reward, thrid buy")]
    public ActiveButton[] rightButtons;

    /// <summary>
    /// Limits on local x: left buttons are pushed right to at least minX, right buttons pushed left
    /// to at most maxX.
    /// </summary>
    public float minX;
    public float maxX;
    
    void Start()
    {
        for (int i = 0; i < leftButtons.Length; i++)
        {
            if (leftButtons[i].transform.localPosition.x < minX)
            {
                Vector3 pos = leftButtons[i].transform.localPosition;
                pos.x = minX;
                leftButtons[i].transform.localPosition = pos;
            }
        }

        for (int i = 0; i < rightButtons.Length; i++)
        {
            if (rightButtons[i].transform.localPosition.x > maxX)
            {
                Vector3 pos = rightButtons[i].transform.localPosition;
                pos.x = maxX;
                rightButtons[i].transform.localPosition = pos;
            }
        }

        UpdateButtons();
    }

    public void UpdateButtons()
    {
        // With buyAll set, both columns hide their video and buy buttons, and the index 0 buttons
        // are left untouched.
        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.buyAll, 0) == 1)
        {
            leftButtons[1].SetActive(false);
            // Owned items hide element 0 of the video button's noActiveObjects; a running cooldown
            // hides element 1 instead. SetPrize follows the same split.
            leftButtons[1].noActiveObjects[0].SetActive(false);
            leftButtons[2].SetActive(false);
                
            rightButtons[1].SetActive(false);
            rightButtons[1].noActiveObjects[0].SetActive(false);
            rightButtons[2].SetActive(false);
            return;
        }

        leftButtons[0].SetActive(false);

        if (PlayerPrefs.GetInt(shopType == ShopType.weapons ? Global.PlayerPrefsName.gun : Global.PlayerPrefsName.health, 0) == 1)
        {
            leftButtons[1].SetActive(false);
            leftButtons[1].noActiveObjects[0].SetActive(false);
            leftButtons[2].SetActive(false);
        }
        else
        {
          leftButtons[2].SetActive(true);
          leftButtons[2].SetText(ShopManager.instace.GetPrice(shopType == ShopType.weapons ? ShopManager.PurchaseType.gun : ShopManager.PurchaseType.hp));
          string time = PlayerPrefs.GetString(shopType == ShopType.weapons ? Global.PlayerPrefsName.gunTime : Global.PlayerPrefsName.healthTime, string.Empty);
            // A cooldown counts only when a timestamp exists and less than lockTime has passed;
            // exactly lockTime counts as finished and turns the video button back on.
            if ((time != string.Empty) && (ShopManager.instace.GetDeltaTime(time) < Global.lockTime))
            {
                //show time left
                leftButtons[1].SetActive(false);
                leftButtons[1].noActiveObjects[1].SetActive(false);
            }
            else leftButtons[1].SetActive(true);
        }

        rightButtons[0].SetActive(false);

        if (PlayerPrefs.GetInt(shopType == ShopType.weapons ? Global.PlayerPrefsName.grenade : Global.PlayerPrefsName.armor, 0) == 1)
        {
            rightButtons[1].SetActive(false);
            rightButtons[1].noActiveObjects[0].SetActive(false);
            rightButtons[2].SetActive(false);
        }
        else
        {
            rightButtons[2].SetActive(true);
            rightButtons[2].SetText(ShopManager.instace.GetPrice(shopType == ShopType.weapons ? ShopManager.PurchaseType.grenade : ShopManager.PurchaseType.armor));
            string time = PlayerPrefs.GetString(shopType == ShopType.weapons ? Global.PlayerPrefsName.grenadeTime : Global.PlayerPrefsName.armorTime, string.Empty);
            if ((time != string.Empty) && (ShopManager.instace.GetDeltaTime(time) < Global.lockTime))
            {
                //show time left
                rightButtons[1].SetActive(false);
                rightButtons[1].noActiveObjects[1].SetActive(false);
            }
            else rightButtons[1].SetActive(true);  
        }
    }

    void Update()
    {
        // This combination is the cooldown state. When the item is owned both buttons are off, so
        // the countdown is skipped.
        if (!leftButtons[1].IsActive() && leftButtons[2].IsActive())
        {
            string time = PlayerPrefs.GetString(shopType == ShopType.weapons ? Global.PlayerPrefsName.gunTime : Global.PlayerPrefsName.healthTime, string.Empty);
            if ((time != string.Empty) && (ShopManager.instace.GetDeltaTime(time) < Global.lockTime))
            {
                TimeSpan deltaTime = ShopManager.instace.GetDeltaTime(time);
                deltaTime = Global.lockTime - deltaTime;
                // Only the Minutes and Seconds parts of the remaining time are shown. Example: if
                // lockTime is 10 minutes and 3 min 20 s have passed, the label reads "06:40".
                leftButtons[1].SetText(string.Format("{0:D2}:{1:D2}", deltaTime.Minutes, deltaTime.Seconds));
            }
            else
            {
                leftButtons[1].SetActive(true);
            }
        }

        if (!rightButtons[1].IsActive() && rightButtons[2].IsActive())
        {
            string time = PlayerPrefs.GetString(shopType == ShopType.weapons ? Global.PlayerPrefsName.grenadeTime : Global.PlayerPrefsName.armorTime, string.Empty);
            if ((time != string.Empty) && (ShopManager.instace.GetDeltaTime(time) < Global.lockTime))
            {
                TimeSpan deltaTime = ShopManager.instace.GetDeltaTime(time);
                deltaTime = Global.lockTime - deltaTime;
                rightButtons[1].SetText(string.Format("{0:D2}:{1:D2}", deltaTime.Minutes, deltaTime.Seconds));
            }
            else
            {
                rightButtons[1].SetActive(true);
            }
        }
    }

    void WatchLeft()
    {
        // The video path checks connectivity first, then whether a video is ready, and shows a
        // different popup for each failure.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MenuController.instance.ShowNoInternetPopup();
            return;
        }
        if (!AdManager.instance.IsVideoReady())
        {
            MenuController.instance.ShowNoVideoPopup();
            return;
        }
        // SetPrize must be registered before Buy so that the purchase result updates this panel.
        ShopManager.instace.purchaseAction = new ShopManager.PurchaseAction(SetPrize);
        ShopManager.instace.Buy(shopType == ShopType.weapons ? ShopManager.PurchaseType.gunVideo : ShopManager.PurchaseType.hpVideo);
    }

    void WatchRight()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MenuController.instance.ShowNoInternetPopup();
            return;
        }
        if (!AdManager.instance.IsVideoReady())
        {
            MenuController.instance.ShowNoVideoPopup();
            return;
        }
        ShopManager.instace.purchaseAction = new ShopManager.PurchaseAction(SetPrize);
        ShopManager.instace.Buy(shopType == ShopType.weapons ? ShopManager.PurchaseType.grenadeVideo : ShopManager.PurchaseType.armorVideo);
    }

    void BuyLeft()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MenuController.instance.ShowNoInternetPopup();
            return;
        }
        ShopManager.instace.purchaseAction = new ShopManager.PurchaseAction(SetPrize);
        ShopManager.instace.Buy(shopType == ShopType.weapons ? ShopManager.PurchaseType.gun : ShopManager.PurchaseType.hp);
    }

    void Restore()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MenuController.instance.ShowNoInternetPopup();
            return;
        }

        // A set ShopManager.buyLock makes the call return at once; otherwise it is taken here
        // before the restore starts.
        if (ShopManager.buyLock)
            return;
        else ShopManager.buyLock = true;
        Unibiller.restoreTransactions();
        // Removing the handler before adding it keeps at most one subscription, however often
        // Restore runs.
        Unibiller.onTransactionsRestored -= OnTransactionsRestored;
        Unibiller.onTransactionsRestored += OnTransactionsRestored;
    }

    void OnTransactionsRestored(bool success)
    {
        // A failed restore leaves the buttons as they were.
        if (success) UpdateButtons();
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event does not call back into a destroyed controller.
        Unibiller.onTransactionsRestored -= OnTransactionsRestored;
    }

    void BuyRight()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MenuController.instance.ShowNoInternetPopup();
            return;
        }
        ShopManager.instace.purchaseAction = new ShopManager.PurchaseAction(SetPrize);
        ShopManager.instace.Buy(shopType == ShopType.weapons ? ShopManager.PurchaseType.grenade : ShopManager.PurchaseType.armor);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // On resume, refreshes the buttons because cooldowns can end and purchases can change
        // while the app is paused.
        if (!pauseStatus)
        {
            UpdateButtons();
        }
    }

    /// <summary>
    /// Video rewards turn off only the video button and keep the buy button on, so Update then
    /// shows a countdown from the stored time, or turns the button back on if no recent time is
    /// stored. Paid purchases turn off both buttons of the column. Every type then shows the bought
    /// popup.
    /// </summary>
    void SetPrize(ShopManager.PurchaseType type)
    {
        switch (type)
        {
            case ShopManager.PurchaseType.gunVideo:
                leftButtons[1].SetActive(false);
                leftButtons[1].noActiveObjects[1].SetActive(false);
                break;
            case ShopManager.PurchaseType.hpVideo:
                leftButtons[1].SetActive(false);
                leftButtons[1].noActiveObjects[1].SetActive(false);
                break;
            case ShopManager.PurchaseType.grenadeVideo:
                rightButtons[1].SetActive(false);
                rightButtons[1].noActiveObjects[1].SetActive(false);
                break;
            case ShopManager.PurchaseType.armorVideo:
                rightButtons[1].SetActive(false);
                rightButtons[1].noActiveObjects[1].SetActive(false);
                break;
            case ShopManager.PurchaseType.gun:
                leftButtons[1].SetActive(false);
                leftButtons[1].noActiveObjects[0].SetActive(false);
                leftButtons[2].SetActive(false);
                break;
            case ShopManager.PurchaseType.hp:
                leftButtons[1].SetActive(false);
                leftButtons[1].noActiveObjects[0].SetActive(false);
                leftButtons[2].SetActive(false);
                break;
            case ShopManager.PurchaseType.grenade:
                rightButtons[1].SetActive(false);
                rightButtons[1].noActiveObjects[0].SetActive(false);
                rightButtons[2].SetActive(false);
                break;
            case ShopManager.PurchaseType.armor:
                rightButtons[1].SetActive(false);
                rightButtons[1].noActiveObjects[0].SetActive(false);
                rightButtons[2].SetActive(false);
                break;
        }
        MenuController.instance.ShowBoughtPopup(type, MenuController.instance.CloseBoughtPopup);
    }
}
