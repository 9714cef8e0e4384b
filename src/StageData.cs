/*
 * Holds shared stage state in static members: a flat string table of stage records, read through
 * Get by stage index and field offset, plus flags for the endless and old-map event modes. Each
 * event property setter stores its own flag and also copies the value into NotUpdateFlag and
 * EventTicketFlag, so callers should change the mode through these properties rather than the
 * fields. Start and Update have empty bodies, so the component adds no per-frame behaviour.
 */
using UnityEngine;

/// <summary>
/// StageData クラス
/// </summary>
public partial class StageData : MonoBehaviour {
    /// <summary>
    /// 現ステージ
    /// </summary>
    public static int stageNumber;

	// ui button に連動
	static bool endlessEventFlag;
	/// <summary>
	/// Backing field for OldMapEventFlag; the shown code writes it only through that property's
	/// setter.
	/// </summary>
	static bool oldMapEventFlag;

	/// <summary>
	/// Written by both event setters, so it holds whichever event flag was set last, except that
	/// Difficult mode forces it true in the endless setter.
	/// </summary>
	public static bool NotUpdateFlag;
	/// <summary>
	/// Mirrors the last value given to OldMapEventFlag; no other shown code assigns it.
	/// </summary>
	public static bool OldMapFlag;

	public static bool EventTicketFlag {
		get {
			return false;
		}
		set {
		}
	}

	/// <summary>
	/// Returns the stored flag, while the setter also updates the dependent flags listed below.
	/// </summary>
	public static bool EndlessEventFlag {
		get {
			return endlessEventFlag;
		}
		set {
			endlessEventFlag = value;
			NotUpdateFlag = value;

			EventTicketFlag = value;
			// This check runs after NotUpdateFlag has been copied from value, so in Difficult mode
			// it overrides that copy. For example, setting false in Difficult mode still leaves
			// NotUpdateFlag true.
			if(WorldManager.worldMode == WorldManager.Mode.Difficult) {
				NotUpdateFlag = true;
			}
		}
	}

	/// <summary>
	/// Keeps OldMapFlag and NotUpdateFlag equal to the new value. Unlike the endless setter, it has
	/// no Difficult-mode override, so clearing it clears NotUpdateFlag in every mode.
	/// </summary>
	public static bool OldMapEventFlag {
		get {
			return oldMapEventFlag;
		}
		set {
			oldMapEventFlag = value;
			NotUpdateFlag = value;

			OldMapFlag = value;
			EventTicketFlag = value;
		}
	}

