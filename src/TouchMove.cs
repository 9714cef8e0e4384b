/*
 * Pans and pinch-zooms an orthographic camera over a background sprite from touch input, then
 * keeps the camera inside the background's bounds. Start derives the zoom-out limit from the
 * background's scale and picks the starting size from save data. Each Update first checks the
 * cached message windows and the static roulette flag. An open window suspends input but still
 * clamps the view, and an open roulette suspends both. Otherwise UpdateCatch applies a drag or a
 * pinch, and CheckDisplay eases the size back up to MinSize and clamps the position, with
 * pinchFlag, catchPos and distance carrying touch state between frames.
 */
using UnityEngine;

public class TouchMove : MonoBehaviour
{
	// 変数専用.

	private bool pinchFlag;
	/// <summary>
	/// Screen position of the touch in the previous frame; each drag moves the camera by the
	/// difference from it, so it must be rebased whenever a new touch starts.
	/// </summary>
	private Vector3 catchPos;
	private Vector3 touchPos;
	/// <summary>
	/// Finger distance from the previous frame, compared with the current one to get the pinch
	/// change.
	/// </summary>
	private float distance;
	private Vector3 pos;
	private Touch touch;
	private Touch touch2;

	// 画像の横幅.
	private Vector3 defaultScale;
	public Camera camera;
	public GameObject background;

	// 縮尺/拡大率のパラメータ.
	private int pinchStopFrame;           // ピンチ動作をスキップするフレーム数
	private float MaxSize;                // 画像が表示最大になるようにする. 引き伸ばす倍率. 
	private const float FirstSize = 1f;   // カメラの初期サイズ. 最初の拡大は最低値から開始する.
	private const float InitSize = 1.3f;   // セーブデータのあるときのカメラのサイズ. ゲームを進んだ後の拡大は通常より大きく開始する.
	private const float MinSize = 1f;     // 縮小の最小容量
	private const float MinSizeMinus = -0.35f;    // 縮小の最小容量
	private const float Ineritia = 0.2f;  // 縮小拡大の慣性.
	private const float DisplaySizeX = 480f;  //  表示範囲の横幅
	private const float DisplaySizeY = 800f;  //  表示範囲の縦幅

	MessageWindow[] messageWindowList;
	public static bool rouletOpen;
	private bool prevMessageFlag;     //  メッセージウィンドウを開いた後のフラグ. 開いたフレームを見分けるため.

	// ----------------------------------------------------------------------------
	void Start()
	{
		// 画像の横幅.
		defaultScale = background.transform.localScale;

		float size1 = DisplaySizeX / defaultScale.x;
		float size2 = DisplaySizeY / defaultScale.y;
		if(size1 > size2)
		{
			// MaxSize ends up as the smaller of scale.x/480 and scale.y/800; for a scale of
			// 1200×1600 the ratios are 2.5 and 2, so MaxSize is 2.
			if(size1 != 0) MaxSize = 1 / size1;
		}
		else
		{
			if(size2 != 0) MaxSize = 1 / size2;
		}

		// Looked up once here, including inactive objects, so windows created after Start are not
		// checked by Update.
		messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];

