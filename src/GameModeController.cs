/*
 * Shows one of two selection markers, normal or survival, starting from Global.survival and
 * switching them whenever SelectMode is called.
 */
using UnityEngine;

public class GameModeController : MonoBehaviour
{

    public GameObject normalSelected;
    public GameObject survivalSelected;

    void Awake()
    {
    }

    void Start()
    {
        SelectMode(Global.survival);
    }

    public void SelectMode(bool survival)
    {
        normalSelected.SetActive(!survival);
        survivalSelected.SetActive(survival);
    }
}
