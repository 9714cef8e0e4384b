/*
 * Downloads a list of server notices once at Start and, when other code asks, shows the one that
 * fits a situation in a small or large message window. Each dialog method scans the cached list
 * for an entry of its type whose version range covers the constant 151. It then picks the Japanese
 * or English title and text by the language setting. Sign-up and stage-select notices open at most
 * once per device, recorded in PlayerPrefs by notice id, while party-id notices can open on every
 * call. Until the download succeeds, every dialog method does nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class InfomationManager : MonoBehaviour
{
  /// <summary>
  /// Values match the type field of each notice entry.
  /// </summary>
  private enum InfoType
  {
    StageSelect  =  1,
    PartyIdChange =  2,
    SignUp    =  3,
  }

  [SerializeField] private MessageWindow bigWindow;
  [SerializeField] private MessageWindow smallWindow;

  /// <summary>
  /// Prefix of the PlayerPrefs key; notice id 7 becomes "InfomationOpenKey_7".
  /// </summary>
  private const string InfomationOpenKey = "InfomationOpenKey_";

  [System.Serializable]
  public class InfomationJson {
    [System.Serializable]
    public class InfomationDto {
      public int   id;
      public int   active;
      public int   app_ver_min;
      public int   app_ver_max;
      public int   type;
      public int   condition;
      public int   size;
      public string title_jp;
      public string title_en;
      public string description_jp;
      public string description_en;
    }

    public List<InfomationDto> InfomationList = new List<InfomationDto>();
  }
  private InfomationJson info;

  void Start()
  {
    JsonOperation jo = JsonManager.Create ("https://bingo.example/infomation/getinfomation", Success, Failed);
    jo.Start ();
  }
  void Success(JsonOperation json)
  {
    // Replaces the cache wholesale; a failed download leaves it null, so no dialog opens.
    info = json.GetJson<InfomationJson>();
  }

  void Failed(JsonOperation json)
  {
  }

  public void SignUpDialog()
  {
    if (info != null && info.InfomationList != null) {
      for (int i = 0; i < info.InfomationList.Count; ++i) {
        // An entry applies when app_ver_min ≤ 151 ≤ app_ver_max; min 100 with max 200 matches, and
        // min 152 does not.
        if (151 >= info.InfomationList [i].app_ver_min && 151 <= info.InfomationList [i].app_ver_max &&
            info.InfomationList [i].type == (int)InfoType.SignUp) {
          
          if (MainManager.instance.GetLanguageIsJapanese ()) {
            OpenWindowOne (info.InfomationList[i].id, info.InfomationList [i].title_jp, info.InfomationList [i].description_jp, info.InfomationList [i].size);
          } else {
            OpenWindowOne (info.InfomationList[i].id, info.InfomationList [i].title_en, info.InfomationList [i].description_en, info.InfomationList [i].size);
          }

          // Stops at the first applicable entry even when it was already shown and OpenWindowOne
          // skips it, so a later matching entry is never tried.
          return; 
        }
      }
    }
  }

  public void StageSelectDialog()
  {
    if (info != null && info.InfomationList != null) {
      for (int i = 0; i < info.InfomationList.Count; ++i) {
        if (151 >= info.InfomationList [i].app_ver_min && 151 <= info.InfomationList [i].app_ver_max &&
          info.InfomationList [i].type == (int)InfoType.StageSelect) {

          if (MainManager.instance.GetLanguageIsJapanese ()) {
            OpenWindowOne (info.InfomationList[i].id, info.InfomationList [i].title_jp, info.InfomationList [i].description_jp, info.InfomationList [i].size);
          } else {
            OpenWindowOne (info.InfomationList[i].id, info.InfomationList [i].title_en, info.InfomationList [i].description_en, info.InfomationList [i].size);
          }

          return; 
        }
      }
    }
  }

  /// <summary>
  /// Prefers an entry whose condition equals eventID and opens it at once; entries with condition
  /// -1 act as a fallback, and when several exist the last one in the list wins. With eventID 5 and
  /// entries of conditions -1 and 5, the 5 entry opens; with only the -1 entry present, that one
  /// opens instead.
  /// </summary>
  public void ChangePartyIdDialog(int eventID)
  {
    if (info != null && info.InfomationList != null) {
      InfomationJson.InfomationDto dto = null;
      for (int i = 0; i < info.InfomationList.Count; ++i) {
        if (info.InfomationList [i].type == (int)InfoType.PartyIdChange) {
          if (151 >= info.InfomationList [i].app_ver_min && 151 <= info.InfomationList [i].app_ver_max &&
            info.InfomationList [i].condition == -1) {
            dto = info.InfomationList [i];
          } else if (151 >= info.InfomationList [i].app_ver_min && 151 <= info.InfomationList [i].app_ver_max &&
            info.InfomationList [i].condition == eventID) {

            if (MainManager.instance.GetLanguageIsJapanese ()) {
              OpenWindow (info.InfomationList [i].title_jp, info.InfomationList [i].description_jp, info.InfomationList [i].size);
            } else {
              OpenWindow (info.InfomationList [i].title_en, info.InfomationList [i].description_en, info.InfomationList [i].size);
            }

            return;
          }
        }
      }

      if (dto != null) {
        if (MainManager.instance.GetLanguageIsJapanese ()) {
          OpenWindow (dto.title_jp, dto.description_jp, dto.size);
        } else {
          OpenWindow (dto.title_en, dto.description_en, dto.size);
        }
      }
    }
  }

  /// <summary>
  /// Size 1 picks the small window and size 2 the large one. The shown flag is written after
  /// either, and also when size is neither, so such a notice is marked shown without ever opening.
  /// </summary>
  private void OpenWindowOne(int id, string title, string text, int size)
  {
    if (PlayerPrefs.GetInt (InfomationOpenKey + id) == 1) {
      return;
    }

    if (size == 1) {
      smallWindow.titleLabel.text = title;
      smallWindow.textMesh.text = text;
      smallWindow.Open ();
    } else if (size == 2) {
      bigWindow.titleLabel.text = title;
      bigWindow.textMesh.text = text;
      bigWindow.Open ();
    }

    PlayerPrefs.SetInt (InfomationOpenKey + id, 1);
  }

  /// <summary>
  /// Chooses the window the same way as OpenWindowOne but never reads or writes the shown flag, so
  /// the notice can repeat.
  /// </summary>
  private void OpenWindow(string title, string text, int size)
  {
    if (size == 1) {
      smallWindow.titleLabel.text = title;
      smallWindow.textMesh.text = text;
      smallWindow.Open ();
    } else if (size == 2) {
      bigWindow.titleLabel.text = title;
      bigWindow.textMesh.text = text;
      bigWindow.Open ();
    }
  }
}
