/*
 * Maps protocol message names to fixed 32-bit unsigned identifiers for the network layer. Every
 * member sets its number explicitly, so values do not depend on declaration order, and members can
 * be moved, regrouped or inserted without shifting any other value. Names form families that share
 * a suffix under different prefixes, such as the C2M_, M2A_, A2M_ and M2C_ forms of GetGuild, and
 * each form has its own number. The enum contains no methods or logic, only the name-to-number
 * mapping.
 */
using System;

using UnityEngine;

namespace TELRELIN.Network
{
    /// <summary>
    /// The uint base allows values up to 4294967295, and many members lie above int.MaxValue
    /// (2147483647). An unchecked conversion of such a member to int turns negative, so
    /// GetSocketIPAddress, 3952010420, becomes -342956876. No member equals 0, so
    /// default(ProtocolID), which an unassigned field of this type holds, names no member and
    /// prints as "0".
    /// </summary>
    public enum ProtocolID : uint
    {
        /// <summary>
        /// This member is declared first but holds one of the larger values, while the next member,
        /// C2M_MapLogin, is smaller at 2878489586. Position and number are unrelated, so code must
        /// not assume ids grow with declaration order.
        /// </summary>
        GetSocketIPAddress = 3952010420u,

        /// <summary>
        /// C2M_MapLogin and M2C_MapLogin differ only in prefix but carry separate numbers,
        /// 2878489586 and 476245189, so a comparison against one never matches the other.
        /// </summary>
        C2M_MapLogin = 2878489586u,

        M2C_MapLogin = 476245189u,

        /// <summary>
        /// Converting a number that no member uses, such as (ProtocolID)5u, still succeeds and
        /// yields an unnamed value. Enum.IsDefined reports whether a given number names a member,
        /// and ToString on an unnamed value returns its digits.
        /// </summary>
        MemberObj = 393063848u,

        PlayerDBData = 432997326u,

        DB_QUEST_DATA = 568626449u,

        DB_ITEM_DATA = 499183079u,

        /// <summary>
        /// M2C_Item and M2C_Items are two distinct ids, 1801508653 and 1704138968, so the singular
        /// and plural variants are told apart purely by their numbers.
        /// </summary>
        M2C_Item = 1801508653u,

        M2C_Items = 1704138968u,

        DB_ACHEIVEMENT_DATA = 4062342497u,

        M2C_DB_HERO_DATA = 2951190071u,

        M2C_HERO_DATA = 997395008u,

        C2M_SkipBattle = 590116854u,

        M2C_SkipBattle = 3225954480u,

        M2C_DB_MAIL_DATA = 3541303875u,

        M2C_DB_MALL_DATA = 2171176744u,

        M2C_DB_EVALUATION_DATA = 4107958481u,

        M2C_SelfData = 2482337941u,

        A2M_SelfData = 982641076u,

        C2M_GetMailData = 2478993209u,

        C2M_Reconnect = 3835493829u,

        M2C_Reconnect = 1504490552u,

        /// <summary>
        /// The LOGCMD_ and LOGPRT_ members follow a different naming pattern from the prefix
        /// families but share the same value space. If two members were given the same number they
        /// would become aliases, and ToString or Enum.GetName would report only one of the names
        /// for that value.
        /// </summary>
        LOGCMD_SVRLOGIN = 2046853585u,

        LOGPRT_SVRLOGIN = 2638678537u,

        /// <summary>
        /// LOGCMD_CHAT, 7515375, is the second-smallest value after M2C_NoticeVerUp's 1000001.
        /// Enum.GetValues sorts by unsigned magnitude, so those two come first in its result, while
        /// GetSocketIPAddress, declared first, falls among the higher values.
        /// </summary>
        LOGCMD_CHAT = 7515375u,

        LOGCMD_ITEM = 2469245178u,

        LOGCMD_ACTION = 3203437919u,

        LOGCMD_SYSMSG = 3905663299u,

