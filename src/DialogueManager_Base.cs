using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the shared dialogue window UI and controls its open, blink and close timing.
/// </summary>
public class DialogueManager_Base : MonoBehaviour
{
    CanvasManager canvasS;                // CanvasManager 스크립트

    // 대화창 UI
    protected Image faceImage;           // 대화창의 화자 얼굴 이미지
    protected Text talkerName;           // 대화창의 화자 이름
    protected Text dialogueText;         // 대화창의 대사 텍스트
    protected Image nextBtn;             // 대화창의 다음 대사 버튼
    protected Image bgBtn;               // 대화창의 배경 버튼

    [Space(15)]
    public SpeakerList speakerListS;     // 화자 이름을 담아둔 SpeakerList 스크립트
    protected HintManager hintManagerS;  // HintManager 스크립트

    public Font fontENG;                 // 영어 시스템 폰트
    public Font fontJPN;                 // 일본어 시스템 폰트

    public Sprite[] faceImages;          // 얼굴 스프라이트를 불러올 배열
    public string[] talkerNames;         // 이름을 불러올 배열
    public string[] dialogueLines;       // 데이터시트에서 불러온 대사 배열
    public int currentLine;              // 대사 출력 중 ID

    public bool cursorActive;            // 커서 활성화 여부
    public bool english;                 // 영어 번역 여부
    public bool japanese;                // 일본어 번역 여부

    bool deactivatedHint;                // 힌트 버튼 비활성화 여부

    // 애니메이터
    Animator anim;                       // 대사 애니메이터
    Animator inventoryAnim;              // 인벤토리 애니메이터
    Animator bubbleAnim;                 // 말풍선 애니메이터

    protected virtual void Awake()
    {
        // Requires active objects tagged CanvasManager, DialogueBg and PanelDialogue. DialogueBg
        // needs children named FaceImage, Name, DialogueText and NextLineBtn. FindWithTag does not
        // find inactive objects.
        canvasS = GameObject.FindWithTag("CanvasManager").GetComponent<CanvasManager>();

        faceImage = GameObject.FindWithTag("DialogueBg").transform.Find("FaceImage").GetComponent<Image>();
        talkerName = GameObject.FindWithTag("DialogueBg").transform.Find("Name").GetComponent<Text>();
        dialogueText = GameObject.FindWithTag("DialogueBg").transform.Find("DialogueText").GetComponent<Text>();
        nextBtn = GameObject.FindWithTag("DialogueBg").transform.Find("NextLineBtn").GetComponent<Image>();
        bgBtn = GameObject.FindWithTag("DialogueBg").GetComponent<Image>();
        anim = GameObject.FindWithTag("PanelDialogue").GetComponent<Animator>();

        // NextLine 버튼 페이드인 세팅
        nextBtn.canvasRenderer.SetAlpha(0.0f);

        // CheckPoint Scene에는 HintManager의 참조가 없음
        if (!canvasS.hideHint)
        {
            // hintManagerS stays null when hideHint is set, so every use must check the same flag,
            // as UpdateHint does.
            hintManagerS = GameObject.FindWithTag("HintManager").GetComponent<HintManager>();
        }
    }

    // Dialogue가 열렸을 때 CanvasManager에 메시지 전송
    protected void CallCanvasManager()
    {
        // 대사 출력 시 대사 창, 인벤토리 창 숨기기
        canvasS.DialogueOpen();
    }

    #region 대화창 On ~ Off
    // 대사창 활성화
    protected void ActivateDialogue()
    {
        // If neither language flag is set, the font, sizes and line spacing are left as they were.
        if (english)
        {
            dialogueText.font = fontENG;
            dialogueText.fontSize = 31;
            talkerName.fontSize = 28;
            dialogueText.lineSpacing = 1.0f;
        }
        if (japanese)
        {
            dialogueText.font = fontJPN;
            dialogueText.fontSize = 26;
            talkerName.fontSize = 20;
            dialogueText.lineSpacing = 1.4f;
        }

        anim.SetBool("fadeIn", true);
    }

    // 커서 활성화
    protected void ActivateCursor()
    {
        cursorActive = true;
        bgBtn.raycastTarget = true;             // 배경 클릭 가능

        nextBtn.enabled = true;

        StartCoroutine(CursorBlink());
    }

    System.Collections.IEnumerator CursorBlink()
    {
        while (cursorActive)
        {
            // One cycle lasts 2.3 s: a 1 s fade to 0.7, held for 0.3 s, then a 1 s fade out. The
            // fades ignore time scale, so blinking continues while the game is paused. The loop
            // checks cursorActive only between waits.
            nextBtn.CrossFadeAlpha(0.7f, 1.0f, true);
            yield return new WaitForSecondsRealtime(1.3f);

            nextBtn.CrossFadeAlpha(0.0f, 1.0f, true);
            yield return new WaitForSecondsRealtime(1.0f);
        }
    }

    // 대사창 비활성화
    protected void DeactivateDialogue()
    {
        bgBtn.raycastTarget = false;            // 배경 클릭 불가능
        cursorActive = false;
        StartCoroutine(CloseDialogue());
    }

    // 대사창 종료 약간 전에 말풍선을 없애도록 딜레이 적용
    System.Collections.IEnumerator CloseDialogue()
    {
        // The window stays 4 s on screen, then the fade-out plays for 0.25 s before the canvas
        // restores the other windows. That is 4.25 s in total after DeactivateDialogue.
        yield return new WaitForSecondsRealtime(4.0f);

        anim.SetBool("fadeIn", false);

        yield return new WaitForSecondsRealtime(0.25f);

        // 대사 종료 시 기존 창 재출력
        canvasS.DialogueClose();
    }

    protected void UpdateHint()
    {
        // 힌트 버튼 불러오기
        // CheckPoint Scene에는 HintManager의 참조가 없음
        if (!canvasS.hideHint)
        {
            hintManagerS.UpdateHintID();
        }
    }
    #endregion

    #region 다음 대사 효과
    protected void NextLine()
    {
        // Setting alpha to 0 first makes each line fade in from invisible over 1.5 s, even if the
        // previous fade has not finished.
        dialogueText.canvasRenderer.SetAlpha(0.0f);
        dialogueText.CrossFadeAlpha(1.0f, 1.5f, true);
    }
    #endregion
}
