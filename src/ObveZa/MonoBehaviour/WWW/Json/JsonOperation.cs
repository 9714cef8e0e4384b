using System;
using System.Collections;
using LitJson;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// One request to the game server: Start posts the key/value pairs as a form, then calls success
	/// or failure, then finally, each with this operation.
	/// </summary>
	public class JsonOperation
	{
		private string url;
		private object[] keyValues;
		private Action<JsonOperation> success;
		private Action<JsonOperation> failure;
		private Action<JsonOperation> @finally;

		// サーバーの応答
		private string text;

		public JsonOperation(string url, object[] keyValues, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			this.url = url;
			this.keyValues = keyValues ?? new object[0];
			this.success = success;
			this.failure = failure;
			this.@finally = @finally;
		}

		public void Start()
		{
			Global.mono.StartCoroutine(Send());
		}

		private IEnumerator Send()
		{
			UnityEngine.WWWForm form = new UnityEngine.WWWForm();
			// A pair whose value is null is left out of the form.
			for(int i = 0; i + 1 < keyValues.Length; i += 2)
			{
				if(keyValues[i] != null && keyValues[i + 1] != null)
				{
					form.AddField(keyValues[i].ToString(), keyValues[i + 1].ToString());
				}
			}

			UnityEngine.WWW www = new UnityEngine.WWW(url, form);
			while(!www.isDone)
			{
				yield return null;
			}

			if(string.IsNullOrEmpty(www.error))
			{
				text = www.text;
				if(success != null) success(this);
			}
			else
			{
				UnityEngine.Debug.Log("JsonOperation " + url + " : " + www.error);
				if(failure != null) failure(this);
			}

			if(@finally != null) @finally(this);
		}

		/// <summary>
		/// The answer mapped onto T; default when there is no answer or it does not fit T.
		/// </summary>
		public T GetJson<T>()
		{
			if(string.IsNullOrEmpty(text))
			{
				return default(T);
			}

			try
			{
				return JsonMapper.ToObject<T>(text);
			}
			catch(Exception e)
			{
				UnityEngine.Debug.Log("GetJson<" + typeof(T).Name + "> " + url + " : " + e.Message);
				return default(T);
			}
		}
	}
}