        M2A_PlayerAuth = 3307116621u,

        A2M_PlayerAuth = 3288852534u,

        C2M_PlayerMail = 4098113772u,

        M2A_PlayerMail = 1439630724u,

        A2M_PlayerMail = 4062282196u,

        ProtocolToClient = 3192411846u,

        A2M_SendMail = 3312977306u,

        M2C_PlayerMail = 1522270584u,

        C2M_ReadMail = 1077042265u,

        M2C_ReadMail = 1676544893u,

        CMD_Disconnect = 4133306212u,

        PRT_Disconnect = 1982504928u,

        C2M_GMCommand = 641651832u,

        C2A_Login = 1803924137u,

        C2A_LoginHangame = 1578026875u,

        C2A_RequestLoginOld = 3790576910u,

        A2C_Login = 2426230714u,

        A2C_ResponseLogin = 4106219018u,

        A2E_DisconnectClient = 2101289434u,

        C2A_RequestEntryWorld = 2906365239u,

        A2C_ResponseEntryWorld = 274996411u,

        A2C_EntryWorld = 3421432306u,

        C2M_RequestSelfData = 886472037u,

        M2C_CreateCharacterResult = 3055864584u,

        C2M_RequestChannelSpeak = 934168504u,

        M2A_RequestChannelSpeak = 1264737427u,

        A2M_RequestChannelSpeak = 2676626820u,

        M2C_ResponseChannelSpeak = 3819598328u,

        M2C_Resources = 3163747697u,

        C2M_HeroSelection = 3041426963u,

        M2C_HeroSelection = 2029629045u,

        /// <summary>
        /// Its counterpart M2C_SummonHero is declared much later; grouping in source carries no
        /// meaning because each value is written out.
        /// </summary>
        C2M_SummonHero = 838316091u,

        C2M_TutorialSummonHero = 1633238393u,

        C2M_StatusRebuildHero = 2607458924u,

        M2C_StatusRebuildHero = 3719658119u,

        C2M_StatusRebuildHero_Selection = 3643542035u,

        /// <summary>
        /// In the Alchemy group some M2C_ members are declared before their C2M_ counterparts, for
        /// example M2C_Alchemy_StatusUpgrade ahead of C2M_Alchemy_StatusUpgrade. The order changes
        /// nothing, since each member names its own number.
        /// </summary>
        C2M_Alchemy_Base = 2147917920u,

        M2C_Alchemy_Base = 1762897108u,

        M2C_Alchemy_StatusUpgrade = 54300507u,

        C2M_Alchemy_StatusUpgrade = 948651455u,

        M2C_Alchemy_SkillFusion = 1008586231u,

        C2M_Alchemy_SkillFusion = 3879111467u,

        M2C_Alchemy_SkillRemove = 1233778691u,

        C2M_Alchemy_SkillRemove = 240314013u,

        M2C_Alchemy_SkillUpgrade = 457062272u,

        C2M_Alchemy_SkillUpgrade = 417700949u,

        C2M_Alchemy_HeroRankUp = 4005289699u,

        M2C_Alchemy_HeroRankUp = 1314082452u,

        M2C_SummonHero = 1886051346u,

        M2C_Note = 2308363209u,

        A2C_Note = 2890571760u,

        C2M_FireHero = 1895078029u,

        M2C_FireHero = 3288072361u,

        C2M_SellAdventurers = 4053318953u,

        M2C_SellAdventurers = 174890242u,

        C2M_StrengthenAdventurer = 1007549719u,

        M2C_StrengthenAdventurer = 2940637349u,

        C2M_PeculiarityChange = 3180455942u,

        M2C_PeculiarityChange = 393311893u,

        C2M_RankUpAdventurer = 474202396u,

        M2C_RankUpAdventurer = 3301584551u,

        C2M_SkillCombine = 2377258656u,

        M2C_SkillCombine = 1907291212u,

