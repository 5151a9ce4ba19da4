using UnityEngine;

/// <summary>
/// The "loading" cover of the game scene, shown while an ad may come up.
/// </summary>
public class AdLoader : MonoBehaviour
{
	private static AdLoader instance;

	public GameObject cover;

	void Awake()
	{
		instance = this;
	}

	public static void Show()
	{
		instance.cover.SetActive(true);
	}

	public static void Hide()
	{
		instance.cover.SetActive(false);
	}
}
