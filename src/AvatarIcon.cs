/*
 * One avatar icon: a tick follows the saved avatar number every frame, and a new label shows until
 * the icon has been enabled once.
 */
using UnityEngine;

public class AvatarIcon : MonoBehaviour
{
    public UISprite iconSprite;

    public GameObject check;

    public GameObject newLabel;

    public int num;

    private void Start()
    {
    }

    private void OnEnable()
    {
        this.newLabel.SetActive(this.GetNewFlag());
        // This is written after the label is set, so the label shows on this first enable and
        // stays hidden on later ones.
        PlayerPrefs.SetInt("Avatar_" + this.num + "First", 1);
    }

    private void Update()
    {
        this.check.SetActive(this.num == SaveData.instance.data.my_Avatar);
    }

    private void AvatarChange()
    {
        SaveData.instance.data.my_Avatar = this.num;
        this.newLabel.SetActive(this.GetNewFlag());
    }

    public bool GetNewFlag()
    {
        return PlayerPrefs.GetInt("Avatar_" + this.num + "First", 0) == 0 && this.num != 1 && this.num != SaveData.instance.data.my_Avatar;
    }
}
