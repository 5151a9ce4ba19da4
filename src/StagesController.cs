/*
 * Stage-select menu for 30 stages in three tiers of ten. Progress is the PlayerPrefs level value,
 * the highest reachable stage as a 0-based index. Start derives the tier from that level; SetTier
 * rebuilds the tier tabs, the lock overlay and the stage buttons, SetStage highlights one button
 * and fills the mission texts, and Play turns the selection into a scene name. SetPurchaseButtons
 * fills two promo slots, video offers before paid ones. BuyTop and BuyBottom buy the slot's stored
 * type with PurchasePrize as callback, which refreshes the slots and shows the bought popup.
 * currentStage is an absolute index, and SetStage reads it modulo 10 as a button index.
 */
using UnityEngine;

public class StagesController : MonoBehaviour {
    public TextMesh missionText;
    public TextMesh tierText;
    public TextMesh descriptionText;
    public TextMesh tierLockedText;

    /// <summary>
    /// Indexed by position within a tier, 0 to 9, since SetStage uses currentStage % 10; the array
    /// therefore needs ten entries.
    /// </summary>
    public StageButton[] stageButtons;
    public GameObject stages;
    public GameObject lockTier;

    /// <summary>
    /// Element 0 is the top promo slot and element 1 the bottom one.
    /// </summary>
    public PurchaseButton[] purchaseButton;

    /// <summary>
    /// Every background is active except the one at the current tier's index.
    /// </summary>
    public GameObject[] tierBackground;

    /// <summary>
    /// Lower limit for the stages container's local x, applied once in Start.
    /// </summary>
    public float minX;

    /// <summary>
    /// currentTier runs 0 to 2; currentStage is absolute, 0 to 29 for the stages that have texts.
    /// </summary>
    int currentTier;
    int currentStage;

