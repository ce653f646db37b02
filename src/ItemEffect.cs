/*
 * Drives the UI effects of one inventory slot: the item image and name fade in on add, the name
 * fades back out after a second, and a rotating sparkle shows while a hint is active. All fades
 * and waits use unscaled time, so they still run when Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ItemEffect : MonoBehaviour
{
	public Image iImage;
	public Text iName;
	public Image sparkle;

	public bool addItemRunning;
	public bool rotate;

	void Awake()
	{
		// All three start invisible, so later CrossFadeAlpha calls fade up from zero.
		iImage.canvasRenderer.SetAlpha(0);
		iName.canvasRenderer.SetAlpha(0);
		sparkle.canvasRenderer.SetAlpha(0);
	}

	public void AddItemEffect()
	{
		addItemRunning = true;
		StartCoroutine("ItemAddLerp");
	}
	IEnumerator ItemAddLerp()
	{
		//display the image and name of the item
		iImage.CrossFadeAlpha(1, 1, true);
		iName.CrossFadeAlpha(1, 1, true);

		yield return new WaitForSecondsRealtime(1);

		//fade out the name of the item
		iName.CrossFadeAlpha(0, 1, true);
		addItemRunning = false;
	}

	public void DeleteItem()
	{
		iImage.CrossFadeAlpha(0, 0.25f, true);
		iName.CrossFadeAlpha(0, 0.25f, true);
		sparkle.CrossFadeAlpha(0, 0.25f, true);
		StartCoroutine("ItemDeletion");
	}
	IEnumerator ItemDeletion()
	{
		yield return new WaitForSecondsRealtime(0.25f);

		iImage.sprite = null;
		iImage.enabled = false;

		sparkle.enabled = false;
		rotate = false;
	}

	public void StartHintEffect()
	{
		if (addItemRunning)
		{
			// Stopping the add coroutine keeps it from fading the name out while the hint wants it
			// shown.
			StopCoroutine("ItemAddLerp");
			addItemRunning = false;
		}

		sparkle.enabled = true;
		sparkle.CrossFadeAlpha(1, 0.25f, true);

		iName.CrossFadeAlpha(1, 0.25f, true);

		rotate = true;
	}
	public void EndHintEffect()
	{
		sparkle.CrossFadeAlpha(0, 0.25f, true);
		iName.CrossFadeAlpha(0, 0.25f, true);

		sparkle.enabled = false;
		rotate = false;
	}

	void Update()
	{
		// Rotates 30 degrees per real second.
		if (rotate)
		sparkle.transform.Rotate(Vector3.forward * Time.unscaledDeltaTime * 30);
	}

	public void ResetInventory()
	{
		sparkle.enabled = false;
		rotate = false;
	}

	public void ResetSelection()
	{
		sparkle.canvasRenderer.SetAlpha(0);
		iName.canvasRenderer.SetAlpha(0);

		sparkle.enabled = false;
		rotate = false;
	}
}