        /// <summary>
        /// Members are used exactly as spelled. Renaming one keeps its number, so any stored or
        /// transmitted value stays the same. It does change the text from ToString, and it breaks
        /// source that names the old spelling and Enum.Parse calls given the old string.
        /// </summary>
        C2M_SkillDelet = 4282091874u,

        M2C_SkillDelet = 4009883590u,

        C2M_TechLevelUp = 1300336240u,

        M2C_TechLevel = 526364783u,

        M2C_QuestStatus = 3939257299u,

        M2C_HeroStatus = 1835021438u,

        M2C_MailStatus = 1572849423u,

        A2M_MailStatus = 4185955838u,

        M2C_MallStatus = 4176543748u,

        M2C_Heros = 3393878507u,

        C2M_CreateBattle = 3238628813u,

        M2C_CreateBattle = 2798046875u,

        M2C_BattleResult = 568751157u,

        M2C_BattleFinish = 3552048766u,

        M2C_DB_GOVERNMENT_DATA = 4005533696u,

        C2M_Government = 1313079234u,

        M2C_Government = 2259774134u,

        C2M_UpdateGovernment = 1186272131u,

        C2M_FriendIDSearch = 3289836915u,

        M2C_FriendIDSearch = 2330933317u,

        M2A_FriendIDSearch = 625971940u,

        A2M_FriendIDSearch = 221690167u,

        C2M_AddFriendApply = 995492924u,

        M2C_AddFriendApply = 2941474495u,

        M2A_AddFriendApply = 348538692u,

        A2M_AddFriendApply = 59045374u,

        M2C_DB_FRIEND_DATA = 731054665u,

        M2C_DB_CHECKFRIEND_DATA = 1509857746u,

        C2M_GetCheckFriend = 2002362336u,

        M2C_GetCheckFriend = 290628498u,

        C2M_CheckAdd = 625465417u,

        M2C_CheckAdd = 3341343634u,

        M2A_CheckAdd = 192996357u,

        A2M_CheckAdd = 3979892593u,

        C2M_GetFriend = 3616783290u,

        M2C_GetFriend = 753004865u,

        C2M_SendEnergy = 3596662900u,

        C2M_RequestFriendInfo = 1406169949u,

        M2A_RequestFriendInfo = 3152877275u,

        A2M_RequestFriendInfo = 789635637u,

        M2C_RequestFriendInfo = 3146389420u,

        M2C_SendEnergy = 1163325679u,

        M2A_SendEnergy = 3738960362u,

        C2M_ReciveEnergy = 3001248625u,

        M2C_ReciveEnergy = 934589425u,

        M2A_ReciveEnergy = 2711337150u,

        C2M_DelFriend = 1782612376u,

        M2C_DelFriend = 2882561786u,

        M2A_DelFriend = 3248559743u,

        C2M_UpdateFriendNumber = 436152513u,

        /// <summary>
        /// Enum.Parse is case-sensitive unless asked to ignore case. The text
        /// "M2C_UpdateFriendNumber" therefore does not match this member, while the ignore-case
        /// overload does.
        /// </summary>
        M2C_UPdateFriendNumber = 3960865044u,

        M2C_DB_ADVENTURER_DATA = 1417990543u,

        M2C_DB_AWARD_DATA = 2600045162u,

        C2M_DrawCard = 295258132u,

        M2C_DrawCard = 760824794u,

        DB_DRAWACTIVITY_DATA = 4088232322u,

        M2A_SaveAdventurer = 1095790927u,

        M2A_SellAdventurers = 3097748799u,

        C2M_EnergyResume = 2594552821u,

        M2C_EnergyResume = 2829793157u,

        C2M_ExploreResume = 3783486671u,

        M2C_ExploreResume = 1470095016u,

        C2M_FenceExpand = 1319666888u,

        M2C_FenceExpand = 3099362424u,

        C2A_CreateCharacter = 2693424950u,

        C2A_CreateCharacterEx = 1488436286u,

