/*
 * Clicking sends CallbackMethodName as a message to NotifyTo, if one is set.
 */
using UnityEngine;

public class SimpleButton : MonoBehaviour {

	public GameObject NotifyTo;
	public string CallbackMethodName;
	
	protected virtual void OnClick() {
		if( NotifyTo != null ) {
			NotifyTo.SendMessage( CallbackMethodName );
		}
	}
}
