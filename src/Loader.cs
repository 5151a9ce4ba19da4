using System.Collections;
using UnityEngine;
using MIVEFEN.Other.Info;

public class Loader : MonoBehaviour
{
    // References
    public TextMesh loadingText;

    bool privacyPolicyClosed;

    public float adLoadTimeout = 5f;

    void Awake()
    {
		PrivacyPolicy.onClosed += OnClose;
        NetworkChecker.Init();
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        LanguageData.Initialize();
        ContentData.Initialize();
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Notifications.Set();
        StartCoroutine("Load");
        StartCoroutine("Loading");
    }

	void OnClose(bool b)
	{
		privacyPolicyClosed = true;
	}

    // Coroutines
    IEnumerator Load()
    {
#if UNITY_IOS || UNITY_ANDROID
        while (!privacyPolicyClosed)
        {
            yield return null;
        }
#endif
        AsyncOperation asyncOp = Application.LoadLevelAsync("menu");
        while (!asyncOp.isDone)
        {
            yield return null;
        }
        yield return StartCoroutine("WaitForInterstitialCache");

    }



    IEnumerator Loading()
    {
        int index = 0;
        while (!Global.loaderDone)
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

    IEnumerator WaitForInterstitialCache()
    {
        Debug.Log("WaitForInterstitialCache1");
        float timeout = adLoadTimeout;
        while (!AdManager.instance.IsInterstitialAdReady() && timeout > 0)
        {
            timeout -= Time.deltaTime;
            yield return null;
        }
        Debug.Log("WaitForInterstitialCache2");
        yield return new WaitForSeconds(1);
        if (AdManager.instance.IsInterstitialAdReady())
        {
            Debug.Log("WaitForInterstitialCache3");
            AdManager.onAdClose = delegate { };
            AdManager.instance.ShowEntryInterstitialAfterDelay();
            Debug.Log("WaitForInterstitialCache4");
        }
        else
        {
            Debug.Log("WaitForInterstitialCache5");
            AdManager.instance.showEntry = true;
        }
        Debug.Log("WaitForInterstitialCache6");
        yield return new WaitForSeconds(0.5f);
        Global.loaderDone = true;
        Debug.Log("WaitForInterstitialCache7");
        MenuController.instance.collider.SetActive(false);
        Debug.Log("WaitForInterstitialCache8");
        // Destroy this game object
        Destroy(gameObject);
    }

}
