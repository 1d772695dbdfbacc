/*
 * Shared battle state: result, boss, menu lock and team boss exit flags, point and vestiges data,
 * round and BattleAI, cosmos gauge and counter widgets, and the single ask window the turns and
 * menu replace.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public partial class BattleWnd
{
    private bool m_bIsWin = false;
    private bool m_bIsBoss = false;
    private bool m_MenuLock = false;
    private bool m_bIsTeamBossBack = false;
    [HideInInspector]
    public TELRELIN.GameData._POINTDATA_ m_PointData = null;
    [HideInInspector]
    public TELRELIN.GameData._VESTIGESDATA_ m_VestigesData = null;
    private int m_nRound;
    private bool m_bIsPVPMode = false;
    public BattleAI m_BattleAI = null;
    public int m_nBattleEnd = 0;
    private bool m_TalkMode = false;
    public GameObject[] m_Mark;
    public UISprite[] m_CosmosComboSprite;
    private ParticleRenderer m_CosmosComboPR = null;
    public UISprite m_UsedSkillSprite;
    public UILabel m_UsedSkillCount;
    public UISprite m_BigSkillFrame;
    private bool m_bUseCombo = false;
    public bool m_bCosmosMode = false;
    /// <summary>
    /// Chosen skill, slot*10+skill+1 or 99 for the combo; sent as the second cosmos order byte.
    /// </summary>
    private int m_nSkillNum;
    /// <summary>
    /// Set while a cosmos turn waits or runs; taps are ignored until it clears.
    /// </summary>
    public bool m_IsAttackRunning = false;
    private M2C_CreateBattle m_CreateBattle = null;

    #region 連段

    /// <summary>
    /// PVP時敵方隊長的技能
    /// </summary>
    public  TELRELIN.GameData._MAGICDATA_ m_EnemyLeaderSkill = null;

    #endregion

    /// <summary>
    /// 確認視窗
    /// </summary>
    private CommonAskWnd m_AskWnd = null;
}
