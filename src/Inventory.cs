using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A six-slot inventory UI. It is rebuilt from GameManager.inventory when the scene starts and
/// saved on every add or remove.
/// </summary>
public class Inventory : MonoBehaviour
{
    SystemSoundControl systemSoundS;

    public const int numSlots = 6;
    public bool english;                    // 영어 번역 여부
    public bool japanese;                   // 일본어 번역 여부

    public Font fontENG;                    // 영어 시스템 폰트
    public Font fontJPN;                    // 일본어 시스템 폰트

    public ItemList itemList;               // ItemID 스택을 쌓기 위해 필요
    public bool selectionClicked;           // 선택 여러번 재생 방지

    /// <summary>
    /// These arrays are indexed by slot, 0 to 5. Each must hold numSlots entries in slot order.
    /// </summary>
    public Image[] itemImages = new Image[numSlots];       // 아이템 이미지 배열
    public Text[] itemNames = new Text[numSlots];          // 아이템 이름 배열

    // 아이템을 담을 인벤토리 배열 - 스타팅 배열이 아니라서 [Space] 블록 적용 X
    public Item[] items = new Item[numSlots];
    ItemEffect[] iEffectS = new ItemEffect[numSlots];      // 아이템에 효과를 주기 위한 ItemEffect 스크립트 배열
    public bool[] selected = new bool[numSlots];           // 슬롯별 아이템 선택 여부

    void Awake()
    {
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();

        // SceneUI에 있는 UI들이 항상 ItemSlot0번부터 순차적으로 배치되기 때문에 for문 사용 가능
        for (int i = 0; i < numSlots; i++)
        {
            // Every image in itemImages needs an ItemEffect component.
            iEffectS[i] = itemImages[i].GetComponent<ItemEffect>();
        }
    }

    /// <summary>
    /// The rebuild treats each inventory key as an index into itemList.Items, while AddItem stores
    /// itemID as the key. Each item's itemID must therefore equal its position in that array, and
    /// each stored value must be a slot from 0 to 5.
    /// </summary>
    void Start()
    {
        // GameManager에 있는 sysCondition = 1 일본어, 그 외 영어로 적용
        if (GameManager.instance.systemInfo["language"] == 1)
        {
            JPN();
        }
        else
        {
            ENG();
        }

        // Scene 로드 시 Inventory 재구성
        // 인벤토리에 등록되어 있던 아이템 불러오기
        for (int i = 0; i < itemList.Items.Length; i++)
        {
            // 인벤토리 Key에 등록된 값이라면
            if (GameManager.instance.inventory.ContainsKey(i))
            {
                // 변수에 넣어둠
                int n = GameManager.instance.inventory[i];

                // 해당 값 위치에 아이템 요소 부여
                items[n] = itemList.Items[i];

                // 이미지 부여 및 Active
                itemImages[n].enabled = true;
                itemImages[n].sprite = itemList.Items[i].itemSprite;

                // 텍스트 부여 및 Active
                itemNames[n].enabled = true;

                if (english)
                {
                    itemNames[n].text = itemList.Items[i].itemName;
                }
                if (japanese)
                {
                    itemNames[n].text = itemList.Items[i].itemName_JPN;
                }

                // iEffect / 빛 효과
                iEffectS[n].AddItemEffect();
            }
        }
    }

    // 아이템 넣기
    public void AddItem(Item itemToAdd)
    {
        // A slot counts as free only when it holds no item and its image is disabled. If all six
        // are taken, the item is not added and nothing is saved.
        for (int i = 0; i < items.Length; i++)
        {
            // 인벤토리 i번 위치에 비워져 있는 값을 불러왔을 경우
            if (items[i] == null && itemImages[i].enabled == false)
            {
                // 인벤토리 i번에 아이템 저장
                items[i] = itemToAdd;

                // 아이템 이미지 출력
                itemImages[i].enabled = true;
                itemImages[i].sprite = itemToAdd.itemSprite;

                // 아이템 이름 출력
                itemNames[i].enabled = true;

                if (english)
                {
                    itemNames[i].text = itemToAdd.itemName;
                }
                if (japanese)
                {
                    itemNames[i].text = itemToAdd.itemName_JPN;
                }

                // iEffect / 빛 효과
                iEffectS[i].AddItemEffect();

                // 아이템이 사라지지 않도록 Scene 때마다 인벤토리와 연결시켜줄 Dictionary 구성
                if (!GameManager.instance.inventory.ContainsKey(itemToAdd.itemID))
                {
                    // An itemID that is already present keeps its first slot, so a second copy is
                    // not recorded in the save.
                    GameManager.instance.inventory.Add(itemToAdd.itemID, i);
                }

                
                GameManager.instance.Save();
                return;
            }
        }
    }

