/*
 * Quit-dialog button whose Positive handler delegates application shutdown to
 * MainManager.instance.ApplicationQuit.
 */
using UnityEngine;
using Cross;

//ポップアップ内の「終了する」ボタンに仕込んでおくだけ
namespace Cross.Android
{
    [ExecuteInEditMode]
    public class AndroidButtonDialogQuitCustom : AndroidButtonDialogQuit
    {
        void Positive()
        {
            MainManager.instance.ApplicationQuit();
        }
    }
}
