using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one dialogue unit from the scene's DialogueList, one line at a time. It fills the speaker
/// name and face from the tags in each line.
/// </summary>
public class DialogueManager : DialogueManager_Base
{
    DialogueList dList;            // 현재 씬의 DList
    int dialogueListID;            // DList 속 스크립트 배열 ID

    // 대사 인식을 위한 배열
    string[] speakerIdentifiers =  { "[SpeakerKyle]",              // 0
                                     "[SpeakerAna]",               // 1
                                     "[SpeakerAna_Hospital]",      // 2
                                     "[SpeakerAna_Blue]",          // 3
                                     "[SpeakerDoc]",               // 4
                                     "[SpeakerMax_Puppy]",         // 5
                                     "[SpeakerMax_Adult]",         // 6
                                     "[SpeakerNaomi]",             // 7
                                     "[SpeakerJikyle]",            // 8
                                     "[SpeakerNaolami_Side]",      // 9
                                     "[SpeakerNaolami_Front]",     // 10
                                     "[SpeakerDelanna]",           // 11
                                     "[SpeakerLex]",               // 12
                                     "[SpeakerEnemy]",             // 13
                                     "[SpeakerRadio]",             // 14
                                     "[SpeakerSoul]",              // 15
                                     "[SpeakerAircraft]" };        // 16

    /// <summary>
    /// The DialogueList must be on this same GameObject. It is fetched before the base Awake looks
    /// up the UI.
    /// </summary>
    protected override void Awake()
    {
        dList = GetComponent<DialogueList>();
        base.Awake();
    }

    // 대사
    public void DisplayDialogue(int dialogueID)
    {
        // 대사 출력 시 대사 창, 인벤토리 창 숨기기
        CallCanvasManager();

        // The language is read again from GameManager on every call. A value of 1 means Japanese
        // and any other value means English, so a language switch takes effect from the next
        // dialogue.
        dialogueListID = dialogueID;

        // JPN
        if (GameManager.instance.systemInfo["language"] == 1)
        {
            JPN();
        }
        // ENG
        else
        {
            ENG();
        }

        // 번역된 대사 적용
        if (english)
        {
            // If the unit has no asset for the chosen language, dialogueLines keeps whatever the
            // previous call left in it.
            if (dList.dialogueUnits[dialogueListID].textAssetENG != null)
            {
                // Split on '\n' keeps a '\r' at the end of CRLF lines. A trailing newline yields
                // an empty last line, and that line still counts toward Length.
                dialogueLines = dList.dialogueUnits[dialogueListID].textAssetENG.text.Split('\n');
            }
        }
        if (japanese)
        {
            if (dList.dialogueUnits[dialogueListID].textAssetJPN != null)
            {
                dialogueLines = dList.dialogueUnits[dialogueListID].textAssetJPN.text.Split('\n');
            }
        }

        // 해당 대사의 대사 수에 맞추어 배열의 길이를 설정
        faceImages = new Sprite[dialogueLines.Length];
        // faceImages, talkerNames and dialogueLines share the same index. A line with no tag keeps
        // a null name and face.
        talkerNames = new string[dialogueLines.Length];

        // 대사 인식 / 출력 과정
        for (int i = 0; i < dialogueLines.Length; i++)
        {
            // Tag j uses speakers[j], so this array and SpeakerList.speakers must stay in the same
            // order. The closing bracket stops "[SpeakerAna]" from matching inside
            // "[SpeakerAna_Hospital]". Every tag is tested, so if a line holds two tags, the later
            // index sets the name and face.
            for (int j = 0; j < speakerIdentifiers.Length; j++)
            {
                // 현재 대사를 돌면서 j를 확인
                if (dialogueLines[i].Contains(speakerIdentifiers[j]))
                {
                    // 인식된 대사의 얼굴 사진, 이름을 화자와 언어에 맞추어 불러옴
                    if (english)
                    {
                        talkerNames[i] = speakerListS.speakers[j].speakerName_ENG;
                    }
                    if (japanese)
                    {
                        talkerNames[i] = speakerListS.speakers[j].speakerName_JPN;
                    }
                    faceImages[i] = speakerListS.speakers[j].speakerFace;

                    // 이미 불러온 문자열 값을 빈칸으로 바꿈
                    dialogueLines[i] = dialogueLines[i].Replace(speakerIdentifiers[j], string.Empty);
                }
            }
        }

        currentLine = 0;

        faceImage.sprite = faceImages[currentLine];
        talkerName.text = talkerNames[currentLine];
        dialogueText.text = dialogueLines[currentLine];
        ActivateDialogue();

        // Split always returns at least one element, so exactly one of these branches runs.
        // Several lines wait for clicks, while a single line closes on its own after the delay in
        // CloseDialogue.
        if (dialogueLines.Length >= 2)
        {
            ActivateCursor();
        }

        // 대사가 1줄일 경우
        if (dialogueLines.Length <= 1)
        {
            DeactivateDialogue();

            // 체크포인트를 저장해야할 경우 4초 후 수행
            if (dList.dialogueUnits[dialogueListID].checkpointToSave != CheckPoints.SelectCheckpoint)
            {
                // A checkpointToSave of SelectCheckpoint means this unit records nothing.
                StartCoroutine(SaveCheckPoint());
            }
        }
    }

