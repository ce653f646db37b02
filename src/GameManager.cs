using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// A persistent singleton that holds settings, progress and inventory, saved to gameInfo.dat under
/// persistentDataPath.
/// </summary>
public class GameManager : MonoBehaviour
{
    // 싱글톤 사용
    public static GameManager instance;

    // 세이브 파일 형식 식별 값
    const int SaveFormatMarker = 0x47444154;

    [Space(15)] public string selectedItemName;    // HintButton 사용 함수에 이용

    public int hintID;                             // 힌트의 squence
    public bool dialogueActive;                    // 대사 중일 때 Item 클릭 방지
    public bool hintInactive;                      // 힌트가 비활성화 됐는지 체크 (Dialogue 후 working)
    public bool inventoryInactive;                 // 인벤토리가 비활성화 됐는지 체크 (TouchArea)
    public bool genericTextActive;                 // 텍스트가 출력 중일 경우
    public bool slowMotionOn;                      // 슬로우 모션 체크 (ask_point 이벤트)
    public bool camZoomOn;                         // Cam_Drag의 초기 Zoom 적용 체크 (ask_point 이벤트)
    public bool camIsInitialZooming;               // Cam_Drag에서 초기 카메라 위치 조정 체크 (ask_point 이벤트)
    public bool sceneIsChanging;                   // 씬 전환 중일 때 FadeEffect가 재적용되지 않도록 체크 (각 씬 스크립트, ExitScene에서 사용)
    public int sceneToOpen;                        // 해금할 씬 (각 씬 스크립트, clear_ 이벤트에서 사용)
    public bool ResetInventory;                    // 인벤토리 초기화 (CheckPoint, ExitScene에서 사용)

    /// <summary>
    /// DialogueManager and Inventory read systemInfo["language"] without checking, and
    /// SystemSettingsManager does the same for volume["bgmVol"] and volume["sfxVol"]. Those keys
    /// must exist before these scripts run.
    /// </summary>
    public Dictionary<string, int> systemInfo = new Dictionary<string, int>();    // 시스템 정보 저장 자료 컨테이너
    public Dictionary<string, float> volume = new Dictionary<string, float>();    // 볼륨 정보 저장 자료 컨테이너
    public List<int> scenesUnlocked = new List<int>();                            // 해금 정보 저장 자료 컨테이너
    
    public List<string> checkPoints = new List<string>();                         // 체크포인트 리스트
    /// <summary>
    /// The key is the item's itemID. The value is the slot index, 0 to 5, given by
    /// Inventory.AddItem.
    /// </summary>
    public Dictionary<int, int> inventory = new Dictionary<int, int>();           // 인벤토리
    // 인벤토리 Value가 음수면 Inactive(미설정 상태), 양수면 Active(사용 중)

    void Awake()
    {
        // 처음 생성했을 경우, 씬이 변경돼도 사라지지 않는 인스턴트를 생성하여 instance에 담음
        if (instance == null)
        {
            // The first instance survives scene loads, and later copies are destroyed.
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        // 기존 정보에 덮어씌우는 인스턴트 생성
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        Load();
    }

    [System.Serializable]
    class GameData
    {
        public Dictionary<string, int> systemInfo;     // language = 시스템 언어, firstPlay = 초기 설정 여부
        public Dictionary<string, float> volume;       // bgmVol = 배경음, sfxVol = 효과음

        public List<int> scenesUnlocked;               // unlockedSceneList와 1대1 대응
        public List<string> checkPoints;               // 현재 스토리 체크포인트
        public Dictionary<int, int> inventory;         // 인벤토리는 


        // Key - 아이템의 ID,    Value - 아이템의 인벤토리 수납 위치
        // Key는 아이템 데이터에, Value는 아이템이 수납된 후 GameManager에서 할당

        public int hintID;

        // 바이너리 파일에 정보 기록
        public void Write(BinaryWriter writer)
        {
            // The field order here is the file format: marker, systemInfo, volume, inventory,
            // scenesUnlocked, checkPoints, hintID. Read must follow the same order, and any new
            // field goes into both methods.
            writer.Write(SaveFormatMarker);

            writer.Write(systemInfo.Count);
            foreach (KeyValuePair<string, int> pair in systemInfo)
            {
                // BinaryWriter prefixes each string with its length, and ReadString reads it back.
                writer.Write(pair.Key);
                writer.Write(pair.Value);
            }

            writer.Write(volume.Count);
            foreach (KeyValuePair<string, float> pair in volume)
            {
                writer.Write(pair.Key);
                writer.Write(pair.Value);
            }

            writer.Write(inventory.Count);
            foreach (KeyValuePair<int, int> pair in inventory)
            {
                writer.Write(pair.Key);
                writer.Write(pair.Value);
            }

            writer.Write(scenesUnlocked.Count);
            foreach (int scene in scenesUnlocked)
            {
                writer.Write(scene);
            }

            writer.Write(checkPoints.Count);
            foreach (string checkPoint in checkPoints)
            {
                // A null checkpoint is written as an empty string, because
                // BinaryWriter.Write(string) rejects null.
                writer.Write(checkPoint ?? string.Empty);
            }

            writer.Write(hintID);
        }

        // 바이너리 파일에서 정보 읽기, 형식이 다르면 null
        public static GameData Read(BinaryReader reader)
        {
            // Only a file under 4 bytes or a different marker returns null. A file cut off later
            // makes BinaryReader throw EndOfStreamException.
            if (reader.BaseStream.Length < 4 || reader.ReadInt32() != SaveFormatMarker)
            {
                return null;
            }

            GameData gData = new GameData();

            gData.systemInfo = new Dictionary<string, int>();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string key = reader.ReadString();
                // This uses indexer assignment, so a repeated key keeps the last value instead of
                // throwing.
                gData.systemInfo[key] = reader.ReadInt32();
            }

            gData.volume = new Dictionary<string, float>();
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string key = reader.ReadString();
                gData.volume[key] = reader.ReadSingle();
            }

            gData.inventory = new Dictionary<int, int>();
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                gData.inventory[key] = reader.ReadInt32();
            }

