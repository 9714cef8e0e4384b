using UnityEngine;

public class RouletteTarget : MonoBehaviour
{

    public GameObject itemObject;
    public UISprite itemSprite;
    public UILabel itemNum;
    public UISprite frameSprite;
    Vector3 rot = new Vector3();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Resets world rotation every frame so item icons stay upright while the board spins.
        itemObject.gameObject.transform.eulerAngles = Vector3.zero;
    }
}
