/*
 * Defines every checkpoint a scene can reach as named integer values, grouped by scene prefix. The
 * values fall in two gapless ranges: 0 to 56 follows declaration order, and 100 to 116 is set by
 * hand on members placed among the scenes' entries.
 */
using UnityEngine;

/// <summary>
/// 确认过眼神，是你了：把所有节点的ID及对应名称都写出来
/// </summary>
[System.Serializable]
public enum CheckPoints
{
    /* 共通 */
    SelectCheckpoint,
    /// <summary>
    /// Unassigned members count up from the one before, so this is 1 and HSPYearPickedup is 6.
    /// </summary>
    SceneStarted,
    FirstDialogueDone,
    SceneChange,
    // HSP
    HSPOpeningDone,
    HSPGelPickedup,
    HSPYearPickedup,

    /* BBR */
    // 安娜离开
    BBRAnnaIsGone, // =7
    /// <summary>
    /// From 100 up is a second range. It runs 100 to 116 without gaps or repeats.
    /// </summary>
    BBRMaxHasCome = 100,
    /// <summary>
    /// Numbering drops back to 8 after the jump to 100, so the next four members take 9 to 12.
    /// </summary>
    BBRDogChewIPickedup = 8,
    BBRMaxBirdPickedup,
    BBRGelApplied,
    BBRBirdToyFixed,
    BBRYearChanged,
    BBRAnnaIsTapped = 106, // 安娜被点击过一次

    /* FST */
    FSTWoodSticksPickedup = 13,
    FSTDryLeavesPickedup,
    FSTAcornsPickedup,
    FSTMatchBoxPickedup,
    FSTGrenadeDropped,
    FSTGrenadePickedup,
    FSTRockExploded,
    FSTMetalBarPickedup,
    FSTPortalClicked,

    /* ADV */
    ADVDryLeavesUsed,
    ADVWoodSticksUsed,
    ADVFireOn = 105,
    /// <summary>
    /// ADVFireOn is pinned at 105, so this explicit 24 is required; without it, this member would
    /// take 106 and silently share that value with BBRAnnaIsTapped.
    /// </summary>
    ADVDryMatchesObtained = 24,
    ADVCanteenPickedup,
    ADVCanteenIsReady = 109,

    /* LMK */
    LMKEnemyAppeared = 26,
    LMKDuctTapePickup,
    LMKMetalBarFixed,
    LMKDuctTapeFixed,
    LMKRadioFixed,
    LMKFlashBackHappened,
    LMKEnemyInPosition,
    LMKKnifeCanBePickup,
    LMKKnifePickup,
    // Extern CheckPoint
    LMKSoldierSignaled = 113,
    LMKJikyleClicked = 115,
    /// <summary>
    /// Implicitly 116, the top of the second range.
    /// </summary>
    LMKEnemyClicked,

    /* BFD */
    BFDEnemyGone = 35,
    BFDMineExploded,
    BFDCigarPickedup,
    BFDShovelPickedup,
    BFDSandBagsLoose,
    BFDSandBagsPickedup,
    BFDShovelUsed,
    BFDSandBagsUsed,
    BFDDitchCreated,
    BFDElectricityPickedup,
    BFDJikyle01Done,
    BFDSecondTankDestroyed,
    BFDTankFireExtinguished,
    // Extern CheckPoint
    BFDJikyleHit = 101,
    BFDJikyle2Done = 104,
    BFDJikyle01Clicked = 110,
    BFDJikyle2Activated = 107,

    /* BFD 02 */
    BFD02RadioNotWorking = 103,
    /// <summary>
    /// Restarts at 48, right after BFDTankFireExtinguished at 47.
    /// </summary>
    BFD02RadioWorked = 48,
    BFD02FinishedUsingRadio,
    BFD02DelanaDead,
    BFD02FinalActStarted,
    // Extern CheckPoint
    BFD02GournaomiHit = 102,
    BFD02BothDead = 114,
    BFD02Tank3Activated = 108,

    /* RCN */
    RCNCigarGiven = 52,
    RCNMatchGiven,
    RCNCigarComplete,
    // Extern CheckPoint
    RCNLoveCigarDone = 111,
    RCNAreYouThereDone = 112,

    /* PRK */
    RCNLastPartStarted = 55,
    /// <summary>
    /// Implicitly 56, the end of the first range; a member appended after it would take 57.
    /// </summary>
    PRKSecondPartStarted
}
