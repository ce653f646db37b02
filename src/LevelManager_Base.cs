/*
 * Base for level managers: Awake finds the splash and main-menu controllers, and SceneTransition
 * flags the change and fades the menu, then after two real seconds resets audio and fades the
 * splash, loading build index 15 two seconds later.
 */
using UnityEngine;
using System.Collections;

public class LevelManager_Base : MonoBehaviour
{
	private SplashImageController splashS;
	private PanelMainMenuController mainMenuS;

	[Space(5)]
	[Header("SHOW PENTAGON?")]
	public bool noPentagon;

	[Header("ANY CHECKPOINT CLEARANCE?")]
	[Space(5)]
	public CheckPoints[] checkpointsToClear;

	/// <summary>
	/// Overrides in the shown subclasses call this after setting sceneToOpen.
	/// </summary>
	protected virtual void Awake()
	{
		splashS = GameObject.FindWithTag("SplashImage").GetComponent<SplashImageController>();
		mainMenuS = GameObject.FindWithTag("MainMenu").GetComponent<PanelMainMenuController>();
	}

	public void SceneTransition()
	{
		GameManager.instance.sceneIsChanging = true;
		mainMenuS.FadeOut();
		StartCoroutine("FadeOut");
	}
	IEnumerator FadeOut()
	{
		yield return new WaitForSecondsRealtime(2);

		AudioPlayer.instance.ResetAllAudio();
		splashS.FadeOut();

		yield return new WaitForSecondsRealtime(2);

		UnityEngine.SceneManagement.SceneManager.LoadScene(15);
	}
}
