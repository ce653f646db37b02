using UnityEngine;

/// <summary>
/// Moves one shared circle to each left click and replays its animation. By default, Unity also
/// reports the first touch as mouse button 0.
/// </summary>
public class TouchEffect : MonoBehaviour
{
    public GameObject touchCircle;

    Animator anim;          // Touch Circle의 Animator
    Vector3 touchPos;       // 객체를 실체화시킬 좌표를 담는 곳
    public bool touched;    // Time.timeScale = 0 등으로 인해 클릭에도 객체가 실체화되지 않는 현상 방지를 위한 변수

    void Awake()
    {
        anim = touchCircle.GetComponent<Animator>();
    }

    void Update()
    {
        // PC 이벤트
        if (Input.GetMouseButtonDown(0))
        {
            touched = false;

            if (!touched)            // 순차적으로 여러 개로 분리될 경우 하지 말라는 설정
            {
                // 터치 좌표 불러오기
                touchPos = Input.mousePosition;
                // ScreenToWorldPoint takes z as the distance from the camera, so the circle is
                // placed 10 units in front of it.
                touchPos.z = 10;

                // 터치한 좌표로 객체 실체화
                touchCircle.transform.position = Camera.main.ScreenToWorldPoint(touchPos);
                touchCircle.transform.rotation = touchCircle.transform.rotation;
                anim.SetTrigger("play");

                touched = true;
            }
        }
    }
}
