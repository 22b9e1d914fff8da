using UnityEngine;

/// <summary>
/// Deactivates its own GameObject in Start, which runs once when the object is first active.
/// </summary>
public class AutoDisable : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.SetActive(false);
	}
}
