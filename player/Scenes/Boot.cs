// The host's part: the boot scene, with the objects that live across scenes.
using SimpleSQL;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Registered under Scenes.Boot; Game.Boot loads it after resetting the engine state and
		/// statics, and it creates the managers, four database holders, the save objects and the
		/// banner.
		/// </summary>
		static void BuildBoot()
		{
			Add<StartManager>(Root("StartManager"));

			GameObject scene = Root("SceneManager2");
			var sceneManager = Add<SceneManager2>(scene);
			sceneManager.loading = Child(scene, "loading");
			sceneManager.fadeSprite = Add<UIPanel>(Child(scene, "fadeSprite"));
			sceneManager.fadeTime = 0.5f;

			var mainManager = Add<MainManager>(Root("MainManager"));
			mainManager.specialAd = Add<Cross.Android.Ad.AdController>(Child(mainManager.gameObject, "specialAd"));
			mainManager.admobVideoManager = Add<AdmobVideoManager>(Child(mainManager.gameObject, "admobVideoManager"));
			// The server's notices open in a small or a big window, as each notice's size says.
			var info = Add<InfomationManager>(Child(mainManager.gameObject, "infomanager"));
			// Set reaches these private fields through reflection, walking up the base classes;
			// both notice windows are children of the infomanager object.
			Set(info, "smallWindow", NoticeWindow(info.gameObject, "smallWindow"));
			Set(info, "bigWindow", NoticeWindow(info.gameObject, "bigWindow"));
			mainManager.infomanager = info;

			// Each database holder carries its DB manager, its ORM access and a SimpleSQLManager
			// on one GameObject, with the ORM access pointed at that manager; the master, old and
			// device-id files repeat the pattern.
			GameObject db = Root("DBManagerBasic");
			Add<DBManagerBasic>(db);
			var oRMAccess = Add<ORMAccess>(db);
			oRMAccess.dbManager = Database(db, "bingo");

			GameObject dbMst = Root("DBManagerBasicMst");
			Add<DBManagerBasicMst>(dbMst);
			var oRMAccessMst = Add<ORMAccessMst>(dbMst);
			oRMAccessMst.dbManager = Database(dbMst, "bingo_mst");

			GameObject dbOld = Root("DBManagerBasicOld");
			Add<DBManagerBasicOld>(dbOld);
			var oRMAccessOld = Add<ORMAccessOld>(dbOld);
			oRMAccessOld.dbManager = Database(dbOld, "bingo_old");

			GameObject dbDevice = Root("DBManagerBasicDeviceId");
			Add<DBManagerBasicDeviceId>(dbDevice);
			Add<ORMAccessDeviceId>(dbDevice).dbManager = Database(dbDevice, "device_id");

			var saveData = Add<SaveData>(Root("SaveData"));
			saveData.oRMAccess = oRMAccess;
			saveData.oRMAccessMst = oRMAccessMst;

			// SaveData2 lives on the MainManager object and reads through the old database's
			// access, while SaveData gets the main and master ones.
			var saveData2 = Add<SaveData2>(mainManager.gameObject);
			saveData2.oRMAccess = oRMAccessOld;
			Set(saveData2, "mainManager", mainManager);

			// The banner view that stays over every scene; the map and the battles show and close it.
			GameObject banner = Root("BannerObject");
			Add<Cross.Android.Ad.AdController>(banner);
			Add<BannerObject>(banner);
			// Unity keeps a DontDestroyOnLoad object when a later scene is loaded, so the banner
			// built here outlasts the boot scene.
			Object.DontDestroyOnLoad(banner);
		}

		/// <summary>
		/// Child names derive from name: for "smallWindow" they are smallWindowTitle,
		/// smallWindowText and smallWindowCloseButton, all inside the window body; the close button
		/// sends Close to the window's own object.
		/// </summary>
		static MessageWindow NoticeWindow(GameObject parent, string name)
		{
			MessageWindow window = Window(parent, name);
			window.titleLabel = Add<UILabel>(Child(window.window, name + "Title"));
			window.textMesh = Add<UILabel>(Child(window.window, name + "Text"));
			Message(Child(window.window, name + "CloseButton"), window.gameObject, "Close");
			return window;
		}

		/// <summary>
		/// Adds the SimpleSQLManager to holder itself, beside that holder's other components, and
		/// stores the database file name as given.
		/// </summary>
		static SimpleSQLManager Database(GameObject holder, string file)
		{
			var manager = Add<SimpleSQLManager>(holder);
			manager.databaseFile = file;
			return manager;
		}
	}
}
