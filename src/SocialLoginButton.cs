using UnityEngine;

public class SocialLoginButton : MonoBehaviour
{

    public GameObject facebookActive;

    public UILabel facebookLabel;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Label is reset every frame so a language change shows without reopening.
        facebookLabel.text = MainManager.instance.GetLanguageIsJapanese(true) ? "友達招待" : "Invitation";
    }
}
