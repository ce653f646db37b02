using UnityEngine;

/// <summary>
/// One speaker's face and a name per language. DialogueManager picks the name by its language
/// flags.
/// </summary>
[CreateAssetMenu]
public class Speaker : ScriptableObject        // 새로운 에셋 Inspector 창에서 생성 가능
{
    public Sprite speakerFace;                 // 화자 얼굴
    public string speakerName_ENG;             // 화자 이름
    public string speakerName_JPN;             // 화자 이름
}
