using UnityEngine;

/// <summary>
/// The slot machine scene: its interstitial and the screen that waits for credits.
/// </summary>
public class SlotModeManager : MonoBehaviour
{
	public static SlotModeManager instance;

	// Spins since the game started.
	public static int count;

	public Cross.Android.Ad.AdController interstital;

	// UpdateTimer2's screen, shown when there is no credit to bet
	public GameObject noCoinWindow;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		noCoinWindow.SetActive(SaveData2.instance.data.point2 <= 0);
	}

	void Update()
	{
		// The last credit can go in play; the window's UpdateTimer2 loads Slot again once credits come back.
		if(SaveData2.instance.data.point2 <= 0)
		{
			noCoinWindow.SetActive(true);
		}
	}
}
