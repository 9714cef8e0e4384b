/*
 * Keeps a single scene-switching object alive across scenes that fades a panel out, loads the next
 * scene asynchronously, then fades back in. Update runs whichever step updateFunc currently holds.
 * Load starts the fade-out and LoadCoroutine. When the fade-out finishes it sets
 * sceneChangeTiming, which lets the coroutine activate the loaded scene. The coroutine then clears
 * nextSceneName and switches to the fade-in, which hides the loading screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneManager2 : MonoBehaviour
{
	//ローディング画面
	public GameObject loading;
	//フェードイン用スプライト
	public UIPanel fadeSprite;
	//フェードイン、アウト時間
	public float fadeTime;

	//内部タイマー
	float fadeTimer;
	//更新処理の状態を保存
	Action updateFunc;
	//ロードするシーン名
	string nextSceneName;
	//非同期シーン切り替え処理コンテナ
	AsyncOperation asyncOperation;
	//シーン切り替えタイミング
	bool sceneChangeTiming;

	//シーンマネージャーのインスタンス
	public static SceneManager2 instance { get; private set; }

	void Awake()
	{
		//既にインスタンスが存在する場合は消す
		if(instance){
			// A second copy, such as one placed in a later scene, removes itself so instance stays
			// the first one.
			Destroy(this.gameObject);
			return;
		}
		//静的プロパティにインスタンスを設定
		instance = this;

		//シーンを跨いで存在させる
		DontDestroyOnLoad(this.gameObject);

		//変数を初期化
		updateFunc = UpdateFadein;
		// Starting at fadeTime makes the first scene open fully covered; alpha is fadeTimer /
		// fadeTime, so with fadeTime 0.5 a timer of 0.25 gives alpha 0.5.
		fadeTimer = fadeTime;

		//念のため、スプライトの有無確認
		if(!fadeSprite){
			Debug.LogError("fadeSprite");
		}
	}

	void Start () {
	}

	void Update () {
		updateFunc();
	}

	//フェード処理を含まない、もしくはフェード中は動作を行わない
	void UpdateDummy()
	{
	}
	//フェードアウト中。
	void UpdateFadeout()
	{
		fadeTimer += Time.deltaTime;

		//スプライトの透過率を変化
		fadeSprite.alpha = fadeTimer / fadeTime;

		//残像時間が終了したら準備完了
		if (fadeTimer >= fadeTime)
		{
			fadeTimer = fadeTime;
			//非同期シーン切り替えのフラグを立てる
			updateFunc = UpdateDummy;
			sceneChangeTiming = true;
		}
	}
	//フェードイン中。
	void UpdateFadein()
	{
		fadeTimer -= Time.deltaTime;

		//スプライトの透過率を変化
		fadeSprite.alpha = fadeTimer / fadeTime;

		//残像時間が終了したら終了
		if (fadeTimer <= 0)
		{
			fadeTimer = 0;
			updateFunc = UpdateDummy;
			loading.SetActive(false);
			MainManager.instance.DisplayFillter = false;
		}
	}

	//シーンの読み込みを呼び出します。ロード画面を表示、暗転、読み込み開始。
	public void Load(string sceneName)
	{
		//ロードが終了するまでに２度呼ばれると、非同期処理が壊れるので回避
		if(!string.IsNullOrEmpty(nextSceneName))return;

		// The fades advance by Time.deltaTime, which is scaled, so a paused timeScale of 0 would
		// stall the fade-out and never release the coroutine.
		Time.timeScale = 1.0f;

		//ロードするシーン名を保存
		nextSceneName = sceneName;

		//非同期シーン読み込みコーチン
		StartCoroutine(LoadCoroutine());

		updateFunc = UpdateFadeout;
		loading.SetActive(true);
        MainManager.instance.DisplayFillter = true;
    }

	//非同期シーン読み込みコーチン
	public IEnumerator LoadCoroutine()
	{
		//シーンの非同期読み込み
		asyncOperation = Application.LoadLevelAsync(nextSceneName);
		//フェード完了まで待機
		asyncOperation.allowSceneActivation = false;
		while(!sceneChangeTiming){
			yield return null;
		}

		//切り替えフラグを落とす
		sceneChangeTiming = false;
		//フェード完了したのでシーン切り替え、非同期シーン切り替え処理の終了
		asyncOperation.allowSceneActivation = true;

		//シーン切り替えの、非同期処理の終了を待つ
		while(!asyncOperation.isDone){
			yield return null;
		}
		//シーン変更の完了で、シーンマネージャーは正常に動作停止
		nextSceneName = null;
		//フェードイン処理へ移行
		updateFunc = UpdateFadein;
	}
}
