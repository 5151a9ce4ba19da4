/*
 * Fills the purchase-confirmation popup for one PurchaseType and runs a callback when its button
 * is pressed. SetPopupType writes a translated heading and a duration line, and picks the matching
 * sprite. MenuController.ShowBoughtPopup sets buttonAction to the same action it installs for the
 * Escape key, so the button and Back close the popup the same way.
 */
using UnityEngine;
using System;

public class BoughtPopup : MonoBehaviour {

    public Action buttonAction;

    public TextMesh popupTopText;
    public TextMesh popupBottomText;

    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Each permanent purchase reads "for ever" and each video variant reads "for 60 minutes". The
    /// sprite index follows the case order: gun 0, gunVideo 1, grenade 2, grenadeVideo 3, hp 4,
    /// hpVideo 5, armor 6, armorVideo 7, so purchaseSprites must hold at least eight sprites in
    /// that order. Any other type, such as all, matches no case and leaves the previous text and
    /// sprite on screen.
    /// </summary>
    public void SetPopupType(ShopManager.PurchaseType type)
    {
        switch (type)
        {
            case ShopManager.PurchaseType.gun:
                // The heading is built from the translated "You recive", a space, then the
                // translated item key. The quoted strings are lookup keys for LanguageData, not
                // the text shown.
                popupTopText.text = LanguageData.GetText("You recive");
                popupTopText.text += " ";
                popupTopText.text += LanguageData.GetText("Weapon3");
                popupBottomText.text = LanguageData.GetText("for ever");
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[0];
                break;
            // Video variants use the lower-numbered item key: gunVideo shows Weapon2, while gun
            // shows Weapon3.
            case ShopManager.PurchaseType.gunVideo:
                popupTopText.text = LanguageData.GetText("You recive");
                popupTopText.text += " ";
                popupTopText.text += LanguageData.GetText("Weapon2");
                popupBottomText.text = LanguageData.GetText("for 60 minutes");
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[1];
                break;
            case ShopManager.PurchaseType.grenade:
                popupTopText.text = LanguageData.GetText("You recive");
                popupTopText.text += " ";
                popupTopText.text += LanguageData.GetText("Grenade3");
                popupBottomText.text = LanguageData.GetText("for ever");
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[2];
                break;
            case ShopManager.PurchaseType.grenadeVideo:
                popupTopText.text = LanguageData.GetText("You recive");
                popupTopText.text += " ";
                popupTopText.text += LanguageData.GetText("Grenade2");
                popupBottomText.text = LanguageData.GetText("for 60 minutes");
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[3];
                break;
            case ShopManager.PurchaseType.hp:
                popupTopText.text = LanguageData.GetText("You recive");
                popupTopText.text += " ";
                popupTopText.text += LanguageData.GetText("HP3");
                popupBottomText.text = LanguageData.GetText("for ever");
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[4];
                break;
            case ShopManager.PurchaseType.hpVideo:
                popupTopText.text = LanguageData.GetText("You recive");
                popupTopText.text += " ";
                popupTopText.text += LanguageData.GetText("HP2");
                popupBottomText.text = LanguageData.GetText("for 60 minutes");
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[5];
                break;
            case ShopManager.PurchaseType.armor:
                popupTopText.text = LanguageData.GetText("You recive");
                popupTopText.text += " ";
                popupTopText.text += LanguageData.GetText("Armor3");
                popupBottomText.text = LanguageData.GetText("for ever");
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[6];
                break;
            case ShopManager.PurchaseType.armorVideo:
                popupTopText.text = LanguageData.GetText("You recive");
                popupTopText.text += " ";
                popupTopText.text += LanguageData.GetText("Armor2");
                popupBottomText.text = LanguageData.GetText("for 60 minutes");
                spriteRenderer.sprite = ShopManager.instace.purchaseSprites[7];
                break;
        }
    }

  void ButtonPressed()
    {
        // The null check lets the popup be shown with no action set, in which case the button does
        // nothing.
        if (buttonAction != null)
        {
            buttonAction();
        }
    }
}
