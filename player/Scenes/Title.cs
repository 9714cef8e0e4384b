// The host's part: the Title scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildTitle()
		{
			Add<TitleManager>(Root("TitleManager"));
			GameObject ad = Root("TitleAdOpner");
			Add<TitleAdOpner>(ad).adController = Add<Cross.Android.Ad.AdController>(Child(ad, "adController"));
			// The quit button asks in the device's dialog; its yes calls Positive on the button.
			Add<Cross.Android.AndroidButtonDialogQuitCustom>(Root("quitButton"));
		}
	}
}
