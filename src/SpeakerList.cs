using UnityEngine;

[CreateAssetMenu]
public class SpeakerList : ScriptableObject    // 새로운 에셋 Inspector 창에서 생성 가능
{
    /// <summary>
    /// Index j must match the j-th tag in DialogueManager.speakerIdentifiers, which looks speakers
    /// up by that position.
    /// </summary>
    public Speaker[] speakers;                 // 화자 배열 리스트
    /* 0 : Kyle
     * 1 : Ana
     * 2 : Ana_Hospital
     * 3 : Ana_Blue
     * 4 : 의사
     * 5 : 아기 맥스
     * 6 : 어른 맥스
     * 7 : 나오미
     * 8 : 지키알
     * 9 : 나올라미 측면
     * 10 : 나올라미 정면
     * 11 : 델라나
     * 12 : 레그녹스
     * 13 : 적 (대마녀)
     * 14 : 라디오
     * 15 : 정체불명
    */
}
