// The host's part: the Stage scene (the older version's bet bingo).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Wires the scene's objects into StageModeManager and back: the block manager gets stage
		/// as its stageModeManager, and the result window gets the same Score as stage.score, so
		/// both use one score object.
		/// </summary>
		static void BuildStage()
		{
			Add<AndroidBackButtonCustom>(Root("AndroidBackButton"));
			GameObject root = Root("StageModeManager");
			var stage = Add<StageModeManager>(root);

			stage.messageWindow = Window(root, "messageWindow");
			Add<UpdateTimer>(Child(stage.messageWindow.window, "UpdateTimer"));

			stage.betWindow = Window(root, "betWindow");
			Button(stage.betWindow.window, "minusButton", root, "Minus");
			Button(stage.betWindow.window, "plusButton", root, "Plus");
			Button(stage.betWindow.window, "playButton", root, "Play");

			stage.score = Add<Score>(Child(root, "score"));
			stage.bingoLogo = Hidden(root, "bingoLogo");

			GameObject card = Root("BlockManager");
			stage.blockManager = Add<BlockManager>(card);
			stage.blockManager.stageModeManager = stage;
			stage.blockManager.ballLabel = Add<UILabel>(Child(card, "ball"));
			// Appends five labels in order, so rowLabels[i] is the child named "row" + i, from
			// row0 to row4.
			for(int i = 0; i < 5; i++) stage.blockManager.rowLabels.Add(Add<UILabel>(Child(card, "row" + i)));

			GameObject result = Root("ResultWindow");
			stage.resultWindow = Add<ResultWindow>(result);
			stage.resultWindow.score = stage.score;
			stage.clearLogo = Logo(result, "clearLogo");
			stage.resultLogo = Logo(result, "resultLogo");
			stage.gameOverLogo = Logo(result, "gameOverLogo");
			stage.resultWindow.resultLogo = stage.resultLogo;
			Button(result, "titleButton", root, "Title");
			// Deactivated only after its logos and title button are built, so the result window
			// starts hidden.
			result.SetActive(false);
		}

		static UISprite Logo(GameObject parent, string name)
		{
			// The child's name is also its sprite name, so Logo(result, "clearLogo") shows the
			// sprite "clearLogo", and the logo starts inactive.
			var logo = Add<UISprite>(Child(parent, name));
			logo.spriteName = name;
			logo.gameObject.SetActive(false);
			return logo;
		}
	}
}
