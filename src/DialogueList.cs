/*
 * Holds an inspector-edited list of entries, each pairing textAssetENG and textAssetJPN TextAssets
 * with a CheckPoints value to save.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DialogueUnit
{
    public TextAsset textAssetENG;
    [Space(5)]
    public TextAsset textAssetJPN;
    [Space(5)]
    public CheckPoints checkpointToSave;
}

public class DialogueList : MonoBehaviour
{
    public List<DialogueUnit> dialogueUnits = new List<DialogueUnit>();
}