    void Start()
    {
        currentStage = PlayerPrefs.GetInt(Global.PlayerPrefsName.level, 0);

        // Example: a saved level of 14 gives tier 1, and 25 gives tier 2.
        if (currentStage < 10) currentTier = 0;
        else if (currentStage < 20) currentTier = 1;
        else currentTier = 2;

        // SetTier already selects min(9 + tier * 10, level), which for the saved level's tier
        // equals the level unless it exceeds 29. The later SetStage restores the active highlight
        // that SetTier's button loop overwrites.
        SetTier(currentTier);
        SetStage(currentStage);

        if (stages.transform.localPosition.x < minX)
        {
            Vector3 pos = stages.transform.localPosition;
            pos.x = minX;
            stages.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Walks the offers in a fixed order: videos for gun, grenade, armor and health, then paid gun,
    /// grenade, armor and health. The first match fills the top slot, and the second fills the
    /// bottom slot and returns. Example: gun not owned with a video ready, and the other three
    /// owned, gives gunVideo on top and paid gun at the bottom. Slots left unfilled are hidden at
    /// the end.
    /// </summary>
    public void SetPurchaseButtons()
    {
        ShopManager.PurchaseType topButton = ShopManager.PurchaseType.none;
        ShopManager.PurchaseType bottomButton = ShopManager.PurchaseType.none;

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.buyAll, 0) == 1)
        {
            // With buyAll set, both slots are hidden and no offer is assigned.
            purchaseButton[0].gameObject.SetActive(false);
                purchaseButton[1].gameObject.SetActive(false);
            return;
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.gun, 0) == 0)
        {
            string time = PlayerPrefs.GetString(Global.PlayerPrefsName.gunTime, string.Empty);
            // Video offers need the item unowned, no timestamp or more than lockTime since it, and
            // a ready video. The gun check comes first, so it can only fill the top slot.
            if ((time == string.Empty) || (ShopManager.instace.GetDeltaTime(time) > Global.lockTime))
                if (AdManager.instance.IsVideoReady())
                {
                    topButton = ShopManager.PurchaseType.gunVideo;
                    purchaseButton[0].SetPurchaseType(topButton);
                    purchaseButton[0].gameObject.SetActive(true);
                }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.grenade, 0) == 0)
        {
            string time = PlayerPrefs.GetString(Global.PlayerPrefsName.grenadeTime, string.Empty);
            if ((time == string.Empty) || (ShopManager.instace.GetDeltaTime(time) > Global.lockTime))
                if (AdManager.instance.IsVideoReady())
                {
                    if (topButton == ShopManager.PurchaseType.none)
                    {
                        topButton = ShopManager.PurchaseType.grenadeVideo;
                        purchaseButton[0].SetPurchaseType(topButton);
                        purchaseButton[0].gameObject.SetActive(true);
                    }
                    else
                    {
                        bottomButton = ShopManager.PurchaseType.grenadeVideo;
                        purchaseButton[1].SetPurchaseType(bottomButton);
                        purchaseButton[1].gameObject.SetActive(true);
                        return;
                    }
                }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.armor, 0) == 0)
        {
            string time = PlayerPrefs.GetString(Global.PlayerPrefsName.armorTime, string.Empty);
            if ((time == string.Empty) || (ShopManager.instace.GetDeltaTime(time) > Global.lockTime))
                if (AdManager.instance.IsVideoReady())
                {
                    if (topButton == ShopManager.PurchaseType.none)
                    {
                        topButton = ShopManager.PurchaseType.armorVideo;
                        purchaseButton[0].SetPurchaseType(topButton);
                        purchaseButton[0].gameObject.SetActive(true);
                    }
                    else
                    {
                        bottomButton = ShopManager.PurchaseType.armorVideo;
                        purchaseButton[1].SetPurchaseType(bottomButton);
                        purchaseButton[1].gameObject.SetActive(true);
                        return;
                    }
                }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.health, 0) == 0)
        {
            string time = PlayerPrefs.GetString(Global.PlayerPrefsName.healthTime, string.Empty);
            if ((time == string.Empty) || (ShopManager.instace.GetDeltaTime(time) > Global.lockTime))
                if (AdManager.instance.IsVideoReady())
                {
                    if (topButton == ShopManager.PurchaseType.none)
                    {
                        topButton = ShopManager.PurchaseType.hpVideo;
                        purchaseButton[0].SetPurchaseType(topButton);
                        purchaseButton[0].gameObject.SetActive(true);
                    }
                    else
                    {
                        bottomButton = ShopManager.PurchaseType.hpVideo;
                        purchaseButton[1].SetPurchaseType(bottomButton);
                        purchaseButton[1].gameObject.SetActive(true);
                        return;
                    }
                }
        }

        // Paid offers depend only on the owned flag, so they fill whatever the video offers left
        // free.
        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.gun, 0) == 0)
        {
            if (topButton == ShopManager.PurchaseType.none)
            {
                topButton = ShopManager.PurchaseType.gun;
                purchaseButton[0].SetPurchaseType(topButton);
                purchaseButton[0].gameObject.SetActive(true);
            }
            else
            {
                bottomButton = ShopManager.PurchaseType.gun;
                purchaseButton[1].SetPurchaseType(bottomButton);
                purchaseButton[1].gameObject.SetActive(true);
                return;
            }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.grenade, 0) == 0)
        {
            if (topButton == ShopManager.PurchaseType.none)
            {
                topButton = ShopManager.PurchaseType.grenade;
                purchaseButton[0].SetPurchaseType(topButton);
                purchaseButton[0].gameObject.SetActive(true);
            }
            else
            {
                bottomButton = ShopManager.PurchaseType.grenade;
                purchaseButton[1].SetPurchaseType(bottomButton);
                purchaseButton[1].gameObject.SetActive(true);
                return;
            }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.armor, 0) == 0)
        {
            if (topButton == ShopManager.PurchaseType.none)
            {
                topButton = ShopManager.PurchaseType.armor;
                purchaseButton[0].SetPurchaseType(topButton);
                purchaseButton[0].gameObject.SetActive(true);
            }
            else
            {
                bottomButton = ShopManager.PurchaseType.armor;
                purchaseButton[1].SetPurchaseType(bottomButton);
                purchaseButton[1].gameObject.SetActive(true);
                return;
            }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.health, 0) == 0)
        {
            if (topButton == ShopManager.PurchaseType.none)
            {
                topButton = ShopManager.PurchaseType.hp;
                purchaseButton[0].SetPurchaseType(topButton);
                purchaseButton[0].gameObject.SetActive(true);
            }
            else
            {
                bottomButton = ShopManager.PurchaseType.hp;
                purchaseButton[1].SetPurchaseType(bottomButton);
                purchaseButton[1].gameObject.SetActive(true);
                return;
            }
        }

        // Hides any slot no branch filled, including one that was active from an earlier call.
        if (topButton == ShopManager.PurchaseType.none)
            purchaseButton[0].gameObject.SetActive(false);
        if (bottomButton == ShopManager.PurchaseType.none)
            purchaseButton[1].gameObject.SetActive(false);
    }

    void PurchasePrize(ShopManager.PurchaseType type)
    {
        // Refreshing first removes the item just bought from the slots before the popup shows.
        SetPurchaseButtons();
        MenuController.instance.ShowBoughtPopup(type, MenuController.instance.CloseBoughtPopup);
    }

    void BuyTop()
    {
        ShopManager.instace.purchaseAction = new ShopManager.PurchaseAction(PurchasePrize);
        // Buys the type stored in slot 0 by the last SetPurchaseButtons call.
        ShopManager.instace.Buy(purchaseButton[0].GetPurchaseType());
    }

    void BuyBottom()
    {
        ShopManager.instace.purchaseAction = new ShopManager.PurchaseAction(PurchasePrize);
        ShopManager.instace.Buy(purchaseButton[1].GetPurchaseType());
    }

    public void Play()
    {
        Global.survival = false;
        // Stores the absolute stage index for the loaded scene to read.
        Global.currentLevelIndex = currentStage;
        string sceneName = "sc";
        // The scene suffix defaults to (stage % 10) + 1, so stage 13 loads "sc4" and stage 9 loads
        // "sc10". The listed cases give fixed suffixes: 21 → sc2, 22 → sc1, 25 → sc6, 26 → sc5.
        switch (currentStage)
        {
            case 21:
                sceneName += "2";
                break;
            case 22:
                sceneName += "1";
                break;
            case 25:
                sceneName += "6";
                break;
            case 26:
                sceneName += "5";
                break;
            default:
                sceneName += ((currentStage % 10) + 1).ToString();
                break;
        }
        MenuController.instance.LoadScene(sceneName);
    }
    
    void Tier1()
    {
        SetTier(0);
        // The test reads currentStage after SetTier has run. For an unlocked tier, SetTier has
        // already moved the selection into this tier, so the call reselects it and restores the
        // highlight that the button loop reset.
        if (currentStage < 10) SetStage(currentStage);
    }

    void Tier2()
    {
        SetTier(1);
        if (currentStage >= 10 && currentStage <20) SetStage(currentStage);
    }

    void Tier3()
    {
        SetTier(2);
        if (currentStage >= 20) SetStage(currentStage);
    }

    void SetTier(int tierIndex)
    {
        currentTier = tierIndex;

        int lastLevel = PlayerPrefs.GetInt(Global.PlayerPrefsName.level, 0);

        // A tier is locked while its first stage index is above the saved level. Example: a level
        // of 9 locks tier index 1 (10 > 9); a level of 10 unlocks it.
        bool locked = currentTier * 10 > lastLevel;
        
        for (int i = 0; i < tierBackground.Length; i++)
            tierBackground[i].SetActive(i != currentTier);

        lockTier.SetActive(locked);
        if (locked)
        {
            // The message uses the 0-based currentTier, so for tier index 1 it names tier 1, the
            // tier before it in the 1-based tab labels.
            string str = LanguageData.GetText("Complete TIER");
            str += " ";
            str += currentTier;
            str += "\n";
            str += LanguageData.GetText("to unlock this stages");
            tierLockedText.text = str;      
        }

        switch (currentTier)
        {
            case 0:
                tierText.text = LanguageData.GetText("[tier 1]");
                break;
            case 1:
                tierText.text = LanguageData.GetText("[tier 2]");
                break;
            case 2:
                tierText.text = LanguageData.GetText("[tier 3]");
                break;
        }

        if (locked)
        {
            // A locked tier shows no mission text, and the selection is left as it was.
            missionText.text = string.Empty;
            descriptionText.text = string.Empty;
        }
        else
        {
            // minStage is the tier's last stage, so the selection is that stage or the saved
            // level, whichever is lower. Example: with a level of 14, tier 0 selects 9 and tier 1
            // selects 14.
            int minStage = 9 + currentTier * 10;
            SetStage(minStage < lastLevel ? minStage : lastLevel);
        }

        // This loop resets every button's type, including the one SetStage just made active; Start
        // and the Tier methods call SetStage again afterwards.
        for (int i = 0; i < stageButtons.Length; i++)
        {
            // The button's per-tier offset plus the tier base gives the absolute stage, and its
            // label is that number plus one. Stages up to the saved level are available and the
            // rest are locked.
            int stageNumber = stageButtons[i].stage + currentTier * 10;
            if (stageNumber <= lastLevel)
            {
                stageButtons[i].SetType(StageButton.StageButtonType.available);
            }
            else if (stageNumber > lastLevel)
            {
                stageButtons[i].SetType(StageButton.StageButtonType.locked);
            }

            stageButtons[i].SetNumber(stageNumber + 1);
        }
    }

    public void SetStageButton(int buttonIndex)
    {
        // Turns a button index into an absolute stage. Example: tier 1, button 3 → stage 13.
        SetStage(buttonIndex + currentTier * 10);
    }

    void SetStage(int stage)
    {
        // Returns the previously selected position to available before marking the new one active.
        // Both use % 10, so the old stage may belong to another tier and still resets the button
        // at the same position.
        stageButtons[currentStage % 10].SetType(StageButton.StageButtonType.available);
        currentStage = stage;
        stageButtons[currentStage % 10].SetType(StageButton.StageButtonType.active);

        switch (currentStage)
        {
            case 0:
                missionText.text = LanguageData.GetText("Mission I");
                descriptionText.text = LanguageData.GetText("Description 1");
                break;
            case 1:
                missionText.text = LanguageData.GetText("Mission II");
                descriptionText.text = LanguageData.GetText("Description 2");
                break;
            case 2:
                missionText.text = LanguageData.GetText("Mission III");
                descriptionText.text = LanguageData.GetText("Description 3");
                break;
            case 3:
                missionText.text = LanguageData.GetText("Mission IV");
                descriptionText.text = LanguageData.GetText("Description 4");
                break;
            case 4:
                missionText.text = LanguageData.GetText("Mission V");
                descriptionText.text = LanguageData.GetText("Description 5");
                break;
            case 5:
                missionText.text = LanguageData.GetText("Mission VI");
                descriptionText.text = LanguageData.GetText("Description 6");
                break;
            case 6:
                missionText.text = LanguageData.GetText("Mission VII");
                descriptionText.text = LanguageData.GetText("Description 7");
                break;
            case 7:
                missionText.text = LanguageData.GetText("Mission VIII");
                descriptionText.text = LanguageData.GetText("Description 8");
                break;
            case 8:
                missionText.text = LanguageData.GetText("Mission IX");
                descriptionText.text = LanguageData.GetText("Description 9");
                break;
            case 9:
                missionText.text = LanguageData.GetText("Mission X");
                descriptionText.text = LanguageData.GetText("Description 10");
                break;
            case 10:
                missionText.text = LanguageData.GetText("Mission XI");
                descriptionText.text = LanguageData.GetText("Description 11");
                break;
            case 11:
                missionText.text = LanguageData.GetText("Mission XII");
                descriptionText.text = LanguageData.GetText("Description 12");
                break;
            case 12:
                missionText.text = LanguageData.GetText("Mission XIII");
                descriptionText.text = LanguageData.GetText("Description 13");
                break;
            case 13:
                missionText.text = LanguageData.GetText("Mission XIV");
                descriptionText.text = LanguageData.GetText("Description 14");
                break;
            case 14:
                missionText.text = LanguageData.GetText("Mission XV");
                descriptionText.text = LanguageData.GetText("Description 15");
                break;
            case 15:
                missionText.text = LanguageData.GetText("Mission XVI");
                descriptionText.text = LanguageData.GetText("Description 16");
                break;
            case 16:
                missionText.text = LanguageData.GetText("Mission XVII");
                descriptionText.text = LanguageData.GetText("Description 17");
                break;
            case 17:
                missionText.text = LanguageData.GetText("Mission XVIII");
                descriptionText.text = LanguageData.GetText("Description 18");
                break;
            case 18:
                missionText.text = LanguageData.GetText("Mission XIX");
                descriptionText.text = LanguageData.GetText("Description 19");
                break;
            case 19:
                missionText.text = LanguageData.GetText("Mission XX");
                descriptionText.text = LanguageData.GetText("Description 20");
                break;
            case 20:
                missionText.text = LanguageData.GetText("Mission XXI");
                descriptionText.text = LanguageData.GetText("Description 21");
                break;
            case 21:
                missionText.text = LanguageData.GetText("Mission XXII");
                descriptionText.text = LanguageData.GetText("Description 22");
                break;
            case 22:
                missionText.text = LanguageData.GetText("Mission XXIII");
                descriptionText.text = LanguageData.GetText("Description 23");
                break;
            case 23:
                missionText.text = LanguageData.GetText("Mission XXIV");
                descriptionText.text = LanguageData.GetText("Description 24");
                break;
            case 24:
                missionText.text = LanguageData.GetText("Mission XXV");
                descriptionText.text = LanguageData.GetText("Description 25");
                break;
            case 25:
                missionText.text = LanguageData.GetText("Mission XXVI");
                descriptionText.text = LanguageData.GetText("Description 26");
                break;
            case 26:
                missionText.text = LanguageData.GetText("Mission XXVII");
                descriptionText.text = LanguageData.GetText("Description 27");
                break;
            case 27:
                missionText.text = LanguageData.GetText("Mission XXVIII");
                descriptionText.text = LanguageData.GetText("Description 28");
                break;
            case 28:
                missionText.text = LanguageData.GetText("Mission XXIX");
                descriptionText.text = LanguageData.GetText("Description 29");
                break;
            case 29:
                missionText.text = LanguageData.GetText("Mission XXX");
                descriptionText.text = LanguageData.GetText("Description 30");
                break;
        }
    }
}
