using UnityEngine;

public class PanelPlayerControlController : MonoBehaviour {

	// references to outside scripts:
	private PlayerControl playerS;

	// Use this for initialization
	void Awake () {
	
		playerS = GameObject.FindWithTag ("Player").GetComponent <PlayerControl>();
	
	}

	/// <summary>
	/// Returns the player to idle only while walking left or right. Otherwise it does nothing.
	/// </summary>
	public void ResetPlayer(){

		if(playerS.walkLeft || playerS.walkRight){
		
			playerS.Idle ();
		
		}

	}

}
