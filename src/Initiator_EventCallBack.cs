using UnityEngine;
using UnityEngine.Events;

public class Initiator_EventCallBack : MonoBehaviour
{
	//this script sends an event(s) in a certain order to others
	//only triggered by external input (other scripts)
	//mainly used to trigger animations from the same or different gameobject

	public UnityEvent[] eventCallBacks;

	void Awake()
	{
		//if no event is set, auto crate one so that no error will trigger
		for (int i = 0; i < eventCallBacks.Length; i++)
		{
			// Empty slots get an empty UnityEvent, so invoking them does nothing. eventID must
			// still be in range.
			if (eventCallBacks[i] == null)
			eventCallBacks[i] = new UnityEvent();
		}
	}

	public void CallBackEvent(int eventID)
	{
		eventCallBacks[eventID].Invoke();
	}
}
