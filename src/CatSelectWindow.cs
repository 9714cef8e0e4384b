/*
 * Builds the cage's dog list and holds the pair picked for coupling. Start clones one icon from
 * iconBase for each owned dog and one locked icon for each master entry the player has no dog of,
 * then opens the window if another screen asked for it. Update drives the pulse in heartScale that
 * selected icons can read. The pair is kept in a two-slot array: AddCouplingCatArray and
 * RemoveCouplingCatArray fill and empty it, and turning coupling off clears it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dog list of the cage: one icon for each dog the player has and one locked icon for each
/// kind not met yet. In coupling mode two grown dogs are picked as a pair.
/// </summary>
public class CatSelectWindow : MonoBehaviour
{
	// 次にケージを開いたとき一覧を開く
	public static bool CatSelectOpenFlag;

	public CageManager cageManager;
	public MessageWindow window;
	public CatIcon iconBase;
	public List<CatIcon> iconList = new List<CatIcon>();

	// 一覧の並び（アイコンの間隔）
	public float iconSpace = 110f;

	// 売っているわんこの購入ボタン
	public Cross.Android.BillingControllerCustom catBuyButton;
	public BuyDiamondButton diamondButton;
	public UILabel valueLabel;

	public bool couplingFlag;

	[System.NonSerialized]
	public CatIcon[] couplingCatList = new CatIcon[2];

	// 選んだわんこのハートの拡大（アイコンの大きさに足す）
	public Vector3 heartScale;

	// ハートが一回り脈打つ秒数
	public float heartTime = 1f;

	float heartTimer;

	void Start()
	{
		CreateIconList();

		if(CatSelectOpenFlag)
		{
			CatSelectOpenFlag = false;
			window.Open();
		}
	}

	void Update()
	{
		heartTimer += Time.deltaTime;
		if(heartTimer >= heartTime)
		{
			// Subtracting the period, rather than zeroing the timer, keeps the leftover time so
			// the pulse does not drift.
			heartTimer -= heartTime;
		}
		float t = heartTimer / heartTime;
		// A triangle wave from 0 up to 0.1 and back. For example, with heartTime 1, a timer of
		// 0.25 gives 0.05 on every axis.
		heartScale = Vector3.one * (0.2f * (t < 0.5f ? t : 1f - t));
	}

	public static string GetDefaultName(int catNo)
	{
		return MainManager.instance.GetLanguageIsJapanese(false) ? "わんこ" + catNo : "Dog" + catNo;
	}

	void CreateIconList()
	{
		List<Tbl_User_Item> userCatList = SaveData.instance.userCatList;
		List<Mst_Cat> mstCatList = SaveData.instance.mst_catList;

		for(int i = 0; i < mstCatList.Count; i++)
		{
			// image_id is the dog number that the owned items store in item_id.
			int catNo = mstCatList[i].image_id;
			bool have = false;
			for(int j = 0; j < userCatList.Count; j++)
			{
				// Several owned dogs of one kind, told apart by state03, each get an icon.
				if(userCatList[j].item_id == catNo)
				{
					AddIcon(mstCatList[i], userCatList[j]);
					have = true;
				}
			}
			if(!have)
			{
				AddIcon(mstCatList[i], null);
			}
		}
		// The template is hidden only after cloning, so the clones start out active.
		iconBase.gameObject.SetActive(false);
	}

	void AddIcon(Mst_Cat mstCat, Tbl_User_Item item)
	{
		CatIcon icon = (Instantiate(iconBase.gameObject) as GameObject).GetComponent<CatIcon>();
		icon.transform.parent = iconBase.transform.parent;
		icon.transform.localScale = iconBase.transform.localScale;
		// The icons stack downward, each one iconSpace below the one before.
		icon.transform.localPosition = iconBase.transform.localPosition + Vector3.down * (iconSpace * iconList.Count);

		SetIcon(icon, mstCat, item);
		// For example, dog 3 with state03 2 is named "CatIcon3_2", and a locked dog 3 is named
		// "CatIcon3".
		icon.gameObject.name = "CatIcon" + mstCat.image_id + (item != null && item.state03 > 0 ? "_" + item.state03 : string.Empty);
		iconList.Add(icon);
	}

	/// <summary>
	/// Fills an icon with one dog; item null makes it the locked icon of the kind.
	/// </summary>
	public static void SetIcon(CatIcon icon, Mst_Cat mstCat, Tbl_User_Item item)
	{
		icon.mstCat = mstCat;
		icon.item = item;
		icon.catManager.catNo = mstCat.image_id;
		icon.catManager.identityNo = item != null ? item.state03 : 0;
		icon.useFlag = item != null ? item.use_flag : (int)ORMAccess.UseFlagType.Get;

		icon.iconSprite.atlas = MainManager.instance.catAtlasList.GetAtlas(mstCat.image_id);
		icon.iconSprite.spriteName = CatManager.GetImageName(mstCat.image_id, CatManager.FlipType.Default);
		icon.lockSprite.gameObject.SetActive(item == null);
		icon.heartSprite.gameObject.SetActive(false);
		icon.loveSprite.gameObject.SetActive(item != null && icon.catManager.scale >= 1f);
		// A dog with an empty name shows its default name, such as "Dog3".
		icon.nameLabel.text = item == null ? string.Empty : (item.name != string.Empty ? item.name : GetDefaultName(mstCat.image_id));
		if(item == null)
		{
			// A locked kind is shown as a black silhouette of its image.
			icon.iconSprite.color = Color.black;
		}
	}

	/// <summary>
	/// Coupling mode on or off (a button's message); turning it off drops the pair.
	/// </summary>
	public void SetCouplingMode(string on)
	{
		// Only "1" or "true" turns coupling on; any other string turns it off.
		couplingFlag = on == "1" || on == "true";
		if(!couplingFlag)
		{
			for(int i = 0; i < couplingCatList.Length; i++)
			{
				if(couplingCatList[i] != null)
				{
					couplingCatList[i].heartSprite.gameObject.SetActive(false);
					couplingCatList[i] = null;
				}
			}
		}
	}

	public void AddCouplingCatArray(CatIcon icon)
	{
		// The icon goes into the first empty slot. When both slots are taken, it is ignored.
		for(int i = 0; i < couplingCatList.Length; i++)
		{
			if(couplingCatList[i] == null)
			{
				couplingCatList[i] = icon;
				return;
			}
		}
	}

	public void RemoveCouplingCatArray(CatIcon icon)
	{
		for(int i = 0; i < couplingCatList.Length; i++)
		{
			// Emptying a slot leaves a gap, and the next icon added fills it.
			if(couplingCatList[i] == icon)
			{
				couplingCatList[i] = null;
			}
		}
	}
}
