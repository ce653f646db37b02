/*
 * Runs in the loading scene: it reads sceneToOpen from GameManager, resets flags and time scale,
 * and for most targets rebuilds or keeps the inventory, updates checkpoints and unlocked scenes
 * and saves, then loads the target once the audio player reports its reset is ready.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneManager : MonoBehaviour
{
	private Inventory inventoryS;
	private TimeManager timeManagerS;
	private Animator inventoryAnim;

	public int sceneToLoad;
	public ItemList itemList;

	void Awake()
	{
		inventoryS = GameObject.FindWithTag("Inventory").GetComponent<Inventory>();
		timeManagerS = GameObject.FindWithTag("LevelManager").GetComponent<TimeManager>();
		inventoryAnim = GameObject.FindWithTag("Inventory").GetComponent<Animator>();
	}

	void Start()
	{
		inventoryAnim.SetBool("inactive", true);
		inventoryAnim.SetBool("fadeOut", false);

		sceneToLoad = GameManager.instance.sceneToOpen;

		GameManager.instance.ResetAllBooleans();

		if (Time.timeScale != 1)
		timeManagerS.SetTimeScaleToOne();

		// Scenes 1 and 14 skip all inventory, checkpoint and save work and are just loaded.
		if (sceneToLoad != 1 && sceneToLoad != 14)
		{
			// When ResetInventory is set, the inventory is emptied and refilled with that scene's
			// starting items, checkpoints are cleared, and the flag is cleared so this happens
			// once.
			if (GameManager.instance.ResetInventory)
			{
				inventoryS.ResetInventory();

				if (sceneToLoad == 4)
				BabyRoomAddItem();

				if (sceneToLoad == 7)
				AdvanceAddItem();

				if (sceneToLoad == 8)
				LandmarkAddItem();

				if (sceneToLoad == 9)
				Battlefield01AddItem();

				//because 10 and 11 are the same scene
				if (sceneToLoad == 10)
				Battlefield02AddItem();

				if (sceneToLoad == 11)
				Battlefield02AddItem();

				if (sceneToLoad == 12)
				ReconcileAddItem();

				GameManager.instance.checkPoints.Clear();
				GameManager.instance.ResetInventory = false;
			}

			else
			{
				inventoryS.ResetOnlyItemSelection();
			}

			// Moving to a different scene index than the saved one drops the old checkpoints;
			// reloading the same scene keeps them.
			if (GameManager.instance.systemInfo["sceneIndex"] != sceneToLoad)
			{
				GameManager.instance.systemInfo["sceneIndex"] = sceneToLoad;
				GameManager.instance.checkPoints.Clear();
			}

			// SceneStarted is added at most once, even when checkpoints were kept.
			if (!GameManager.instance.checkPoints.Contains(CheckPoints.SceneStarted.ToString()))
			GameManager.instance.checkPoints.Add(CheckPoints.SceneStarted.ToString());

			if (!GameManager.instance.scenesUnlocked.Contains(sceneToLoad))
			GameManager.instance.scenesUnlocked.Add(sceneToLoad);

			GameManager.instance.Save();
		}

		// Unloads unused assets and forces a garbage collection before the next scene loads.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		StartCoroutine("SceneChange");
	}
	IEnumerator SceneChange()
	{
		while (!AudioPlayer.instance.audioResetReady)
		yield return null;

		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneToLoad);
	}

	/// <summary>
	/// Each helper adds fixed entries of itemList.Items by index, so the list must hold at least 18
	/// items.
	/// </summary>
	void BabyRoomAddItem()
	{
		inventoryS.AddItem(itemList.Items[8]);
		inventoryS.AddItem(itemList.Items[10]);
	}
	void AdvanceAddItem()
	{
		inventoryS.AddItem(itemList.Items[13]);
		inventoryS.AddItem(itemList.Items[5]);
		inventoryS.AddItem(itemList.Items[17]);
		inventoryS.AddItem(itemList.Items[14]);
	}
	void LandmarkAddItem()
	{
		inventoryS.AddItem(itemList.Items[12]);
		inventoryS.AddItem(itemList.Items[14]);
		inventoryS.AddItem(itemList.Items[2]);
	}
	void Battlefield01AddItem()
	{
		inventoryS.AddItem(itemList.Items[12]);
		inventoryS.AddItem(itemList.Items[2]);
		inventoryS.AddItem(itemList.Items[11]);
	}
	void Battlefield02AddItem()
	{
		inventoryS.AddItem(itemList.Items[12]);
		inventoryS.AddItem(itemList.Items[3]);
		inventoryS.AddItem(itemList.Items[7]);
	}
	void ReconcileAddItem()
	{
		inventoryS.AddItem(itemList.Items[12]);
		inventoryS.AddItem(itemList.Items[3]);
	}
}
