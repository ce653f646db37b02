/*
 * Adds an inventory item when PickupTheItem is called, records its checkpoint once and saves, and
 * for Deactivate pickups grows and fades the listed objects over one second before deactivating
 * them. On Start the object hides itself if its checkpoint is already saved, unless
 * dontDestroyAfterSave is set. When a Player-tagged object exists at Awake, Update enables the
 * EventTrigger only while the player is within 2.5 units horizontally.
 */
using UnityEngine;

public class Initiator_ItemPickup : MonoBehaviour
{
	//call this whenever an item needs to be added to the inventory
	//as well as destroying the gameobject that the item is stored in
	//or just have it disappear from view

	private Inventory inventoryS;

	private HintManager hintManagerS;
	private SystemSoundControl systemSoundS;

	public PType pickupType;

	[Space(10)]
	public Item itemToPickup;

	[Space(5)]
	public GameObject[] objToDisappear;

	private SpriteRenderer[] rends;
	private Vector3[] objOriginalSize;
	private float lerpTime;
	private float currentLerpTime;

	public bool disappear;
	public bool clicked;

	[Header("SELECT CHECKPOINT TO SAVE")]
	[Space(5)]
	[Space(5)]
	public CheckPoints checkpointToSave;

	[Space(5)]
	[Header("KEEP ACTIVE AFTER SAVE?")]
	public bool dontDestroyAfterSave;

	private GameObject player;
	public Vector3 playerPos;

	public float distance;

	public bool playerExists;

	private UnityEngine.EventSystems.EventTrigger eventTrigger;

	void Awake()
	{
		inventoryS = GameObject.FindWithTag("Inventory").GetComponent<Inventory>();

		hintManagerS = GameObject.FindWithTag("HintManager").GetComponent<HintManager>();
		systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();

		// rends and objOriginalSize are indexed in parallel with objToDisappear; every listed
		// object needs a SpriteRenderer, since Update writes rends[i].color.
		rends = new SpriteRenderer[objToDisappear.Length];
		objOriginalSize = new Vector3[objToDisappear.Length];

		for (int i = 0; i < objToDisappear.Length; i++)
		rends[i] = objToDisappear[i].GetComponent<SpriteRenderer>();

		for (int i = 0; i < objToDisappear.Length; i++)
		objOriginalSize[i] = objToDisappear[i].transform.localScale;

		// playerExists is fixed here; without a Player-tagged object the trigger is never toggled
		// and Update skips the distance check.
		if (GameObject.FindWithTag("Player") != null)
		{
			player = GameObject.FindWithTag("Player");
			playerExists = true;

			eventTrigger = GetComponent<UnityEngine.EventSystems.EventTrigger>();
		}
		
		// The grow-and-fade lasts lerpTime seconds, here one second.
		lerpTime = 1;
	}

	void Start()
	{
		//if this object has a checkpoint set in it, and that checkpoint is currently saved
		//destroy the game object
		if (!dontDestroyAfterSave)
		{
			if (GameManager.instance.checkPoints.Contains(checkpointToSave.ToString()))
			{
				if (this.gameObject.activeSelf)
				this.gameObject.SetActive(false);
			}
		}
	}

	public void PickupTheItem()
	{
		if (playerExists)
		{
			// clicked makes the pickup run once per object: a second call adds nothing and plays
			// no sound.
			if (!clicked)
			{
				systemSoundS.PlayItemPickupSound();

				//call add item function
				inventoryS.AddItem(itemToPickup);

				// The save and the hint update happen only the first time this checkpoint is
				// recorded, and never for a pickup left at SelectCheckpoint.
				if (checkpointToSave != CheckPoints.SelectCheckpoint && !GameManager.instance.checkPoints.Contains(checkpointToSave.ToString()))
				{
					GameManager.instance.checkPoints.Add(checkpointToSave.ToString());

					GameManager.instance.Save();
					hintManagerS.UpdateHintID();
				}

				switch (pickupType)
				{
					// Deactivate starts the fade in Update; KeepActive leaves the objects as they
					// are.
					case PType.Deactivate: disappear = true; break;
					case PType.KeepActive: break;
				}

				clicked = true;
			}
		}

		else
		{
			if (!clicked)
			{
				systemSoundS.PlayItemPickupSound();

				//call add item function
				inventoryS.AddItem(itemToPickup);

				if (checkpointToSave != CheckPoints.SelectCheckpoint && !GameManager.instance.checkPoints.Contains(checkpointToSave.ToString()))
				{
					GameManager.instance.checkPoints.Add(checkpointToSave.ToString());

					GameManager.instance.Save();
					hintManagerS.UpdateHintID();
				}

				switch (pickupType)
				{
					case PType.Deactivate: disappear = true; break;
					case PType.KeepActive: break;
				}

				clicked = true;
			}
		}
	}

	void Update()
	{
		if (disappear)
		{
			currentLerpTime += Time.deltaTime;
			// lerp runs from 0 to 1 over lerpTime; after 0.5 s with lerpTime 1 it is 0.5, so the
			// scale is 1.25 times the original.
			float lerp = currentLerpTime / lerpTime;

			// Once past the end, the objects are deactivated in the same frame as the final scale
			// and alpha step below.
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				disappear = false;

				for (int i = 0; i < objToDisappear.Length; i++)
				objToDisappear[i].SetActive(false);
			}

			for (int i = 0; i < objToDisappear.Length; i++)
			{
				objToDisappear[i].transform.localScale = Vector3.Lerp(objOriginalSize[i], objOriginalSize[i] * 1.5f, lerp);
				rends[i].color = new Color(rends[i].color.r, rends[i].color.g, rends[i].color.b, Mathf.Lerp(rends[i].color.a, 0, lerp));
			}
		}

		if (playerExists)
		{
			playerPos = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
			// Only x is compared, so height differences never affect reach.
			distance = Mathf.Abs(transform.position.x - player.transform.position.x);

			if (distance < 2.5f)
			eventTrigger.enabled = true;

			else
			eventTrigger.enabled = false;
		}
	}

	public enum PType
	{
		Deactivate, KeepActive
	}
}