            gData.scenesUnlocked = new List<int>();
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                gData.scenesUnlocked.Add(reader.ReadInt32());
            }

            gData.checkPoints = new List<string>();
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                gData.checkPoints.Add(reader.ReadString());
            }

            gData.hintID = reader.ReadInt32();
            return gData;
        }
    }

    // 정보 저장 함수. 빈칸 바꾸면 처음부터 시작
    public void Save()
    {
        // File.Create truncates any existing save before writing.
        FileStream file = File.Create(Application.persistentDataPath + "/gameInfo.dat");

        // 바이너리 파일 생성
        GameData gData = new GameData();

        // 정보 초기화
        gData.systemInfo = systemInfo;
        // These are the live collections, not copies, and Write serializes them directly.
        gData.volume = volume;
        gData.inventory = inventory;
        gData.scenesUnlocked = scenesUnlocked;
        gData.checkPoints = checkPoints;
        gData.hintID = hintID;

        BinaryWriter writer = new BinaryWriter(file);
        gData.Write(writer);
        writer.Flush();
        file.Close();
    }

    // 정보를 불러오는 함수
    public void Load()
    {
        // 저장 경로인 Address에 해당 Data가 있는지
        if (File.Exists(Application.persistentDataPath + "/gameInfo.dat"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/gameInfo.dat", FileMode.Open);

            // 바이너리 파일 읽기
            BinaryReader reader = new BinaryReader(file);
            GameData gData;
            try
            {
                gData = GameData.Read(reader);
            }
            finally
            {
                // A file cut short throws from Read. It is closed all the same, so Save can
                // write it again.
                file.Close();
            }

            // 정보 불러옴
            if (gData != null)
            {
                // On success the fields point to new collections read from the file, so references
                // taken before Load do not see later changes. With no file or a wrong marker, the
                // current values stay.
                systemInfo = gData.systemInfo;
                volume = gData.volume;
                inventory = gData.inventory;
                scenesUnlocked = gData.scenesUnlocked;
                checkPoints = gData.checkPoints;
                hintID = gData.hintID;
            }
        }
    }

    // 게임 정보 초기화
    public void Reset()
    {
        // Clear keeps the same collection instances. hintID is not touched and is saved as it is.
        systemInfo.Clear();
        volume.Clear();
        scenesUnlocked.Clear();
        checkPoints.Clear();
        inventory.Clear();

        Save();
    }

    // Boolean 정보 초기화. 씬 전환 시 일부 Boolean 정보 오류 초기화
    public void ResetAllBooleans()
    {
        // This resets hintID in memory only, and the value on disk changes at the next Save.
        // camIsInitialZooming, sceneToOpen and ResetInventory are not reset here.
        hintID = 0;
        hintInactive = false;
        inventoryInactive = false;
        dialogueActive = false;
        genericTextActive = false;
        slowMotionOn = false;
        camZoomOn = false;
        sceneIsChanging = false;
    }
}
