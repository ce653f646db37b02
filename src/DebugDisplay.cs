/*
 * Live debug panel that rebuilds text every 0.1 seconds while showSystemInfo is true. Each pass
 * reads GameManager's systemInfo, volume and inventory dictionaries, its checkpoint list and its
 * hint ID, and writes each into its own Text field. The reset methods each clear one of those
 * stores and save at once, so the next refresh shows the emptied list. ShowHintFinish writes a
 * fixed message into the sixth field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//DEBUG MASTER SCRIPT
public class DebugDisplay : MonoBehaviour {
    public Text text0;
    public Text text1;
    public Text text2;
    public Text text3;
    public Text text4;
    public Text text5;

    public bool showSystemInfo;

    string display0 = string.Empty;
    string display1 = string.Empty;
    string display2 = string.Empty;
    string display3 = string.Empty;
    string display4 = string.Empty;
    string display5 = string.Empty;

    void Start()
    {
        showSystemInfo = true;
        // Started by name. The loop condition is checked once per pass, so setting showSystemInfo
        // false ends the coroutine after the current wait.
        StartCoroutine("ShowInfo");
    }

    IEnumerator ShowInfo()
    {
        while (showSystemInfo)
        {
            // Every pass starts from empty strings, so lines are not piled onto the previous
            // refresh's text.
            display0 = string.Empty;
            display1 = string.Empty;
            display2 = string.Empty;
            display3 = string.Empty;
            display4 = string.Empty;
            display5 = string.Empty;

            foreach (KeyValuePair<string, int> keyValue in GameManager.instance.systemInfo)
            {
                // One line per entry, e.g. an entry "Sound" → 1 becomes "Sound is 1" followed by a
                // newline.
                display0 += keyValue.Key + " is " + keyValue.Value + "\n";
            }
            text0.text = display0;

            foreach (KeyValuePair<string, float> keyValue in GameManager.instance.volume)
            {
                display1 += keyValue.Key + " is " + keyValue.Value + "\n";
            }
            text1.text = display1;

            foreach (KeyValuePair<int, int> keyValue in GameManager.instance.inventory)
            {
                display2 += keyValue.Key + " is " + keyValue.Value + "\n";
            }
            text2.text = display2;

            foreach (string line in GameManager.instance.checkPoints)
            {
                display3 += line + "\n";
            }
            text3.text = display3;

            display4 += "Hint ID is " + GameManager.instance.hintID;
            text4.text = display4;

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void ClearSystemInfo()
    {
        GameManager.instance.systemInfo.Clear();
        // Each reset saves straight after clearing, so Save receives the emptied store.
        GameManager.instance.Save();
    }//RESET

    public void ClearSlots()
    {
        GameManager.instance.inventory.Clear();
        GameManager.instance.Save();
    }//RESET

    public void ClearProgress()
    {
        GameManager.instance.checkPoints.Clear();
        GameManager.instance.Save();
    }//RESET

    public void ShowHintFinish()
    {
        display5 = "Hint Watched";
        text5.text = display5;
    }
}
