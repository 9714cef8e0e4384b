// The host's part: the device-change window of the map's settings (DeviceChangeCode with its three windows).
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The entry form (invitation id and code, sent by its executeButton), the issued code and the error message, each in its
		/// own window; the labels sit inside the window that shows them.
		/// </summary>
		static void BuildDeviceChange(GameObject parent)
		{
			GameObject go = parent == null ? Root("DeviceChangeCode") : Child(parent, "DeviceChangeCode");
			var change = Add<DeviceChangeCode>(go);

			change.changeWindow = Window(go, "changeWindow");
			GameObject form = change.changeWindow.window;
			change.uiInputInvitationCode = Add<UIInput>(Child(form, "uiInputInvitationCode"));
			change.uiInputChangeCode = Add<UIInput>(Child(form, "uiInputChangeCode"));
			change.exampleInvitationLabel = Add<UILabel>(Child(form, "exampleInvitationLabel"));
			change.exampleChangeLabel = Add<UILabel>(Child(form, "exampleChangeLabel"));
			SettingsButton(form, "executeButton", go, "DeviceExecuteDeviceChange");

			change.codeWindow = Window(go, "codeWindow");
			GameObject code = change.codeWindow.window;
			change.invitationCodeLabel = Add<UILabel>(Child(code, "invitationCodeLabel"));
			change.changeCodeLabel = Add<UILabel>(Child(code, "changeCodeLabel"));
			change.expirationDateDesLabel = Add<UILabel>(Child(code, "expirationDateDesLabel"));
			change.expirationDateLabel = Add<UILabel>(Child(code, "expirationDateLabel"));

			change.invitaionDesLabelList = new List<UILabel>() { Add<UILabel>(Child(form, "invitationDesLabel")), Add<UILabel>(Child(code, "invitationDesLabel")) };
			change.changeDesLabelList = new List<UILabel>() { Add<UILabel>(Child(form, "changeDesLabel")), Add<UILabel>(Child(code, "changeDesLabel")) };

			change.errorWindow = Window(go, "errorWindow");
			change.errorLabel = Add<UILabel>(Child(change.errorWindow.window, "errorLabel"));
		}
	}
}
