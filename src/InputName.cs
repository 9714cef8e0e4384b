using UnityEngine;

public class InputName : MonoBehaviour 
{
	/// <summary>
	/// Despite its name, this is the label that gets written every frame.
	/// </summary>
	public UILabel textMesh;
	public UILabel uiLabel;

	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateInput();
	}

	private void UpdateInput()
	{
		textMesh.text = uiLabel.text;
	}
}
