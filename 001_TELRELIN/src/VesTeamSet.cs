/*
 * Fills one team card with a leader and a mate adventurer from the player's team slots. It shows
 * level, rank, portrait, type, frame and star sprites, plus the leader's peculiarity as the team
 * effect. SetData reads two IDs from GData.PlayerParams.m_Team at positions nTeamNubmer*2 and
 * nTeamNubmer*2+1 and looks each one up in m_AdventurerList. It then fetches the static adventurer
 * data that supplies the sprites. The sleep badge depends on m_SallyControll.m_uDegree, so
 * m_SallyControll must be assigned before SetData runs, and drag events are handed to the same
 * object.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
public class VesTeamSet : MonoBehaviour
{
	public UILabel LeaderLevel;

	public UILabel LeaderRank;

	public UILabel MateLevel;

	public UILabel MateRank;

	public UILabel TeamEffectName;

	public UILabel TeamEffectExplain;

	public UISprite LeaderPhoto;

	public UISprite LeaderType;

	public UISprite LeaderFrame;

	public UISprite LeaderStar;

	public UISprite MatePhoto;

	public UISprite MateType;

	public UISprite MateFrame;

	public UISprite MateStar;

	public UISprite LeaderSleep;

	public UISprite MateSleep;

	/// <summary>
	/// Index of the team. Slots come in pairs, so team 2 reads m_Team[4] as leader and m_Team[5] as
	/// mate.
	/// </summary>
	public int nTeamNubmer;

	public SallyControll m_SallyControll;

	/// <summary>
	/// Apart from the sleep badges, the widgets hidden for an empty slot are not re-activated here.
	/// Calling this again on the same card after the slot is filled leaves them hidden.
	/// </summary>
	public void SetData()
	{
		long leaderId = (long)GData.PlayerParams.m_Team[nTeamNubmer * 2];
		long mateId = (long)GData.PlayerParams.m_Team[nTeamNubmer * 2 + 1];
		M2C_DB_ADVENTURER_DATA leader = null;
		M2C_DB_ADVENTURER_DATA mate = null;
		if (GData.PlayerParams.m_AdventurerList.TryGetValue(leaderId, out leader))
		{
			LeaderLevel.text = "Lv." + leader.cLevel.ToString();
			LeaderRank.text = leader.cRank.ToString();
			// The sleep badge shows only when the current degree is 39 and the adventurer reports
			// IsSleep; otherwise it is explicitly hidden.
			LeaderSleep.gameObject.SetActive(m_SallyControll.m_uDegree == 39u && leader.IsSleep());
			_ADVENTURERDATA_ leaderInfo = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(leader.uAdventurerID);
			// Returning here skips the remaining leader sprites and the whole mate half, so the
			// mate widgets keep whatever state they already had.
			if (leaderInfo == null)
			{
				return;
			}
			LeaderPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
			LeaderPhoto.spriteName = leaderInfo.pSprite;
			LeaderType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
			LeaderType.spriteName = "OutsideFrame_" + leaderInfo.cType;
			LeaderFrame.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
			// Frame and star sprite names are picked using this instance's rank, not from the
			// static data alone.
			LeaderFrame.spriteName = leaderInfo.GetFrameSpriteName(leader.cRank);
			LeaderStar.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
			LeaderStar.spriteName = leaderInfo.GetStarSpritName(leader.cRank);
			_PECULIARITYDATA_ peculiarity = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(leader.uPecuiliarity);
			if (peculiarity != null)
			{
				// A peculiarity equal to the adventurer's default one from the static data gets
				// its name wrapped in an NGUI color tag; any other is shown plain. If the ID has
				// no table entry, both effect labels keep their previous text.
				if (leader.uPecuiliarity == leaderInfo.uPeculiarity)
				{
					TeamEffectName.text = string.Format("[E4A61B]{0}[-]", peculiarity.pName);
				}
				else
				{
					TeamEffectName.text = peculiarity.pName;
				}
				TeamEffectExplain.text = peculiarity.pDetail;
			}
		}
		else
		{
			// No adventurer exists for the leader ID, so every leader widget and both team-effect
			// labels are hidden.
			NGUITools.SetActive(LeaderLevel.gameObject, false);
			NGUITools.SetActive(LeaderRank.gameObject, false);
			NGUITools.SetActive(TeamEffectName.gameObject, false);
			NGUITools.SetActive(TeamEffectExplain.gameObject, false);
			NGUITools.SetActive(LeaderPhoto.gameObject, false);
			NGUITools.SetActive(LeaderType.gameObject, false);
			NGUITools.SetActive(LeaderFrame.gameObject, false);
			NGUITools.SetActive(LeaderStar.gameObject, false);
			NGUITools.SetActive(LeaderSleep.gameObject, false);
		}
		// The mate half mirrors the leader half but sets no team effect.
		if (GData.PlayerParams.m_AdventurerList.TryGetValue(mateId, out mate))
		{
			MateLevel.text = "Lv." + mate.cLevel.ToString();
			MateRank.text = mate.cRank.ToString();
			MateSleep.gameObject.SetActive(m_SallyControll.m_uDegree == 39u && mate.IsSleep());
			_ADVENTURERDATA_ mateInfo = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(mate.uAdventurerID);
			if (mateInfo == null)
			{
				return;
			}
			MatePhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
			MatePhoto.spriteName = mateInfo.pSprite;
			MateType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
			MateType.spriteName = "OutsideFrame_" + mateInfo.cType;
			MateFrame.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
			MateFrame.spriteName = mateInfo.GetFrameSpriteName(mate.cRank);
			MateStar.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
			MateStar.spriteName = mateInfo.GetStarSpritName(mate.cRank);
		}
		else
		{
			NGUITools.SetActive(MateLevel.gameObject, false);
			NGUITools.SetActive(MateRank.gameObject, false);
			NGUITools.SetActive(MatePhoto.gameObject, false);
			NGUITools.SetActive(MateType.gameObject, false);
			NGUITools.SetActive(MateFrame.gameObject, false);
			NGUITools.SetActive(MateStar.gameObject, false);
			NGUITools.SetActive(MateSleep.gameObject, false);
		}
	}

	/// <summary>
	/// NGUI drag callback on this card; the delta is forwarded unchanged to m_SallyControll.Drag.
	/// </summary>
	private void OnDrag(Vector2 Delta)
	{
		m_SallyControll.Drag(Delta);
	}
}
