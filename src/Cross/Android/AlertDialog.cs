/*
 * Sends a request for a native dialog through the AndroidBase bridge. The Paramater overload of
 * Show unpacks each of the three optional buttons into a text, a target GameObject, a method and a
 * value, using empty strings and null for any button that is absent. It then forwards everything
 * to the flat overload. That overload stops early when Skip is set or no Java object exists.
 * Otherwise it joins the extra params into one underscore-separated string, passes GameObjects by
 * name and calls the Java "show" method, ignoring any exception.
 */
using System;
using UnityEngine;

namespace Cross.Android {
	public class AlertDialog : AndroidBase<AlertDialog> {
		/// <summary>
		/// Overrides the class name that the base class is given, using a fully qualified Java
		/// class name.
		/// </summary>
		protected override string ClassName { get { return "com.obveza.utility.Dialog"; } }

		[Serializable]
		public class Paramater {
			/// <summary>
			/// Show sends the icon as its enum's int value, so the values of R.drawable are what
			/// reach the Java side.
			/// </summary>
			[SerializeField] R.drawable icon = R.drawable.ic_dialog_alert;
			[SerializeField] string title = string.Empty;
			[SerializeField] string message = string.Empty;
			[SerializeField] Button positiveButton;
			[SerializeField] Button neutralButton;
			[SerializeField] Button negativeButton;
			/// <summary>
			/// This field lacks SerializeField, so Unity does not store it with the other fields.
			/// It is set only through the constructor.
			/// </summary>
			object[] @params;

			public Paramater() {}
			public Paramater(R.drawable icon, string title, string message, Button positiveButton, Button neutralButton, Button negativeButton, params object[] @params) {
				this.icon = icon;
				this.title = title;
				this.message = message;
				this.positiveButton = positiveButton;
				this.neutralButton = neutralButton;
				this.negativeButton = negativeButton;
				this.@params = @params;
			}

			public R.drawable Icon { get { return icon; } }
			public string Title { get { return title; } }
			public string Message { get { return message; } }
			public Button PositiveButton { get { return positiveButton; } }
			public Button NeutralButton { get { return neutralButton; } }
			public Button NegativeButton { get { return negativeButton; } }
			public object[] Params { get { return @params; } }

			[Serializable]
			public class Button {
				[SerializeField] string text = string.Empty;
				/// <summary>
				/// Only this object's name crosses to Java; a null object is sent as an empty
				/// string.
				/// </summary>
				[SerializeField] GameObject gameObject;
				[SerializeField] string method = string.Empty;
				[SerializeField] string value = string.Empty;
				public Button() {}
				public Button(string text, GameObject gameObject, string method, string value) {
					this.text = text;
					this.gameObject = gameObject;
					this.method = method;
					this.value = value;
				}

				public string Text { get { return text; } }
				public GameObject GameObject { get { return gameObject; } }
				public string Method { get { return method; } }
				public string Value { get { return value; } }
			}
		}

		public AlertDialog() : base() {}
		public static void Show(Paramater paramater) {
			// A null parameter shows nothing and raises no error.
			if(paramater == null) return;

			string positiveText = string.Empty;
			string neutralText = string.Empty;
			string negativeText = string.Empty;

			GameObject positiveGameObject = null;
			GameObject neutralGameObject = null;
			GameObject negativeGameObject = null;

			string positiveMethod = string.Empty;
			string neutralMethod = string.Empty;
			string negativeMethod = string.Empty;

			string positiveValue = string.Empty;
			string neutralValue = string.Empty;
			string negativeValue = string.Empty;

			// One variable is reused for all three buttons; each null check leaves that button's
			// empty defaults in place.
			Paramater.Button button = null;
			button = paramater.PositiveButton;
			if(button != null) {
				positiveText = button.Text;
				positiveGameObject = button.GameObject;
				positiveMethod = button.Method;
				positiveValue = button.Value;
			}
			button = paramater.NeutralButton;
			if(button != null) {
				neutralText = button.Text;
				neutralGameObject = button.GameObject;
				neutralMethod = button.Method;
				neutralValue = button.Value;
			}
			button = paramater.NegativeButton;
			if(button != null) {
				negativeText = button.Text;
				negativeGameObject = button.GameObject;
				negativeMethod = button.Method;
				negativeValue = button.Value;
			}

			Show((int)paramater.Icon, paramater.Title, paramater.Message, positiveText, positiveGameObject, positiveMethod, positiveValue, neutralText, neutralGameObject, neutralMethod, neutralValue, negativeText, negativeGameObject, negativeMethod, negativeValue, paramater.Params);
		}
		public static void Show(int icon, string title, string message, string positiveText, GameObject positiveGameObject, string positiveMethod, string positiveValue, string neutralText, GameObject neutralGameObject, string neutralMethod, string neutralValue, string negativeText, GameObject negativeGameObject, string negativeMethod, string negativeValue, params object[] @params) {
			// Both guards come from AndroidBase and return silently, so callers get no sign that
			// nothing was shown.
			if(Skip) return;
			if(!ExistAndroidJavaObject) return;

			string parameter = string.Empty;
			// A null entry adds a bare "_", and any later entry adds "_" before itself. For
			// example, {3, null, "a"} gives "3", then "3_", then "3__a". Likewise {null, 5} gives
			// "__5".
			if(@params != null && @params.Length > 0) {
				for(int i = 0, iLen = @params.Length;i < iLen;i++) {
					if(@params[i] == null) parameter += "_";
					else if(string.IsNullOrEmpty(parameter)) parameter += @params[i].ToString();
					else parameter += "_" + @params[i].ToString();
				}
			}
			// Any failure in the Java call is swallowed, so the dialog simply does not appear.
			try {
				Call("show", icon, title, message, positiveText, positiveGameObject == null ? string.Empty : positiveGameObject.name, positiveMethod, positiveValue, neutralText, neutralGameObject == null ? string.Empty : neutralGameObject.name, neutralMethod, neutralValue, negativeText, negativeGameObject == null ? string.Empty : negativeGameObject.name, negativeMethod, negativeValue, parameter);
			} catch {}
		}
	}
}
