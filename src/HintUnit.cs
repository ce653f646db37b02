using UnityEngine;
using System;

/// <summary>
/// One hint step. It counts as done once the ToString text of its checkpoint is in
/// GameManager.checkPoints.
/// </summary>
[Serializable]
public class HintUnit
{
    // 휴식 중간 - Bool
    public bool intermission;         // true - 인터미션 후 비활성화

    [Space(5)]
    // 아이템 사용 - Bool
    public bool hasItem;              // true - Sprite, false - null

    [Space(5)]
    // 타겟 아이템 Sprite
    public Item item;

    [Space(5)]
    // 힌트 출력 타겟 위치
    public Transform targetPos;

    [Space(5)]
    // 체크포인트
    public CheckPoints checkpoint;    // 출력될 대상 힌트의 ID
    // 체크포인트 획득 트리거는 TriggerPoint 데이터 시트에 할당됨
}