        A2C_CreateCharacter = 1947531600u,

        C2M_Test = 4052913308u,

        C2A_NameRepeat = 2682561068u,

        A2C_NameRepeat = 2370212374u,

        C2M_UpdateAdventurer = 2299694687u,

        M2C_UpdateAdventurer = 3788036574u,

        C2M_Organize = 1019710015u,

        M2C_Organize = 2794876571u,

        C2M_ClearTeam = 2507526351u,

        M2C_ClearTeam = 1192189964u,

        C2M_RequestMate = 496308012u,

        M2C_RequestMate = 387665209u,

        M2A_RequestMate = 3197093207u,

        A2M_RequestMate = 3034062056u,

        C2M_RequestMember = 1668684578u,

        M2A_RequestMember = 2908595701u,

        A2M_RequestMember = 1801599592u,

        M2C_RequestMember = 3704500385u,

        C2M_RequestTerritory = 3616385717u,

        M2A_RequestTerritory = 275467136u,

        A2M_RequestTerritory = 1733083484u,

        M2C_RequestTerritory = 3946892276u,

        M2C_BattleGetAdventurer = 739016319u,

        A2C_NoAccount = 1492687562u,

        C2M_GetStory = 3793272250u,

        M2C_GetStory = 3930582646u,

        C2M_SaveStory = 2800901860u,

        M2C_SaveStory = 625822648u,

        M2A_SaveStory = 3200956772u,

        C2M_GetAward = 2512730958u,

        M2C_GetAward = 1366537605u,

        C2M_SaveAward = 3070105479u,

        M2C_SaveAward = 3823248159u,

        M2A_SaveAward = 1071955487u,

        M2A_DelActivitySoloAward = 2003499216u,

        C2M_LockAdventurer = 1256110178u,

        M2C_LockAdventurer = 1802739099u,

        DB_ACTIVITY_DATA = 707305566u,

        A2M_AllActivity = 2552430736u,

        C2M_GetActivity = 196833656u,

        M2C_GetActivity = 1699059773u,

        A2M_AllServerValueSwitch = 1730463614u,

        DB_SWITCH_DATA = 1000011729u,

        C2M_GetSwitch = 2167804587u,

        M2C_GetSwitch = 3257205542u,

        M2C_ACTIVITYLOG_DATA = 3916287994u,

        M2A_SaveActivityLog = 3037216077u,

        DB_ACTIVITYAWARD_DATA = 4163167190u,

        M2A_GetActivityAward = 3750404972u,

        C2M_SendInviteCode = 4082144469u,

        M2C_SendInviteCode = 2593129528u,

        M2A_SendInviteCode = 1387568754u,

        A2M_SendInviteCode = 499173731u,

        M2A_DecPointsLog = 2852727911u,

        M2A_OnlineCount = 2705006693u,

        M2A_TempUpdateData = 3111387539u,

        /// <summary>
        /// At 4293036115, A2M_UpdataActivity is 1931180 below the uint ceiling of 4294967295.
        /// Unchecked addition of that much or more to its value wraps around to a small number.
        /// </summary>
        A2M_UpdataActivity = 4293036115u,

        A2M_BackendDeleteData = 217528338u,

        A2M_UpdataActivityAward = 1447209211u,

        A2M_UpdataGovernment = 1047279401u,

        A2M_UpdataAdventurer = 1523517590u,

        A2M_UpdataDrawUp = 1196377210u,

        C2M_AccountLock = 1060495042u,

        M2A_AccountLock = 2031031123u,

        A2M_AccountLock = 1910553889u,

        M2C_AccountLock = 3340541546u,

        C2M_GetVItemForCardNo = 2900233306u,

        M2A_GetVItemForCardNo = 3995152961u,

        A2M_GetVItemForCardNo = 1337832586u,

        M2C_GetVItemForCardNo = 1766350829u,

        C2M_GetNotifyData = 1435487655u,