    // 아이템 버리기
    public void RemoveItem(Item itemToRemove)
    {
        // Only the first slot holding this exact asset is cleared. An item that is not held
        // changes nothing.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == itemToRemove)
            {
                // null로 인벤토리 i번 비우기
                items[i] = null;

                // 아이템 이름 제거
                itemNames[i].text = null;
                itemNames[i].enabled = false;

                // A Hint가 Item을 요청하는 코드에서 outOfRange 에러가 발생하지 않도록 아이템 관련 정보를 null로 변경
                GameManager.instance.selectedItemName = null;

                // GameManager에 저장된 아이템 인벤토리 등록 정보 파기
                if (GameManager.instance.inventory.ContainsKey(itemToRemove.itemID))
                {
                    GameManager.instance.inventory.Remove(itemToRemove.itemID);
                }
                
                // selectedItemName is cleared whichever item was selected. The image is left for
                // ItemEffect.DeleteItem to remove.
                GameManager.instance.Save();

                // 아이템 이미지 제거 (Swing)
                iEffectS[i].DeleteItem();

                // 선택 표시 초기화
                selected[i] = false;
                return;
            }
        }
    }

    // 아이템 선택
    public void SelectItem(int index)
    {
        // Clicks within 0.5 s of the last accepted click are dropped, not queued.
        if (!selectionClicked)
        {
            // 연타 시 사운드 1회 재생
            selectionClicked = true;
            systemSoundS.PlayItemSelectSound();

            // Clicking the selected slot deselects it. Clicking another slot selects it and
            // deselects the rest, so at most one slot is selected.
            for (int i = 0; i < items.Length; i++)
            {
                // 인벤토리 i번이 index와 같을 경우, 눌려진 버튼과 객체가 같을 경우
                if (i == index)
                {
                    // selected = false, 60%만큼 밝아지고 / selected = true, 원래 밝기로 되돌아감
                    if (!selected[i])
                    {
                        // ItemEffect 재생
                        iEffectS[i].StartHintEffect();

                        // 힌트로 이벤트를 불러오기 위해 현재 선택된 아이템의 이름 저장
                        GameManager.instance.selectedItemName = items[i].itemName;
                        // Stores the English itemName whatever the language. index must point to a
                        // filled slot, because items[i] is read here.
                        selected[i] = true;
                    }
                    else
                    {
                        // ItemEffect 정지
                        iEffectS[i].EndHintEffect();

                        // 힌트로 이벤트를 불러오기 위해 현재 선택된 아이템의 이름 초기화
                        GameManager.instance.selectedItemName = null;
                        selected[i] = false;
                    }
                }

                // index와 다른 배열들도 선택되어 있었으면 해제해 줌
                if (i != index)
                {
                    // ItemEffect 정지
                    iEffectS[i].EndHintEffect();

                    selected[i] = false;
                }

            }

            // 연타 시 중복 연출 방지
            StartCoroutine(SelectionDelay());
        }
    }

    // 출력, 재생 관련 코드 중복 방지 딜레이
    IEnumerator SelectionDelay()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        selectionClicked = false;
    }


    #region Scene 초기화 함수
    // Scene 전환시 인벤토리 초기화 (반복 사용 Scene)
    public void ResetInventory()
    {
        // This also clears GameManager.inventory but does not call Save, so the file keeps the old
        // items until the next Save.
        for (int i = 0; i < items.Length; i++)
        {
            // 인벤토리 배열과 UI 초기화
            items[i] = null;
            itemNames[i].text = null;
            itemImages[i].enabled = false;
            itemNames[i].enabled = false;
            selected[i] = false;

            // ItemEffect 초기화
            iEffectS[i].ResetInventory();

            // 힌트 대상 Item을 null로 초기화
            GameManager.instance.selectedItemName = null;

            // 인벤토리 슬롯에 부여한 ID 정보 재 설정
            GameManager.instance.inventory.Clear();
        }
    }

    // CheckPoints Scene 시작 때 사용 (DialogueUnit 속 ChecKPoint에서 초기화 시점 설정)
    public void ResetOnlyItemSelection()
    {
        // The items and GameManager.inventory are kept. Only the selection and its effect are
        // reset.
        for (int i = 0; i < items.Length; i++)
        {
            // Item 선택 초기화
            GameManager.instance.selectedItemName = null;
            selected[i] = false;

            // ItemEffect 초기화
            iEffectS[i].ResetSelection();
        }
    }
    #endregion

    // 시스템 번역 적용을 위한 이벤트 구독
    void OnEnable()
    {
        // The events are static, so the handlers are removed in OnDisable.
        SystemSettingsManager.OnENG += ENG;
        SystemSettingsManager.OnJPN += JPN;
    }

    // 이벤트 구독 취소
    void OnDisable()
    {
        SystemSettingsManager.OnENG -= ENG;
        SystemSettingsManager.OnJPN -= JPN;
    }

    // 선택된 언어를 시스템 텍스트에 적용
    void ENG()
    {
        english = true;
        japanese = false;

        // Empty slots keep their current text, and filled slots switch to the English name.
        for (int i = 0; i < items.Length; i++)
        {
            itemNames[i].font = fontENG;
            itemNames[i].fontSize = 27;

            // 현재 인벤토리의 i번 배열값에 무엇이 들어있는 여부를 판단함
            if (items[i] != null)
            {
                itemNames[i].text = items[i].itemName;
            }
        }
    }

    void JPN()
    {
        english = false;
        japanese = true;

        // Empty slots keep their current text, and filled slots switch to the Japanese name.
        for (int i = 0; i < items.Length; i++)
        {
            itemNames[i].font = fontJPN;
            itemNames[i].fontSize = 22;

            // 현재 인벤토리의 i번 배열값에 무엇이 들어있는 여부를 판단함
            if (items[i] != null)
            {
                itemNames[i].text = items[i].itemName_JPN;
            }
        }
    }
}
