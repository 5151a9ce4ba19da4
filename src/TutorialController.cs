/*
 * Plays the in-level tutorial as a sequence of objects. Each step shows one of tutorialObjects
 * with its text, and advances on a tap or after maxTimeForTape seconds; the timer is frozen while
 * Global.pause is set. After the last step it records the tutorial as seen. One second later it
 * hides itself, unpauses the game and spawns the level's wave manager.
 */
using UnityEngine;

public class TutorialController : Touchable {

    public GameObject[] tutorialObjects;
    public float maxTimeForTape;

    public TextMesh tutorialText;

    float stepTime;
    /// <summary>
    /// Starts at -1 so that the NextStep call in Start hides nothing and shows step 0.
    /// </summary>
    int tutorialStep = -1;

    void Start()
    {
        NextStep();
    }

    // Update is called once per frame
    void Update () {
        if (Global.pause)
        {
            return;
        }
        stepTime -= Time.deltaTime;
        // end stops the timer from calling NextStep again during the one-second wait before
        // EndTutorial.
        if (stepTime <= 0 && !end)
        {
            NextStep();
        }
	}

    public void NextStep()
    {
        if (tutorialStep >= 0)
        {
            tutorialObjects[tutorialStep].SetActive(false);
        }
        tutorialStep++;
        if (tutorialStep < tutorialObjects.Length)
        {
            tutorialObjects[tutorialStep].SetActive(true);
			// Only steps 0 to 4 set text; any later step keeps the previous text.
			if (tutorialStep == 0)
            {
                tutorialText.text = LanguageData.GetText("STAMINA: if you waste it,");
                tutorialText.text += "\n";
                tutorialText.text += LanguageData.GetText("you will lose");
            }
            else if (tutorialStep == 1)
            {
                tutorialText.text = LanguageData.GetText("RADAR: it shows");
                tutorialText.text += "\n";
                tutorialText.text += LanguageData.GetText("your enemies");
            }
            else if (tutorialStep == 2)
            {
                tutorialText.text = LanguageData.GetText("Swipe to look around");
            }
            else if (tutorialStep == 3)
            {
                tutorialText.text = LanguageData.GetText("Tap to shoot,");
                tutorialText.text += "\n";
                tutorialText.text += LanguageData.GetText("hold to autofire");                
            }
            else if (tutorialStep == 4)
            {
                tutorialText.text = LanguageData.GetText("Tap to use grenade");
            }
            stepTime = maxTimeForTape;
        }
        else
        {
            End();
        }
    }

    bool end = false;


    void End()
    {
        
        Invoke("EndTutorial", 1);
        PlayerPrefs.SetInt(Global.PlayerPrefsName.tutorial, 1);
        end = true;
    }

    public override void OnTouchDown(Vector2 pos)
    {
        // As for the timer, a tap while EndTutorial is pending has no step left to show.
        if (!end)
        {
            NextStep();
        }
    }

    void EndTutorial()
    {
        gameObject.SetActive(false);
        Global.pause = false;
        string waveManager = "Prefabs/WaveManagers/WaveManager";
        if (!Global.survival)
        {
            // Normal mode loads WaveManager followed by the level index plus one, so index 0 gives
            // WaveManager1. Survival uses WaveManager31.
            waveManager += (Global.currentLevelIndex + 1).ToString();
        }
        else
        {
            waveManager += "31";
        }
		Instantiate(Resources.Load<GameObject>(waveManager));
        GameInterface.instance.UpdateEnemyLeft();
    }

}
