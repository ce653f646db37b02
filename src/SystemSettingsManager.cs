using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Switches the language through static events and stores the language and volume choices.
/// </summary>
public class SystemSettingsManager : MonoBehaviour
{
    SystemSoundControl systemSoundS;

    public TextAsset tAsset_ENG;               // 영어 텍스트 불러오기
    public TextAsset tAsset_JPN;               // 일본어 텍스트 불러오기

    public Font fontENG;                       // 영어 시스템 폰트
    public Font fontJPN;                       // 일본어 시스템 폰트

    public string[] engTexts;                  // 영어 TextAssets를 담을 배열
    public string[] jpnTexts;                  // 일본어 TextAssets를 담을 배열

    Slider bgmSlider;                          // BGM 조절 슬라이드
    Slider sfxSlider;                          // SFX 조절 슬라이드

    // 이벤트 생성
    public static event ClickAction OnENG;
    public static event ClickAction OnJPN;

    void Awake()
    {
        // 초기 설정 창에는 적용되지 않음
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            // Build index 0 is the initial settings screen. There the audio player and sliders are
            // not looked up, so these references stay null.
            systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();

            bgmSlider = GameObject.FindWithTag("BGMSlider").GetComponent<Slider>();
            sfxSlider = GameObject.FindWithTag("SFXSlider").GetComponent<Slider>();
        }

        engTexts = tAsset_ENG.text.Split('\n');
        jpnTexts = tAsset_JPN.text.Split('\n');
    }

    void Start()
    {
        // 초기 설정 창에는 적용되지 않음
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            // Requires bgmVol and sfxVol entries in GameManager.volume, because a missing key
            // throws.
            bgmSlider.value = GameManager.instance.volume["bgmVol"];
            sfxSlider.value = GameManager.instance.volume["sfxVol"];
        }
    }

    #region 시스템 설정 적용
    // 선택 사운드 (Windows/Android) - 각 버튼에 OnClick으로 적용
    public void SwitchToENG()
    {
        // 초기 설정 창에서는 버튼 사운드 재생 X
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            systemSoundS.PlayButtonSound();
        }

        // 이벤트 위치 전달
        if (OnENG != null)
        {
            // With no subscribers, the choice is neither applied nor saved. The handlers run
            // before the value is stored.
            OnENG();

            // 0 stands for English and 1 for Japanese. The readers treat any value other than 1 as
            // English.
            GameManager.instance.systemInfo["language"] = 0;
            GameManager.instance.Save();
        }
    }

    // 선택 사운드 (Windows/Android)
    public void SwitchToJPN()
    {
        // 초기 설정 창에서는 버튼 사운드 재생 X
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            systemSoundS.PlayButtonSound();
        }

        // 이벤트 위치 전달
        if (OnJPN != null)
        {
            OnJPN();

            GameManager.instance.systemInfo["language"] = 1;
            GameManager.instance.Save();
        }
    }
    #endregion

    #region System Volume
    public void VolumeBGMSave()
    {
        // The sliders are assigned only outside scene 0.
        GameManager.instance.volume["bgmVol"] = bgmSlider.value;
        GameManager.instance.Save();
    }

    public void VolumeSFXSave()
    {
        GameManager.instance.volume["sfxVol"] = sfxSlider.value;
        GameManager.instance.Save();
    }
    #endregion

    // 이벤트에 이용할 노출 가능한 추상 메소드
    public delegate void ClickAction();
}