		// Any saved stage star starts the camera at 1.3, otherwise it starts at 1.
		if(SaveData.instance != null && SaveData.instance.data != null && SaveData.instance.data.stageStars.Count > 0 )
		{
			camera.orthographicSize = InitSize;
		}
		else
		{
			camera.orthographicSize = FirstSize;
		}
	}

	// ----------------------------------------------------------------------------
	void Update ()
	{
		// While a window is active only the clamp runs, and prevMessageFlag is set so the next
		// touch restarts cleanly; while the roulette is open nothing runs, not even the clamp.
		if(messageWindowList != null || rouletOpen)
		{
			for(int i = 0,max = (messageWindowList != null ? messageWindowList.Length : 0);i < max;++i )
			{
				if(messageWindowList[i] == null)
				{
					continue;
				}
				if(messageWindowList[i].GetWindowActiveInHierarchy())
				{
					prevMessageFlag = true;
					CheckDisplay();
					return;
				}
			}
			if(rouletOpen)
			{
				return;
			}
		}
		UpdateCatch();
		CheckDisplay();
	}

	// ----------------------------------------------------------------------------
	void UpdateCatch()
	{
		touchPos = Vector3.zero;
		bool input = false;    // 入力判定.
		float zoom = 0;

		if(Input.touchCount > 0)    // タッチ時.
		{
			// 配列[0]のtouchは１本目に触れた指.
			touch = Input.GetTouch(0);
			touchPos = touch.position;
			input = true;

			// StartとCancelでcatchPosをリセットする. このフラグがあることでTouchの最初動作を基準とできる.
			if(touch.phase == TouchPhase.Began)
			{
				// Starting from the touch's own position makes the first drag delta zero, so the
				// camera doesn't jump toward where the last touch ended.
				catchPos = Vector3.zero;
				catchPos = touch.position;
			}

			// メッセージウィンドウの後フラグが立っていた場合, 状態をリセットする.
			if(prevMessageFlag)
			{
				prevMessageFlag = false;
				// After a window closes, the first touch also blocks pinch for two frames and
				// rebases the drag origin, so the tap that closed the window doesn't move the
				// camera.
				pinchStopFrame  = 2;
				catchPos = Vector3.zero;
				catchPos = touch.position;
			}

			if(Input.touchCount > 1)  // 画面に触れた指が2本以上の場合.
			{
				touch2 = Input.GetTouch(1);
				// 2点間の距離を取得.
				float dis = Vector2.Distance(touchPos,touch2.position);

				if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended
				   || touch2.phase == TouchPhase.Canceled || touch2.phase == TouchPhase.Ended
				   || touch.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
				{
					// Any finger starting or lifting restarts a two-frame pause, so a stale
					// distance never turns into a zoom jump.
					pinchStopFrame = 2;
				}

				if(pinchStopFrame > 0)      // pinchStopFrameだけ背景移動を先にするためにピンチインフラグを無効にする.
				{
					--pinchStopFrame;
					pinchFlag = false;
				}

				if(!pinchFlag)      // ドラック時にはゼロリセット.
				{
					zoom = 0f;      // 前回の拡大率からの変化.
				}
				else
				{
					// Fingers moving together give a positive value and fingers spreading a
					// negative one.
					zoom = distance - dis;
				}
				distance = dis;
				// Set even during the pause, so those frames neither zoom, because zoom is 0, nor
				// drag.
				pinchFlag = true;       // 拡大率の変化の情報を取得.
			}
			else
			{
				// ピンチフラグ有効の時カメラ位置が動かないようにする.
				if(pinchFlag)
				{
					catchPos = touchPos;    // 縮小拡大をするとカメラが動くため位置をキャッチ位置に戻す.
				}
				pinchFlag = false;
			}
		}

		if(input)
		{
			if(pinchFlag)     // ピンチ拡大縮小.
			{
				if(zoom != 0.0f)
				{
					// Example: distance 300 then 280 gives zoom 20 and adds 0.15, zooming out; the
					// result is clamped between 0.65 and MaxSize.
					camera.orthographicSize += zoom * 0.0075f;

					if(camera.orthographicSize > MaxSize)       // 最大.
					{
						camera.orthographicSize = MaxSize;
					}
					else if(camera.orthographicSize < (MinSize + MinSizeMinus) )      // 最小.
					{
						// Sizes down to 0.65 are allowed while pinching; CheckDisplay eases them
						// back to 1 after release.
						camera.orthographicSize = (MinSize + MinSizeMinus);
					}
				}
			}
			else        // ドラッグ.
			{
				// カメラの位置に移動値を足す.
				// タッチの移動値をワールド単位(1/100くらいかな)に変換.  UIは背景と同じ大きさだが1/n分移動するため分母に割合をかけた.
				pos = (touchPos - catchPos) * (camera.orthographicSize != 0.0f ? camera.orthographicSize : 1f);
				camera.transform.localPosition -= pos;
				catchPos = touchPos;
			}
		}
		else
		{
			// With no touch the pinch ends, which lets CheckDisplay restore the minimum size.
			pinchFlag = false;
		}
	}

	// ----------------------------------------------------------------------------
	// 背景からカメラが大きく外れないようにする.
	void CheckDisplay()
	{
		// 一定以下の縮小は慣性で補正する.
		if(pinchFlag == false && camera.orthographicSize < MinSize)
		{
			// Closes 20% of the gap each frame: from 0.65 the size goes to 0.72, then 0.776, and
			// snaps to 1 once the step is tiny.
			float adjustSize = (MinSize - camera.orthographicSize) * Ineritia;
			camera.orthographicSize += adjustSize;
			if(0.00001f > adjustSize)
			{
				camera.orthographicSize = MinSize;
			}
		}

		// カメラ移動範囲制限.
		pos = camera.transform.localPosition;

		{
		// （横幅+カメラ表示幅）を２で割り移動できる距離を算出する.
			float cameraScale = 1.0f / (camera.orthographicSize != 0.0f ? camera.orthographicSize : 1f);
			// Simplifies to (scale.x − 480 × size) / 2, half the background width left beyond the
			// view; scale.x 1200 at size 1 allows x within ±360.
			float absPosX = ((defaultScale.x * cameraScale) - DisplaySizeX) * 0.5f / cameraScale;
			float absPosY = ((defaultScale.y * cameraScale) - DisplaySizeY) * 0.5f / cameraScale;
			if(pos.x < -absPosX)
			{
				pos.x = -absPosX;
			}
			else if(pos.x > absPosX)
			{
				pos.x = absPosX;
			}

			if(pos.y < -absPosY)
			{
				pos.y = -absPosY;
			}
			else if(pos.y > absPosY)
			{
				pos.y = absPosY;
			}
		}

		// Written back every frame, after any size correction above.
		camera.transform.localPosition = pos;
	}

	// ----------------------------------------------------------------------------
	// 機能しているか確認.
	void Test()
	{
		Debug.Log("タッチ！");
	}
}