        M2C_GetNotifyData = 2728336857u,

        M2C_DB_GUILD_DATA = 915417382u,

        M2C_DB_GUILDMEMBER_DATA = 2213718588u,

        M2C_DB_GUILDMSG_DATA = 871235640u,

        M2C_TerritoryData = 2521854607u,

        C2M_SelfMember = 533605823u,

        M2A_SelfMember = 3719831007u,

        A2M_SelfMember = 2467468383u,

        M2C_SelfMember = 2358289664u,

        C2M_GetGuild = 3943944197u,

        M2A_GetGuild = 589091062u,

        A2M_GetGuild = 1740787989u,

        M2C_GetGuild = 731811919u,

        C2M_GoToGuild = 3872707829u,

        M2A_GoToGuild = 4201635163u,

        A2M_GoToGuild = 4152982821u,

        M2C_GoToGuild = 1504192073u,

        /// <summary>
        /// CreateGuild, like many guild operations here, has four forms under the C2M_, M2A_, A2M_
        /// and M2C_ prefixes. Each is a separate id with its own number, and none can be computed
        /// from another.
        /// </summary>
        C2M_CreateGuild = 3777806797u,

        M2A_CreateGuild = 2250047581u,

        A2M_CreateGuild = 4079887910u,

        M2C_CreateGuild = 1647489223u,

        C2M_GuildContribution = 3219843453u,

        M2A_GuildContribution = 1321226766u,

        A2M_GuildContribution = 1903596256u,

        M2C_GuildContribution = 2408366750u,

        C2M_GuildApply = 2534593666u,

        M2A_GuildApply = 1420303123u,

        A2M_GuildApply = 2794323138u,

        M2C_GuildApply = 370087427u,

        C2M_CancelApply = 2412850279u,

        M2A_CancelApply = 193022916u,

        A2M_CancelApply = 4032105131u,

        M2C_CancelApply = 2225718846u,

        C2M_GuildLeavel = 314216826u,

        M2A_GuildLeavel = 325928244u,

        A2M_GuildLeavel = 455511546u,

        M2C_GuildLeavel = 1207184171u,

        C2M_GuildDelete = 3118477684u,

        M2A_GuildDelete = 315073390u,

        A2M_GuildDelete = 2641396793u,

        M2C_GuildDelete = 2589686992u,

        C2M_GuildApplyCheck = 665761106u,

        M2A_GuildApplyCheck = 3723088458u,

        A2M_GuildApplyCheck = 299916173u,

        M2C_GuildApplyCheck = 4173243822u,

        C2M_DelMember = 1076725905u,

        M2A_DelMember = 4181881840u,

        A2M_DelMember = 1257778405u,

        M2C_DelMember = 3691643313u,

        C2M_GetMember = 43944467u,

        M2A_GetMember = 2593627169u,

        A2M_GetMember = 439093388u,

        M2C_GetMember = 1023967858u,

        C2M_GetApply = 3298666864u,

        M2A_GetApply = 2478807303u,

        A2M_GetApply = 2722608523u,

        M2C_GetApply = 1847520915u,

        C2M_MemberTypeSet = 1550856126u,

        M2A_MemberTypeSet = 3847566040u,

        A2M_MemberTypeSet = 2851130722u,

        M2C_MemberTypeSet = 3562506583u,

        C2M_MemberEditTitle = 4040253151u,

        M2A_MemberEditTitle = 418999501u,

        A2M_MemberEditTitle = 3815490075u,

        M2C_MemberEditTitle = 3809489936u,

        C2M_PostGuildMsg = 3623488604u,

        M2A_PostGuildMsg = 1932999598u,

        A2M_PostGuildMsg = 2929487838u,

        M2C_PostGuildMsg = 4285701092u,

        C2M_GetGuildMsg = 4255382130u,

        M2A_GetGuildMsg = 4154257926u,

        A2M_GetGuildMsg = 719846987u,

