using UnityEngine;

public class SyncleActive : MonoBehaviour {

	public GameObject targetobject,copyobject;
	
	// Update is called once per frame
	void Update () {
		targetobject.SetActive(copyobject.activeSelf);
	}
}
