/*
 * Fills this object's Text with entry textID of SystemSettingsManager's engTexts or jpnTexts,
 * together with that language's font, size and line spacing. Start applies the stored language
 * once, and while enabled the static OnENG and OnJPN events re-apply it on each switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
    private SystemSettingsManager systemS;
    private Text text;
    private string textString;
    public int textID;

    private void Awake()
    {
        systemS = GameObject.FindWithTag("LevelManager").GetComponent<SystemSettingsManager>();
        text = GetComponent<Text>();
    }

    private void Start()
    {
        // A stored language of 1 selects JPN; any other value selects ENG.
        if (GameManager.instance.systemInfo["language"] == 1)
        {
            JPN();
        }
        else
        {
            ENG();
        }
    }

    private void ENG()
    {
        text.text = systemS.engTexts[textID];
        text.font = systemS.fontENG;
        text.fontSize = 31;
        text.lineSpacing = 1f;
    }

    private void JPN()
    {
        text.text = systemS.jpnTexts[textID];
        text.font = systemS.fontJPN;
        text.fontSize = 26;
        text.lineSpacing = 1.3f;
    }

    private void OnEnable()
    {
        SystemSettingsManager.OnENG += ENG;
        SystemSettingsManager.OnJPN += JPN;
    }

    private void OnDisable()
    {
        SystemSettingsManager.OnENG -= ENG;
        SystemSettingsManager.OnJPN -= JPN;
    }
}
