/*
 * Loads the Title scene through SceneManager2 once, on the second Update frame.
 */
using UnityEngine;
using Cross.Android;

public class StartManager : MonoBehaviour
{
	int frame;
	
	void Start()
	{
	}

	void Update()
	{
		frame++;
		if (frame == 2)
		{
			SceneManager2.instance.Load("Title");
		}
	}
}
