using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list index is the hint ID stored in GameManager.hintID, and the list order sets the story
/// order of the hints.
/// </summary>
public class HintList : MonoBehaviour
{
    // 체크포인트 (HintUnit 속 CheckPoints와 TriggerPoint 속 Clearance와 1대1 대응 됨)
    public List<HintUnit> hintUnits = new List<HintUnit>();
}
