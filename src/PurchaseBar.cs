/*
 * Slides a promo bar into view that offers one rewarded-video unlock, and sends a tap on it to
 * ShopManager.Buy. Show checks connectivity, then UpdatePurchase picks the first item in the order
 * gun, grenade, armor, health that is not owned, is off cooldown and has a video ready.
 * SetPurchase fills the sprite and texts and stores the type, and only then does the bar move
 * xDelta to the right. Hide moves it back only while showed is set. A tap waits for the resize
 * animation, then registers MenuController's callback and buys the stored type.
 */
using UnityEngine;

public class PurchaseBar : Touchable
{
    public SpriteRenderer spriteRenderer;
    public TextMesh topText;
    public TextMesh bottomText;
    /// <summary>
    /// Set by Show and cleared by Hide, so the bar is only moved back after it has been moved out.
    /// </summary>
    private bool showed;
    /// <summary>
    /// Horizontal offset that Show adds to the position and Hide subtracts, tweened over 0.5 s.
    /// </summary>
    public float xDelta = 640;
    /// <summary>
    /// Stays none until SetPurchase runs; BuyAction passes this value to ShopManager.Buy.
    /// </summary>
    ShopManager.PurchaseType type = ShopManager.PurchaseType.none;

    public void Show()
    {
        // Without a connection, no offer is chosen and the bar stays where it is.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            if (UpdatePurchase())
            {
                Vector3 pos = transform.position;
                pos.x += xDelta;
                iTween.MoveTo(gameObject, pos, 0.5f);
                showed = true;
            }
    }

    public void Hide()
    {
        if (showed)
        {
            Vector3 pos = transform.position;
            pos.x -= xDelta;
            iTween.MoveTo(gameObject, pos, 0.5f);
            showed = false;
        }
    }

    bool UpdatePurchase()
    {
        // A buyAll flag of 1 means nothing is offered.
        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.buyAll, 0) == 1)
            return false;

        // An item qualifies when its owned flag is 0 and either no video timestamp is stored or
        // more than Global.lockTime has passed since it. The first item that qualifies returns at
        // once, so a later item is only offered when every earlier one is owned, still cooling
        // down, or has no video ready.
        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.gun, 0) == 0)
        {
            string time = PlayerPrefs.GetString(Global.PlayerPrefsName.gunTime, string.Empty);
            if ((time == string.Empty) || (ShopManager.instace.GetDeltaTime(time) > Global.lockTime))
                if (AdManager.instance.IsVideoReady())
                {
                    SetPurchase(ShopManager.PurchaseType.gunVideo);
                    return true;
                }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.grenade, 0) == 0)
        {
            string time = PlayerPrefs.GetString(Global.PlayerPrefsName.grenadeTime, string.Empty);
            if ((time == string.Empty) || (ShopManager.instace.GetDeltaTime(time) > Global.lockTime))
                if (AdManager.instance.IsVideoReady())
                {
                    SetPurchase(ShopManager.PurchaseType.grenadeVideo);
                    return true;
                }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.armor, 0) == 0)
        {
            string time = PlayerPrefs.GetString(Global.PlayerPrefsName.armorTime, string.Empty);
            if ((time == string.Empty) || (ShopManager.instace.GetDeltaTime(time) > Global.lockTime))
                if (AdManager.instance.IsVideoReady())
                {
                    SetPurchase(ShopManager.PurchaseType.armorVideo);
                    return true;
                }
        }

        if (PlayerPrefs.GetInt(Global.PlayerPrefsName.health, 0) == 0)
        {
            string time = PlayerPrefs.GetString(Global.PlayerPrefsName.healthTime, string.Empty);
            if ((time == string.Empty) || (ShopManager.instace.GetDeltaTime(time) > Global.lockTime))
                if (AdManager.instance.IsVideoReady())
                {
                    SetPurchase(ShopManager.PurchaseType.hpVideo);
                    return true;
                }
        }
        // Reached when all four items are owned, cooling down, or have no video ready; Show then
        // leaves the bar in place.
        return false;
    }

    void SetPurchase(ShopManager.PurchaseType purchaseType)
    {
        // Each video type uses its own sprite slot (1, 3, 5 or 7) and its own localised item name.
        // Any other type leaves the bar and the stored type unchanged.
        switch (purchaseType)
        {
            case ShopManager.PurchaseType.gunVideo:
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[1];
                topText.text = LanguageData.GetText("Watch movie and unlock");
                bottomText.text = LanguageData.GetText("WEAPON2");
                type = purchaseType;
                break;
            case ShopManager.PurchaseType.grenadeVideo:
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[3];
                topText.text = LanguageData.GetText("Watch movie and unlock");
                bottomText.text = LanguageData.GetText("GRENADE2");
                type = purchaseType;
                break;
            case ShopManager.PurchaseType.hpVideo:
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[5];
                topText.text = LanguageData.GetText("Watch movie and unlock");
                bottomText.text = LanguageData.GetText("HPVideo");
                type = purchaseType;
                break;
            case ShopManager.PurchaseType.armorVideo:
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[7];
                topText.text = LanguageData.GetText("Watch movie and unlock");
                bottomText.text = LanguageData.GetText("ARMOR2");
                type = purchaseType;
                break;
        }
    }

    /// <summary>
    /// BuyAction is called by name through Invoke after resizeTime, so the Resize press animation
    /// plays before the purchase starts. Renaming the method breaks this call without any compile
    /// error.
    /// </summary>
    public override void OnTouchUp()
    {
        base.Invoke("BuyAction", resizeTime);
        TouchButtonSound.instance.Play();
        Resize();
    }

    void BuyAction()
    {
        // Connectivity is checked again here because it can drop between Show and the tap.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MenuController.instance.ShowNoInternetPopup();
            return;
        }

        // The callback is assigned before Buy so that MenuController.OnPurchaseBarSucceed receives
        // the result of this purchase.
        ShopManager.instace.purchaseAction = new ShopManager.PurchaseAction(MenuController.instance.OnPurchaseBarSucceed);
        ShopManager.instace.Buy(type);
    }
}