        M2C_GetGuildMsg = 3613664944u,

        C2M_DelMsg = 1508399997u,

        M2A_DelMsg = 2398701731u,

        A2M_DelMsg = 1593481880u,

        M2C_DelMsg = 3834713975u,

        C2M_GuildLevelUp = 2530986586u,

        M2A_GuildLevelUp = 3414935781u,

        A2M_GuildLevelUp = 1297974752u,

        M2C_GuildLevelUp = 3029740819u,

        /// <summary>
        /// M2A_SaveMember exists in one form only, with no matching member under another prefix. A
        /// counterpart id therefore cannot be derived from this name by swapping prefixes.
        /// </summary>
        M2A_SaveMember = 4200552776u,

        C2M_MasterChange = 2011195223u,

        M2A_MasterChange = 2807563254u,

        A2M_MasterChange = 796379207u,

        M2C_MasterChange = 302964270u,

        M2C_DB_RANKPERSON_DATA = 2725519821u,

        C2M_GetRank = 2202469201u,

        M2A_GetRank = 3222973011u,

        A2M_GetRank = 1755753128u,

        M2C_GetRank = 868357640u,

        M2C_DB_RANKPVP_DATA = 617352457u,

        C2M_ReadPost = 559856156u,

        M2A_ReadPost = 902774363u,

        A2M_ReadPost = 3686143491u,

        M2C_ReadPost = 989682627u,

        M2C_AddContribution = 2178235344u,

        M2A_AddContribution = 866954705u,

        C2M_GetTerritoryResult = 292272220u,

        M2A_GetTerritoryResult = 1289096875u,

        A2M_GetTerritoryResult = 525001897u,

        M2C_GetTerritoryResult = 1897615132u,

        C2M_FastSaveAward = 3298075014u,

        M2C_FastSaveAward = 3563224272u,

        C2M_FastSaveStory = 2175500491u,

        M2C_FastSaveStory = 2016137881u,

        M2C_DB_ADVENTURERBOOK_DATA = 2394690298u,

        C2M_GetAdventurerBookBonus = 3662585556u,

        /// <summary>
        /// This name differs from C2M_GetAdventurerBookBonus beyond the prefix, so pairing members
        /// by replacing the prefix text would not find it.
        /// </summary>
        M2C_GettAdventurerBookBonus = 2648767630u,

        C2M_RequestInitAdventurerBook = 3142219891u,

        M2C_UpdateAdventurerBook = 972318915u,

        M2A_SaveAdventurerBook = 930907351u,

        C2M_AdventurerGoExplore = 1088754493u,

        M2C_AdventurerGoExplore = 1442719072u,

        C2M_GetExploreResult = 4240156805u,

        M2C_GetExploreResult = 38083722u,

        C2M_ExploreAcce = 3491731376u,

        M2C_ExploreAcce = 3480045662u,

        C2M_ExploreCancel = 3684165252u,

        M2C_ExploreCancel = 4286782991u,

        M2A_SetInviteBonus = 3485214618u,

        M2C_DB_TEAMBOSS = 1590195368u,

        M2C_DB_MYTEAMBOSS = 1364297868u,

        C2M_CallBoss = 1656456245u,

        M2A_CallBoss = 160456936u,

        A2M_CallBoss = 420163496u,

        M2C_CallBoss = 1081951683u,

        C2M_GetBoss = 1289670889u,

        M2A_GetBoss = 3114027558u,

        A2M_GetBoss = 3427116483u,

        M2C_GetBoss = 3298783059u,

        C2M_CheckBoss = 951715497u,

        M2A_CheckBoss = 4173236682u,

        A2M_CheckBoss = 644783571u,

        M2C_CheckBoss = 1741019750u,

        M2A_TeamBossBattleResult = 3368702860u,

        A2M_TeamBossBattleResult = 2051944511u,

        M2C_TeamBossBattleResult = 1438123627u,