    /// <summary>
    /// ステージ情報 StageData.data[ stageNumber*9 + (int) StageData.DataOffset.**** ]で取得可能
    /// </summary>
    public static readonly string[] data = new string[] {
        "1-1","1","nothing",	"250","0","50","0","0",	"nothing",
        "1-2","1","hawk",	"250","0","50","0","20","nothing",
        "1-3","1","hawk",	"200","0","50","0","20","nothing",
        "1-4","1","hawk",	"200","0","60","0","20","nothing",
        "1-5","1","golem",	"200","0","60","0","20","nothing",
        "1-6","1","golem",	"150","0","60","0","20","nothing",
        "1-7","1","golem",	"150","0","70","0","20","nothing",
        "1-8","1","hawk",	"150","0","70","0","30","nothing",
        "1-9","1","golem",	"150","0","70","0","30","nothing",
        "1-10","1","hawk",	"150","0","70","0","40","nothing",
        "1-11","1","hawk",	"150","0","80","0","40","nothing",
        "1-12","1","hawk",	"150","0","80","0","50","nothing",
        "1-13","1","golem",	"150","0","80","0","40","nothing",
        "1-14","1","golem",	"100","0","80","0","40","tora",
        "1-15","1","golem",	"150","0","90","0","40","nothing",
        "1-16","1","golem",	"100","0","90","0","50","nothing",
        "1-17","1","golem",	"100","0","90","0","40","nothing",
        "1-18","1","hawk",	"150","0","90","0","50","nothing",
        "1-19","1","golem",	"150","0","100","0","50","nothing",
        "1-20","1","1",	"1","0","1","0","0","tora1",

        "2-1","2","golem",	"200","0","60","0","40","tora",
        "2-2","2","golem",	"200","0","60","0","40","hawk",
        "2-3","2","golem",	"200","0","90","0","50","nothing",
        "2-4","2","golem",	"100","0","50","0","40","tora",
        "2-5","2","hawk",	"100","0","60","0","50","cat",
        "2-6","2","golem",	"100","0","80","0","50","nothing",
        "2-7","2","golem",	"100","0","80","0","50","tora",
        "2-8","2","hawk",	"100","0","80","0","30","nothing",
        "2-9","2","golem",	"200","0","70","0","40","tora",
        "2-10","2","golem",	"150","0","70","0","40","hawk",
        "2-11","2","hawk",	"150","0","80","0","40","nothing",
        "2-12","2","golem",	"150","0","90","0","40","hawk",
        "2-13","2","golem",	"100","0","90","0","40","tora",
        "2-14","2","hawk",	"100","0","90","0","40","nothing",
        "2-15","2","golem",	"150","0","100","0","40","tora",
        "2-16","2","golem",	"100","0","90","0","50","hawk",
        "2-17","2","golem",	"100","0","100","0","40","hawk",
        "2-18","2","hawk",	"100","0","100","0","50","tora",
        "2-19","2","golem",	"150","0","100","0","50","tora",
        "2-20","2","golem",	"1","0","1","0","0","tora2",

        "3-1","3","hawk",	"200","0","60","0","20","nothing",
        "3-2","3","golem",	"200","0","60","0","20","nothing",
        "3-3","3","hawk",	"200","0","90","0","60","nothing",
        "3-4","3","golem",	"200","0","50","0","20","hawk",
        "3-5","3","golem",	"100","0","70","0","40","tora",
        "3-6","3","hawk",	"100","0","80","0","20","nothing",
        "3-7","3","golem",	"100","0","90","0","40","tora",
        "3-8","3","golem",	"100","0","80","0","50","nothing",
        "3-9","3","golem",	"100","0","100","0","40","hawk",
        "3-10","3","hawk",	"200","0","100","0","60","nothing",
        "3-11","3","golem",	"150","0","100","0","50","tora",
        "3-12","3","hawk",	"150","0","60","0","20","golem",
        "3-13","3","hawk",	"100","0","110","0","40","nothing",
        "3-14","3","hawk",	"150","0","60","0","20","golem",
        "3-15","3","golem",	"150","0","110","0","40","tora",
        "3-16","3","hawk",	"150","0","120","0","40","nothing",
        "3-17","3","golem",	"150","0","120","0","60","hawk",
        "3-18","3","hawk",	"150","0","120","0","40","tora",
        "3-19","3","hawk",	"150","0","130","0","50","nothing",
        "3-20","3","golem",	"1","0","1","0","0","cat",

        "4-1","4","golem",	"200","0","50","0","20","nothing",
        "4-2","4","golem",	"200","0","60","0","20","nothing",
        "4-3","4","golem",	"200","0","70","0","40","nothing",
        "4-4","4","golem",	"500","0","60","0","20","hawk",
        "4-5","4","golem",	"200","0","70","0","30","nothing",
        "4-6","4","golem",	"200","0","80","0","40","hawk",
        "4-7","4","golem",	"200","0","60","0","30","nothing",
        "4-8","4","golem",	"200","0","80","0","40","tora",
    };

    /// <summary>
    /// ステージ情報を取得
    /// </summary>
    public static string Get(int stageNumber, StageData.DataOffset offset) {
        // Each record spans nine consecutive strings, so the zero-based stage index is scaled by 9
        // and the field offset is added. For example, stage 1 with offset 2 gives 1*9+2 = 11,
        // which is "hawk" in the "1-2" record. A negative stage or one at or beyond stageTotal
        // throws IndexOutOfRangeException. An offset outside 0–8 would read a field from a
        // neighbouring record.
        return data[stageNumber * 9 + (int)offset];
    }

    /// <summary>
    /// ステージ全体数
    /// </summary>
    public static int stageTotal {
        // Integer division by the nine-field record size gives the stage count. The table has 612
        // strings, so this returns 68, and valid indices for Get run from 0 to 67.
        get { return data.Length / 9; }
    }


    void Start() {

    }

    void Update() {

    }
}
