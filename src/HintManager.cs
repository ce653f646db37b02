using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Picks the current hint from the first unreached checkpoint, and shows or hides the hint button
/// and finger.
/// </summary>
public class HintManager : MonoBehaviour
{
    HintList hList;
    Cam_Hint camS;

    public GameObject hintFinger;           // 힌트 핑거마크 오브젝트
    public SpriteRenderer itemImage;        // 힌트에 관련된 아이템 이미지

    Animator hintBtnAnim;                   // 힌트 버튼 애니메이터
    Animator fingerAnim;                    // 힌트 핑거마크 애니메이터

    [Space(5)]
    public int currentHintID;               // 현재 힌트 ID

    [Space(5)]
    [Header("DISABLE HINT AT SCENE START?")]
    public CheckPoints ActivateAtCheckpoint;      // 체크포인트 6에서 카메라 레벨 변경 이후 출력 시작 함수

    [Space(5)]
    [Header("DISABLE HINT?")]
    public CheckPoints[] checkpointClearances;  // 힌트를 비출력해야 하는 체크포인트 모음
    public bool deactivate;                     // 힌트 버튼의 비출력 여부 체크

    public bool distanceBig;                    // 거리 계산, <MoveActivity.cs>가 파기됨으로 쓰이지 않음

    void Awake()
    {
        hList = GetComponent<HintList>();                                               // 힌트 데이터
        camS = Camera.main.GetComponent<Cam_Hint>();                                    // 카메라
        hintBtnAnim = GameObject.FindWithTag("HintButton").GetComponent<Animator>();    // 힌트 버튼

        fingerAnim = GetComponent<Animator>();
    }

    /// <summary>
    /// This runs on every enable, so the button state matches the saved checkpoints when the scene
    /// starts.
    /// </summary>
    void OnEnable()
    {
        // Scene 로딩 시 1회 호출
        UpdateHintID();
    }

    // 핑거마크를 출력할 클릭 대상의 위치에 출력
    public void ShowHint()
    {
        // 현재 힌트 ID를 최신화한 hintID로 변경
        currentHintID = GameManager.instance.hintID;

        // 카메라 이동
        if (hList.hintUnits[currentHintID].targetPos != null)
        {
            // Only x follows the target, and the camera keeps its height and depth.
            camS.hintPosition = new Vector3(hList.hintUnits[currentHintID].targetPos.position.x,
                                            Camera.main.transform.position.y,
                                            Camera.main.transform.position.z);
        }
        camS.StartHintCameraMove();

        // HintFinger의 좌표 전환
        if (hList.hintUnits[currentHintID].targetPos != null)
        {
            hintFinger.transform.position = hList.hintUnits[currentHintID].targetPos.position;
        }

        // 해당하는 객체에 아이템이 있을 경우에만 아이템 애니메이션 재생
        if (hList.hintUnits[currentHintID].hasItem == true && hList.hintUnits[currentHintID].item != null)
        {
            // 해당 위치에 비치될 아이템으로 변경
            itemImage.sprite = hList.hintUnits[currentHintID].item.itemSprite;
            // The item sprite is shown only when hasItem is set and an item is assigned. Otherwise
            // the plain finger blinks.
            fingerAnim.SetBool("itemBlink", true);
        }
        else
        {
            fingerAnim.SetBool("fingerBlink", true);
        }
    }

    // 핑거마크 힌트 제거
    public void CloseHint()
    {
        // Uses currentHintID from ShowHint, not GameManager.hintID, so the hint that was shown is
        // the one closed even if UpdateHintID ran in between.
        camS.EndHintCameraMove();     

        // 아이템 애니메이션이 있을 경우
        if (hList.hintUnits[currentHintID].hasItem && hList.hintUnits[currentHintID].item != null)
        {
            fingerAnim.SetBool("itemBlink", false);
            itemImage.sprite = null;
        }
        else
        {
            fingerAnim.SetBool("fingerBlink", false);
        }
    }

    public void UpdateHintID()
    {
        // 강제로 힌트 버튼이 비활성화되는 조건 추가 경로
        if (checkpointClearances.Length > 0)
        {
            // The button is hidden only when every listed checkpoint has been reached. An empty
            // array skips this check.
            deactivate = true;

            for (int i = 0; i < checkpointClearances.Length; i++)
            {
                if (!GameManager.instance.checkPoints.Contains(checkpointClearances[i].ToString()))
                {
                    deactivate = false;
                    break;
                }
            }

            if (deactivate)
            {
                DeactivateHintButton();
                // The early returns here skip the Save at the end.
                return;
            }
        }

        // 특정 체크포인트를 지나면 힌트 버튼이 활성화되는 조건 추가
        if (ActivateAtCheckpoint != CheckPoints.SelectCheckpoint)
        {
            if (!GameManager.instance.checkPoints.Contains(ActivateAtCheckpoint.ToString()))
            {
                DeactivateHintButton();
                return;
            }
            else
            {
                ActivateHintbutton();       // 강제 활성화 이후에 기존 추가 경로를 유지하기 위해 return은 쓰이지 않음
            }
        }

        // 기존 Scene에 모든 힌트 버튼 체크포인트를 확인하여, 미보유한 체크포인트를 실행
        for (int i = 0; i < hList.hintUnits.Count; i++)
        {
            // 보유 체크포인트를 선별하는 과정
            if (!GameManager.instance.checkPoints.Contains(hList.hintUnits[i].checkpoint.ToString()))
            {
                // 최신 힌트 ID 저장
                GameManager.instance.hintID = i;

                // The first unit whose checkpoint is missing becomes hintID. If every checkpoint
                // is reached, hintID keeps its old value.
                if (hList.hintUnits[i].intermission)
                {
                    DeactivateHintButton();                 // 인터미션 관련 코드
                }

                if (!hList.hintUnits[i].intermission && GameManager.instance.hintInactive)
                {
                    ActivateHintbutton();                   // 강제 비활성화가 일어났거나 플레이어가 힌트를 숨겼을 수도 있으므로 강차 활성화
                }

                break;
            }
        }

        // This saves even when nothing changed.
        GameManager.instance.Save();                 // 변동된 힌트 데이터 저장
    }

    public void DeactivateHintButton()
    {
        hintBtnAnim.SetBool("fadeOut", true);

        GameManager.instance.hintInactive = true;
    }

    public void ActivateHintbutton()
    {
        GameManager.instance.hintInactive = false;

        // 힌트 버튼이 활성화됨과 동시에 다른 텍스트나 대사가 출력되었는지 확인
        if (!GameManager.instance.genericTextActive && !GameManager.instance.dialogueActive && !GameManager.instance.camZoomOn && !GameManager.instance.slowMotionOn)
        {
            // hintInactive is cleared even when the button stays faded out because text, dialogue,
            // zoom or slow motion is active.
            hintBtnAnim.SetBool("fadeOut", false);
        }
    }
}
