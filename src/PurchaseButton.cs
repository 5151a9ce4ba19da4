using UnityEngine;

/// <summary>
/// Shows one offer as PurchaseBar does: the item's sprite, then "Watch movie and unlock" for a video or
/// the price for a purchase, and the item's name.
/// </summary>
public class PurchaseButton : TierButton {
	public SpriteRenderer spriteRenderer;
	public TextMesh topText;
	public TextMesh bottomText;

	/// <summary>
	/// Item names in PurchaseType order, gun to armorVideo.
	/// </summary>
	static readonly string[] names = { "Weapon3", "WEAPON2", "Grenade3", "GRENADE2", "HP3", "HPVideo", "Armor3", "ARMOR2" };

	ShopManager.PurchaseType type = ShopManager.PurchaseType.none;

	public void SetPurchaseType(ShopManager.PurchaseType purchaseType) {
		type = purchaseType;
		spriteRenderer.sprite = ShopManager.instace.purchaseSprites[(int)type];
		// The video types are the odd ones.
		topText.text = (int)type % 2 == 1 ? LanguageData.GetText("Watch movie and unlock") : ShopManager.instace.GetPrice(type);
		bottomText.text = LanguageData.GetText(names[(int)type]);
	}

	public ShopManager.PurchaseType GetPurchaseType() {
		return type;
	}
}
