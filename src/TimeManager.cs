/*
 * Controls Time.timeScale for slow motion and pausing; pausing stores the current scale and mutes
 * audio so resuming can restore both.
 */
using UnityEngine;
using System.Collections;

public class TimeManager : MonoBehaviour
{
	private CanvasManager canvasS;
	private int currentSceneID;

	public float currentTimeScale;

	void Awake()
	{
		currentSceneID = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

		// The canvas manager is looked up in every scene except build index 15.
		if (currentSceneID != 15)
		{
			canvasS = GameObject.FindWithTag("CanvasManager").GetComponent<CanvasManager>();
		}
	}

	public void StartSlowMotion()
	{
		canvasS.SlowMotionOn();
		StartCoroutine("SlowMotion");
	}
	IEnumerator SlowMotion()
	{
		// Uses scaled time before slowing to 0.2; the off coroutine uses realtime, since at 0.2 a
		// scaled one-second wait would take five real seconds.
		yield return new WaitForSeconds(1);

		Time.timeScale = 0.2f;
	}

	public void EndSlowMotion()
	{
		StartCoroutine("SlowMotionOff");
	}
	IEnumerator SlowMotionOff()
	{
		yield return new WaitForSecondsRealtime(1);

		Time.timeScale = 1;
		canvasS.SlowMotionOff();
	}

	public void SetTimeScaleToOne()
	{
		Time.timeScale = 1;
	}

	public void SetTimeScaleZero()
	{
		currentTimeScale = Time.timeScale;

		AudioPlayer.instance.VolumeToZero();
		AudioPlayer.instance.BGMVolumeToZero();

		Time.timeScale = 0;
	}
	public void SetTimeScaleBack()
	{
		AudioPlayer.instance.VolumeToCurrentLevel();
		AudioPlayer.instance.BGMVolumeToCurrentLevel();

		Time.timeScale = currentTimeScale;
	}
}
