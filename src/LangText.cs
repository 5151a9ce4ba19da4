/*
 * Translates its TextMesh once at start, using the current text as the lookup key, then removes
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LangText : MonoBehaviour
{

    void Start()
    {

        TextMesh tm = GetComponent<TextMesh>();

        tm.text = LanguageData.GetText(tm.text);

        Destroy(this);
    }
}