        C2M_GetTeamBossAward = 3540810772u,

        M2A_GetTeamBossAward = 3582841614u,

        A2M_GetTeamBossAward = 1429021432u,

        M2C_GetTeamBossAward = 2483975911u,

        C2M_SaveTeamBossAward = 3183445124u,

        M2A_SaveTeamBossAward = 2588527394u,

        A2M_SaveTeamBossAward = 2179649514u,

        M2C_SaveTeamBossAward = 1920145089u,

        C2M_AddTeamBossPoint = 492502910u,

        M2A_AddTeamBossPoint = 1447147659u,

        A2M_AddTeamBossPoint = 2306114933u,

        M2C_AddTeamBossPoint = 813263149u,

        M2C_DB_PVPINFO_DATA = 2976436117u,

        M2C_DB_PVPBATTLELOG_DATA = 1936171623u,

        A2M_GetAllPVPInfo = 173636382u,

        C2M_PVPRefreshEnemy = 346257709u,

        M2C_PVPRefreshEnemy = 537796143u,

        C2M_BattleResult = 662010438u,

        M2C_Talk = 1655009509u,

        C2M_ItemRecycle = 1932606928u,

        C2M_ItemUse = 1465184977u,

        C2M_ItemShopBuy = 3383540525u,

        C2M_ItemEquip = 3578936309u,

        C2M_ItemEquips = 2368369406u,

        C2M_UpdateHeroFeeling = 477591389u,

        C2M_SendMail = 1046456023u,

        C2M_UpdateMail = 2100247249u,

        C2M_DeleteCheckMail = 2450831717u,

        C2M_CheckReceiver = 3933350329u,

        M2C_CheckReceiver = 543768067u,

        C2M_CheckReceiverEx = 1559357241u,

        M2C_CheckReceiverEx = 3615219282u,

        C2M_ModifyFlag = 3586143514u,

        M2C_ModifyFlag = 929545728u,

        C2M_HeroSelToAdv = 2213322361u,

        M2C_HeroSelToAdv = 2663605657u,

        C2M_AdvQuickFinish = 1748890546u,

        M2C_AdvFinish = 1566270377u,

        /// <summary>
        /// C2M_InAppBilling and C2M_InAppBillingForIOS, with their M2C_ counterparts, are four
        /// separate ids. Code telling the variants apart does so only by number.
        /// </summary>
        C2M_InAppBilling = 1934675368u,

        M2C_InAppBilling = 3125614162u,

        C2M_InAppBillingForIOS = 3754197104u,

        M2C_InAppBillingForIOS = 3449257459u,

        C2M_UpdateMessage = 1794607769u,

        M2C_UpdateMessage = 223527341u,

        C2M_UpdatePVPMember = 851264668u,

        M2C_UpdatePVPMember = 3332046299u,

        C2M_GetPVPEnemyData = 3029227155u,

        M2C_GetPVPEnemyData = 3763059546u,

        M2A_GetPVPEnemyData = 1909065056u,

        A2M_GetPVPEnemyData = 444041836u,

        M2A_SavePVPInfo = 844584388u,

        M2C_SavePVPInfo = 3183220929u,

        C2M_GetPVPRank = 1660482632u,

        M2C_GetPVPRank = 2169814891u,

        M2C_SavePVPBattleLog = 669244434u,

        M2A_SavePVPBattleLog = 2031186271u,

        /// <summary>
        /// M2C_PVPBattleFinish and M2C_BattleFinish share a suffix but are distinct ids, 748837591
        /// and 3552048766, so a check against one does not catch the other.
        /// </summary>
        M2C_PVPBattleFinish = 748837591u,

        C2M_PVPResume = 2090976287u,

        M2C_PVPResume = 3943419500u,

        C2M_CrystalChange = 2114476967u,

        M2C_CrystalChange = 1552801817u,

        C2M_MakeWeapon = 2180064571u,

        M2C_MakeWeapon = 1698006659u,