    // 다음 대사 전환
    public void ContinueDialogue()
    {
        // 출력할 대사가 하나 남았고 커서가 활성화된 상태에서 대화창 클릭 시 커서 확인
        if (currentLine >= dialogueLines.Length - 2 && cursorActive)
        {
            NextLine();
            currentLine++;

            faceImage.sprite = faceImages[currentLine];
            talkerName.text = talkerNames[currentLine];
            dialogueText.text = dialogueLines[currentLine];

            DeactivateDialogue();                           // 마지막 대사 출력 시 창 닫기

            // 체크포인트를 저장해야할 경우 4초 후 수행
            if (dList.dialogueUnits[dialogueListID].checkpointToSave != CheckPoints.SelectCheckpoint)
            {
                StartCoroutine(SaveCheckPoint());
            }
        }

        // 출력할 대사가 남았다면
        if (currentLine <= dialogueLines.Length - 3)
        {
            NextLine();
            currentLine++;

            faceImage.sprite = faceImages[currentLine];
            talkerName.text = talkerNames[currentLine];
            dialogueText.text = dialogueLines[currentLine];
        }
    }


    // 체크포인트 저장 함수
    System.Collections.IEnumerator SaveCheckPoint()
    {
        // The unit's checkpoint is read before the wait, as another dialogue may start meanwhile.
        CheckPoints checkpoint = dList.dialogueUnits[dialogueListID].checkpointToSave;
        // The real-time wait ignores Time.timeScale. The 4 s matches the time CloseDialogue waits
        // before the window fades.
        yield return new WaitForSecondsRealtime(4.0f);

        // 스택에 등록되지 않은 체크포인트라면
        if (!GameManager.instance.checkPoints.Contains(checkpoint.ToString()))
        {
            // 현재 체크포인트를 저장
            GameManager.instance.checkPoints.Add(checkpoint.ToString());
            // Checkpoints are stored as text. The Contains check keeps each one in the list only
            // once, and Save and UpdateHint run only for a new one.
            GameManager.instance.Save();

            // 힌트 최신화
            UpdateHint();
        }
    }


    // 이벤트 구독
    void OnEnable()
    {
        // The events are static, so the handlers are removed in OnDisable. This keeps a disabled
        // or destroyed manager from being called.
        SystemSettingsManager.OnENG += ENG;
        SystemSettingsManager.OnJPN += JPN;
    }

    // 이벤트 구독 취소
    void OnDisable()
    {
        SystemSettingsManager.OnENG -= ENG;
        SystemSettingsManager.OnJPN -= JPN;
    }

    // 이벤트로 불러온 영어, 일본어 번역 활성화 함수
    void ENG()
    {
        // Only the flags change here. The line already on screen stays in its language until the
        // next DisplayDialogue.
        english = true;
        japanese = false;
    }

    void JPN()
    {
        english = false;
        japanese = true;
    }
}
