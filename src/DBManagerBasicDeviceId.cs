using UnityEngine;

public class DBManagerBasicDeviceId : MonoBehaviour
{
	/// <summary>
	/// Static flag is shared by all instances, so only the first object to wake survives scene
	/// loads; later copies destroy themselves.
	/// </summary>
	private static bool objCreated = false;

	// Use this for initialization
	void Awake ()
	{
		if(objCreated == false)
		{
			DontDestroyOnLoad(gameObject);
			objCreated = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnApplicationQuit()
	{
	}
}