        M2C_UpdatePlayerAcheivement = 3179603551u,

        C2M_QuickMallUse = 1271026460u,

        M2C_QuickMallUse = 2823911014u,

        C2M_ItemReinforce = 426511994u,

        M2C_ItemReinforce = 3390217011u,

        C2M_GetLoginReward = 3304649615u,

        C2M_GetEventVItem = 3477381829u,

        M2C_UpdatePoint = 301229647u,

        A2M_UpdatePoint = 1129784376u,

        C2M_RequestPoint = 3233104075u,

        /// <summary>
        /// M2A_Login and A2M_Login sit apart from C2A_Login and A2C_Login near the top. All four
        /// share the Login suffix but have distinct numbers, so matching on the suffix alone would
        /// merge them.
        /// </summary>
        M2A_Login = 2273684703u,

        A2M_Login = 2643837440u,

        M2A_PlayerDBData = 4064131309u,

        M2A_PlayerDBDataCache = 3592147225u,

        M2A_DisconnectClient = 288213722u,

        M2A_TerritoryScore = 2893628608u,

        M2A_SaveQuest = 4164454475u,

        M2A_SaveHero = 2331809179u,

        M2A_SaveMail = 3957277605u,

        M2A_CheckReceiver = 1516818744u,

        A2M_CheckReceiver = 912443121u,

        M2A_CheckReceiverEx = 3082084964u,

        A2M_CheckReceiverEx = 991447301u,

        A2M_UpdateDBPlayers = 2186630801u,

        M2A_SaveItem = 3121679293u,

        M2A_SaveItems = 3386746739u,

        M2A_SaveMall = 2091731339u,

        A2M_DisconnectClient = 3189523152u,

        A2M_Note = 710307914u,

        A2M_UpdatePoints = 3107622506u,

        M2A_AddPlayerAcheivement = 1948100359u,

        M2A_SaveEvaluation = 1478338015u,

        /// <summary>
        /// ENCMD_ and EN2ACCMD_ members use yet another naming pattern. Like the LOGCMD_ members,
        /// they occupy the same uint value space as every other member here.
        /// </summary>
        ENCMD_RequestEncodeReceiptConfirm = 639277733u,

        EN2ACCMD_RequestEncodeReceiptConfirm = 2688399178u,

        ENCMD_RequestBuyPointItem = 4156449203u,

        EN2ACCMD_RequestBuyPointItem = 878276585u,

        ACPRT_DBRITEM_DATA = 3711249103u,

        C2M_GuildInfo = 324571421u,

        C2M_GuildList = 3511283284u,

        C2M_LeaveGuild = 3279401255u,

        C2M_GuildDisband = 2023049653u,

        M2C_CreateCharacter = 1290654547u,

        M2A_DeleteItem = 4067466588u,

        C2M_SellItem = 560172744u,

        M2C_SellItem = 3322488124u,

        M2C_ItemEquip = 3003541695u,

        C2M_GetGovernment = 4230963026u,

        M2A_GetGovernment = 3546083281u,

        A2M_GetGovernment = 1692021765u,

        /// <summary>
        /// These two are separate from C2M_UpdateAdventurer and M2C_UpdateAdventurer even though
        /// the names begin alike. Ids compare as whole numbers, never by name prefix.
        /// </summary>
        C2M_UpdateAdventurerList = 1176534580u,

        M2C_UpdateAdventurerList = 1936460102u,

        A2M_PlayerAdventurer = 1097024720u,

        /// <summary>
        /// A push with no body that tells the client a new version is out (NetworkTask resets the
        /// connection on it).
        /// </summary>
        M2C_NoticeVerUp = 1000001u,

        /// <summary>
        /// Version is the final member and ends without a trailing comma, so a member added after
        /// it needs a comma placed here first. Its number, like every other, is a literal and does
        /// not come from any build or assembly version.
        /// </summary>
        Version = 866883097u
    }
}
