/*
 * Switches between scene root objects behind a fade. SceneChange records the target scene and
 * starts the loader's fade-out. FinishFadeOut then activates the matching SceneObject and starts
 * the fade-in, and FinishFadeIn hides the loader. At Start every scene object is moved under this
 * one and deactivated, then the develop scene or the inspector scene loads, with Title as the
 * default.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	[System.Serializable]
	public class SceneObject
	{
		public Scene scene;
		public GameObject gameObject;

		public SceneObject(GameObject gameObject, Scene scene)
		{
			this.gameObject = gameObject;
			this.scene = scene;
		}

		/// <summary>
		/// Returns the object only when its scene matches, else null; SetScene uses the first match
		/// in array order.
		/// </summary>
		public GameObject IsChange(Scene scene)
		{
			if (this.scene != scene)
			{
				return null;
			}

			return gameObject;
		}
	}

	[System.Serializable]
	public class Develop
	{
		public bool isDevelop;

		public Scene scene;

		public Develop(bool isDevelop, Scene scene)
		{
			this.isDevelop = isDevelop;
			this.scene = scene;
		}
	}

	[System.Serializable]
	public enum Scene
	{
		None,
		Main,
		Title,
		Game,
		Ranking,
	}

	public const Scene INIT_SCENE = Scene.Title;

	public Develop develop;
	public SceneObject[] sceneObject;
	
	public Scene scene;

	public LoadManager load;
	
	GameObject current;

	private void Awake()
	{
		Global.scene = gameObject.GetComponent<SceneManager>();
	}
	
	// Use this for initialization
	void Start()
	{
		InitSceneObject();
	}

	private void InitSceneObject()
	{
		if (sceneObject == null)
		{
			return;
		}

		for (int i = 0; i < sceneObject.Length; i++)
		{
			if (sceneObject[i] != null)
			{
				sceneObject[i].gameObject.transform.parent = transform;
				sceneObject[i].gameObject.SetActive(false);
			}
		}

		// When develop is null, no scene is loaded at start.
		if (develop != null && !develop.isDevelop)
		{
			if (scene == Scene.None)
			{
				scene = INIT_SCENE;
			}

			SceneChange(scene);
		}
		else if (develop != null && develop.isDevelop)
		{

			if (develop.scene == Scene.None)
			{
				develop.scene = INIT_SCENE;
			}

			SceneChange(develop.scene);
		}
	}

	public void SceneChange(Scene scene)
	{
		// Without a loader the request is dropped and scene keeps its old value.
		if (load == null)
		{
			return;
		}

		load.gameObject.SetActive(true);

		load.StartFadeOut();
		
		this.scene = scene;
	}

	/// <summary>
	/// オブジェクトを変更する前呼ぶことをおすすめします
	/// </summary>
	private void SetScene()
	{
		if (sceneObject == null)
		{
			return;
		}

		for (int i = 0; i < sceneObject.Length; i++)
		{
			if (sceneObject[i] != null)
			{
				GameObject obj = sceneObject[i].IsChange(scene);
				if (obj != null)
				{
					ChangeSceneObject(obj);
					scene = sceneObject[i].scene;
					return;
				}
			}
		}
	}

	/// <summary>
	/// シーンを管理しているスクリプトがアタッチされたオブジェクトに画像系を持たせてしまいそれを重ねて表示させてしまう問題を防止するためのメソッド
	/// シーンを追加する場合上書きの恐れがあるためsceneObjectに見られないオブジェクトを追加しない。
	/// 複数のシーンオブジェクトに画像系等をアタッチしない。
	/// </summary>
	private void ChangeSceneObject(GameObject gameObject)
	{
		if (current != null)
		{
			current.transform.parent = transform;
			// The outgoing object is moved back under this one and scaled nearly to zero before it
			// is deactivated. The incoming one is detached to the root at full scale.
			current.transform.localScale = Vector3.one * 0.0001f;
			current.SetActive(false);
		}

		gameObject.transform.parent = null;
		gameObject.transform.localScale = Vector3.one;
		gameObject.SetActive(true);

		current = gameObject;
	}

	public void FinishFadeIn()
	{
		load.gameObject.SetActive(false);
	}

	public void FinishFadeOut()
	{
		SetScene();
		load.StartFadeIn();
	}
}
