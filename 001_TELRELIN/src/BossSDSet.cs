/*
 * Shows a team boss's animated fight sprite and passes drags on it to its parent views. Both
 * SetData overloads store their record in a separate field and resolve its point to the point's
 * boss monster for the atlas and animation prefix.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class BossSDSet : MonoBehaviour {
  public UISprite m_Boss;
  public UISpriteAnimation m_BossAnime;
  public TeamBossControl m_TeamBossControl;
  public TeamBossAward m_TeamBossAward;

  public M2C_DB_TEAMBOSS m_data = new M2C_DB_TEAMBOSS();
  public M2C_DB_MYTEAMBOSS m_MyData = new M2C_DB_MYTEAMBOSS();

  /// <summary>
  /// If the point or monster has no data, the record is still stored but the sprite keeps its
  /// previous look.
  /// </summary>
  public void SetData(M2C_DB_TEAMBOSS data)
  {
    m_data = data;
    _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(data.uPoint);
    if (point != null)
    {
      _MONSTERDATA_ monster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(point.uBoss);
      if (monster != null)
      {
        m_Boss.atlas = GData.dataLoadManager.LoadObject(monster.pAtlas).GetComponent<UIAtlas>();
        m_BossAnime.namePrefix = monster.pSprite + "fight";
      }
    }
    
  }

  public void SetData(M2C_DB_MYTEAMBOSS data)
  {
    m_MyData = data;
    _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(data.uPoint);
    if (point != null)
    {
      _MONSTERDATA_ monster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(point.uBoss);
      if (monster != null)
      {
        m_Boss.atlas = GData.dataLoadManager.LoadObject(monster.pAtlas).GetComponent<UIAtlas>();
        m_BossAnime.namePrefix = monster.pSprite + "fight";
      }
    }
  }

  /// <summary>
  /// Drags go to whichever of the two parent views is assigned.
  /// </summary>
  void OnDrag(Vector2 Delta)
  {
    if (m_TeamBossControl != null) m_TeamBossControl.OrganizeDrag(Delta);
    if (m_TeamBossAward != null) m_TeamBossAward.OrganizeDrag(Delta);
  }
}
