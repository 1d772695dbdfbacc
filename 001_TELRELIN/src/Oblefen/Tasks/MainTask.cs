/*
 * Builds the main menu screen under GData.m_MainPanel, then applies each server reply to the
 * shared player state in GData.PlayerParams and to whichever child windows of m_MainScreenControll
 * are open. Each M2C_ handler unpacks ProtocolBase.Data into its typed packet and updates caches
 * such as the adventurer, item, mail, friend, guild, award and story collections. It then notifies
 * the window whose current scene matches that reply. OnAddTask creates the screen hidden, and
 * M2C_SelfData fills it with the player's data and shows it. LateUpdate runs a replaceable handler
 * that polls the network task until that task is gone, and M2C_PlayerMail sends a read
 * acknowledgement back.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.Tasks.Base;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network;

namespace Oblefen.Tasks
{   
    /// <summary>
    /// Task registered under TaskType.MainTask. Its one controller field, m_MainScreenControll, is
    /// what nearly every handler below reaches through, so those handlers expect ShowMainScreen to
    /// have set it, either from OnAddTask or from M2C_SelfData.
    /// </summary>
    public class MainTask : Task 
    {
        public const int Message_Protocol = 23000;
        /// <summary>
        /// Set only in ShowMainScreen, from the MainScreenControll component of the instantiated
        /// prefab. It keeps its previous value when the main panel or the instance is missing,
        /// which is why M2C_SelfData checks it for null and rebuilds the screen.
        /// </summary>
        public MainScreenControll m_MainScreenControll;                 //Tidy up MainScreenControll Scene
        /// <summary>
        /// Called once per LateUpdate while it is non-null. D_ConnectIDLEUpDate clears it to switch
        /// the polling off, and nothing in this class sets it again after OnAddTask.
        /// </summary>
        private delegateMethod m_lateUpdateHandler = null;              //Scheduled function
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="priority">The task priority</param>
        public MainTask(int priority)
            : base(TaskType.MainTask, priority)
        {
        }
        /// <summary>
        /// When added the task to task scheduler
        /// </summary>
        public override void OnAddTask()
        {
            // Start polling the network task from the next LateUpdate onward.
            m_lateUpdateHandler = D_ConnectIDLEUpDate;
            // The screen is built here but hidden straight away. M2C_SelfData activates it once
            // the player's own data has been loaded, so the menu only becomes visible after it has
            // been filled.
            ShowMainScreen();
            m_MainScreenControll.gameObject.SetActive(false);
        }
        /// <summary>
        /// When removed the task from task scheduler
        /// </summary>
        public override void OnRelease()
        {
        }
        /// <summary>
        /// Register as a callback function
        /// </summary>
        public override void LateUpdate()
        {
            // The null check is what lets D_ConnectIDLEUpDate stop the polling by clearing the
            // handler. After that, LateUpdate does nothing for the rest of the task's life.
            if(m_lateUpdateHandler != null)
                m_lateUpdateHandler();
        }
        /// <summary>
        /// Register as a callback function
        /// </summary>
        private void D_ConnectIDLEUpDate()
        {
            // Looks up the network task each frame. When GData no longer returns one, the handler
            // removes itself and returns, so the lookup is not repeated on later frames.
            NetworkTask task = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
            if(task == null)
            {
                m_lateUpdateHandler = null;
                return;
            }
            switch (task.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                case ConnectStatus.Connecting:
                case ConnectStatus.Connected:
                default:
                    break;
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    break;
            }
        }
        /// <summary>
        /// When received the task's message
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public override object HandleMessage(Message msg)
        {
            // Returns null for every message it is given. The replies this task reacts to arrive
            // through the public M2C_ methods below instead.
            return null;

        }       
        /// <summary>
        /// Create Character
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CreateCharacterResult(ProtocolBase protocol)
        {
            M2C_CreateCharacterResult recvParam = new M2C_CreateCharacterResult();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Update Chat data
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ResponseChannelSpeak(ProtocolBase protocol)
        {
            M2C_ResponseChannelSpeak recvParam = new M2C_ResponseChannelSpeak();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Set character information
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SelfData(ProtocolBase protocol)
        {
            M2C_SelfData recvParam = new M2C_SelfData();
            recvParam.Unpack(protocol.Data);

            // Player parameters are updated first and the screen refreshed after. Several other
            // handlers that call m_MainScreenControll.LoadSelfData use the same order.
            GData.PlayerParams.LoadSelfData(recvParam);

            // Rebuilds the screen if it was never created, so the calls below have a controller.
            // ShowMainScreen can still leave the field null when the main panel is missing.
            if (m_MainScreenControll == null) ShowMainScreen();
            m_MainScreenControll.LoadSelfData();

            // The screen that OnAddTask hid becomes visible here, after its data is loaded.
            m_MainScreenControll.gameObject.SetActive(true);
            // The mail window is optional. Its new-mail marker is refreshed only when that window
            // exists.
            if (m_MainScreenControll.m_MaidWndControll != null)
                m_MainScreenControll.m_MaidWndControll.UpdateNewMail();
        }
        /// <summary>
        ///  Send Fried information
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_RequestFriendInfo(ProtocolBase protocol)
        {
            M2C_RequestFriendInfo recvParam = new M2C_RequestFriendInfo();
            recvParam.Unpack(protocol.Data);

            // Friend info is routed by the friend window's current scene. GUILD goes to the
            // guild's member view, RANK goes to the ranking's person view, and any other scene
            // goes to the plain friend view. Nothing is shown when the friend window does not
            // exist.
            if (m_MainScreenControll.m_FriendWndControll != null)
            {
                if (m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
                {
                    m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.MemberInformationShow(recvParam);

                }
                else if (m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.RANK)
                {
                    m_MainScreenControll.m_FriendWndControll.m_RankWndControl.PersonInformationShow(recvParam);
                }
                else
                {
                    m_MainScreenControll.m_FriendWndControll.FriendInformationShow(recvParam);
                }
            }
        }
        #region  Chat Information
        /// <summary>
        /// Private Chat data function
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_PlayerMail(ProtocolBase protocol)
        {
            M2C_PlayerMail recvParam = new M2C_PlayerMail();
            recvParam.Unpack(protocol.Data);
            // readID tracks the highest mail ID that is addressed to this player and was also
            // added to the open chat. 0 means no such mail arrived, and then no read packet is
            // sent.
            long readID = 0;
            foreach (M2C_DB_MAIL_DATA mailData in recvParam.playerMailDBData)
            {
                // Mail is split by receiver. Mail to this player goes into m_Mails and mail to
                // anyone else into m_FriendMails, both keyed by lUniqID.
                if (mailData.pReceiver == GData.PlayerParams.m_pName)
                {
                    // Remove then Add replaces an entry received earlier with the same lUniqID.
                    // Add alone would throw on a repeated key, and Remove of a missing key just
                    // returns false.
                    GData.PlayerParams.m_Mails.Remove(mailData.lUniqID);
                    GData.PlayerParams.m_Mails.Add(mailData.lUniqID, mailData);
                }
                else
                {
                    // Same replace-by-ID for mail whose receiver is not this player.
                    GData.PlayerParams.m_FriendMails.Remove(mailData.lUniqID);
                    GData.PlayerParams.m_FriendMails.Add(mailData.lUniqID, mailData);
                }

                if (m_MainScreenControll.m_ChatWnd != null)
                {
                    // Only mail whose receiver matches the open chat's owner is appended to that
                    // chat. Other mail is stored but not displayed here.
                    if (m_MainScreenControll.m_ChatWnd.m_pOwnerName == mailData.pReceiver)
                    {
                        m_MainScreenControll.m_ChatWnd.AddMessage(mailData);
                        // Example: the open chat belongs to this player and mails 5, 9 and 7
                        // arrive. readID becomes 5, then 9, and stays 9 because 7 is lower.
                        if (mailData.pReceiver == GData.PlayerParams.m_pName && readID < mailData.lUniqID)
                        {
                            readID = mailData.lUniqID;
                        }
                    }
                }
            }
            if (readID > 0)
            {
                // One acknowledgement is posted per packet, carrying the largest shown ID, rather
                // than one per mail.
                NetworkTask.PostPacket(new C2M_ReadMail()
                {
                    lUniqID = readID
                });
            }
        }
        /// <summary>
        /// Removed completed message count number function
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ReadMail(ProtocolBase protocol)
        {
            // The packet form only unpacks nCount and forwards it. The Int16 overload does the
            // work and can also be called directly with a count.
            M2C_ReadMail recvParam = new M2C_ReadMail();
            recvParam.Unpack(protocol.Data);
            M2C_ReadMail(recvParam.nCount);
        }
        /// <summary>
        /// Removed completed message count Error check
        /// </summary>
        /// <param name="count"></param>
        public void M2C_ReadMail(Int16 count)
        {
            // The count received replaces the local unread count outright rather than being added
            // to it. The new-mail marker is refreshed only if the mail window exists.
            GData.PlayerParams.m_nUnreadMails = count;

            if (m_MainScreenControll.m_MaidWndControll != null)
                m_MainScreenControll.m_MaidWndControll.UpdateNewMail();
        }
        #endregion  Chat Information
        private System.Collections.IEnumerator AfterSelfData()
        {
            
            yield return new WaitForSeconds(0.1f);
        }
        /// <summary>
        /// Power Information
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Resources(ProtocolBase protocol)
        {
            M2C_Resources recvParam = new M2C_Resources();
            recvParam.Unpack(protocol.Data);

            // Energy is taken from the whole packet through LoadEnergy. No screen refresh is made
            // by this handler.
            GData.PlayerParams.LoadEnergy(recvParam);
        }
        /// <summary>
        /// Error Message Popup
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Note(ProtocolBase protocol)
        {
            M2C_Note recvParam = new M2C_Note();
            recvParam.Unpack(protocol.Data);
            // The note ID selects a string table entry. A note with no entry is still shown when
            // it carries parameters, because "{0}" is then used as the format and the first
            // parameter becomes the whole text.
            _STRINGDATA_ str = _GAMEDATA_<uint, _STRINGDATA_>.GetData(recvParam.uNoteID);
            // Nothing to show: the ID has no text and there are no parameters.
            if(str == null && recvParam.Params.Length <= 0) return;

            // For note 207, when the vestiges window exists, the battle entry is reopened and the
            // sally menu unlocked before the popup is created.
            if (recvParam.uNoteID == 207 && m_MainScreenControll.m_VestigesWndControll != null)//Or Adventurer Scene Return If
            {
                m_MainScreenControll.m_VestigesWndControll.BattleOpen();
                m_MainScreenControll.m_VestigesWndControll.m_SallyControll.m_MenuLock = false;
            }

            // Notes 339 and 447 get a yes/no popup whose yes answer leads to a shop screen. Every
            // other note gets a plain popup where both answers run IsCancel. All three popups use
            // string 1011 as the title.
            if (recvParam.uNoteID == 339)
            {
                // The message is the table text used as a format string with recvParam.Params as
                // its arguments, or "{0}" when the table has no text.
                CommonAskWnd.CreateCommonYesNoWnd
                    (_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                    string.Format(str != null ? str.pString : "{0}", recvParam.Params), 
                    GoBuyPoint, IsCancel);
            }
            else if (recvParam.uNoteID == 447)
            {
                // Same popup shape as note 339, with GoCrystalChange as the yes answer.
                CommonAskWnd.CreateCommonYesNoWnd
                    (_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                    string.Format(str != null ? str.pString : "{0}", recvParam.Params),
                    GoCrystalChange, IsCancel);
            }
            else
            {
                // Both answers of the plain popup run IsCancel, so either answer releases the
                // skill-combine lock when it is held.
                CommonAskWnd.CreateCommonAskWnd
                    (_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                    string.Format(str != null ? str.pString : "{0}", recvParam.Params), IsCancel, IsCancel);
            }
        }

        /// <summary>
        /// Yes answer for note 339. The name passed to CallLeave selects the shop screen, and both
        /// shop callbacks return true to the popup.
        /// </summary>
        bool GoBuyPoint()
        {
            m_MainScreenControll.CallLeave("ShopWndBuyPoint");
            return true;
        }

        /// <summary>
        /// Yes answer for note 447. It has the same shape as GoBuyPoint but a different shop
        /// target.
        /// </summary>
        bool GoCrystalChange()
        {
            m_MainScreenControll.CallLeave("ShopWndCrystalChange");
            return true;
        }

        /// <summary>
        /// Cancel or close callback for most popups in this class. It calls outLock on the
        /// skill-combine part only when the controller, the adventurer window and that part all
        /// exist. It returns true in every case.
        /// </summary>
        bool IsCancel()
        {
            if (m_MainScreenControll != null && m_MainScreenControll.m_AdventurerWndControll != null
                && m_MainScreenControll.m_AdventurerWndControll.m_SkillCombine != null)
            {
                m_MainScreenControll.m_AdventurerWndControll.m_SkillCombine.outLock();
            }
            return true;
        }

        /// <summary>
        /// Hero Requirement
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_HeroStatus(ProtocolBase protocol)
        {
            M2C_HeroStatus recvParam = new M2C_HeroStatus();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Mail List Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_MailStatus(ProtocolBase protocol)
        {
            M2C_MailStatus recvParam = new M2C_MailStatus();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Recurit Hero list
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Heros(ProtocolBase protocol)
        {
            M2C_Heros recvParam = new M2C_Heros();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Front line Hero Select Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_HeroSelection(ProtocolBase protocol)
        {
            M2C_HeroSelection recvParam = new M2C_HeroSelection();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Heroes switch return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_HeroSelToAdv(ProtocolBase protocol)
        {

        }
        /// <summary>
        /// Hero Fire return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_FireHero(ProtocolBase protocol)
        {
            M2C_FireHero recvParam = new M2C_FireHero();
            recvParam.Unpack(protocol.Data);

        }
        /// <summary>
        /// Change Hero status Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_StatusRebuildHero(ProtocolBase protocol)
        {
            M2C_StatusRebuildHero recvParam = new M2C_StatusRebuildHero();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Hero Fusion Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SummonHero(ProtocolBase protocol)
        {
            M2C_SummonHero recvParam = new M2C_SummonHero();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Battle Skip return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SkipBattle(ProtocolBase protocol)
        {
            M2C_SkipBattle recvParam = new M2C_SkipBattle();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Adventure status up return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Alchemy_StatusUpgrade(ProtocolBase protocol)
        {
            M2C_Alchemy_StatusUpgrade recvParam = new M2C_Alchemy_StatusUpgrade();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Adventure Skill Fusion return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Alchemy_SkillFusion(ProtocolBase protocol)
        {
            M2C_Alchemy_SkillFusion recvParam = new M2C_Alchemy_SkillFusion();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Adventure Skill Deletion Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Alchemy_SkillRemove(ProtocolBase protocol)
        {
            M2C_Alchemy_SkillRemove recvParam = new M2C_Alchemy_SkillRemove();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Adventure Skill upgrade Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Alchemy_SkillUpgrade(ProtocolBase protocol)
        {
            M2C_Alchemy_SkillUpgrade recvParam = new M2C_Alchemy_SkillUpgrade();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Response Hero RankUp 
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Alchemy_HeroRankUp(ProtocolBase protocol)
        {
            M2C_Alchemy_HeroRankUp recvParam = new M2C_Alchemy_HeroRankUp();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Response Item Enfoce.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_TechLevel(ProtocolBase protocol)
        {
            M2C_TechLevel recvParam = new M2C_TechLevel();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Summon Hero List request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_QuestStatus(ProtocolBase protocol)
        {
            M2C_QuestStatus recvParam = new M2C_QuestStatus();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Response Battle Create
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CreateBattle(ProtocolBase protocol)
        {
            M2C_CreateBattle recvParam = new M2C_CreateBattle();
            recvParam.Unpack(protocol.Data);

            // Only adventurers already in m_AdventurerList are refreshed from the battle packet.
            // Unknown IDs are skipped rather than added.
            foreach (M2C_DB_ADVENTURER_DATA data in recvParam.adventurers)
            {
                if (GData.PlayerParams.m_AdventurerList.ContainsKey(data.lUniqueID))
                {
                    GData.PlayerParams.m_AdventurerList[data.lUniqueID] = data;
                }
            }


            // The battle point must have a row in the point table. Otherwise the handler stops
            // after the adventurer refresh, with no window change and no energy cost.
            _POINTDATA_ PointData = _GAMEDATA_<uint, _POINTDATA_>.GetData(recvParam.point);
            if (PointData == null)
            {
                return;
            }

            // Point 40001 is the one value that selects PVPBattleStart further down.
            bool isPVPBattle = ( recvParam.point == 40001 ? true : false );

            // The point's group row may be missing. A null group only rules out the guild
            // team-boss branch below.
            _VESTIGESDATA_ Vestigegroup = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(PointData.ugroup);

            // The vestiges window is left first when it is the current one.
            if ( m_MainScreenControll != null && m_MainScreenControll.m_NowWnd == MainScreenControll.Wnd.VESTIGES)
            {
                m_MainScreenControll.CallLeave("VestigesWnd");
            }
            // own == -1 sets m_bIsYourTerritory, and any other value clears it.
            m_MainScreenControll.m_bIsYourTerritory = ( recvParam.own == -1 ? true : false );


            // A leftover battle window is destroyed before a new one is loaded, so the old window
            // is not kept alongside the new one.
            if (m_MainScreenControll.m_BattleWnd != null)
                GameObject.Destroy(m_MainScreenControll.m_BattleWnd.gameObject);

            // Energy is charged locally by adding the negative of the point's uEnergy. For
            // example, uEnergy 5 lowers the player's energy by 5.
            GData.PlayerParams.AddEnergy(-PointData.uEnergy);
            // m_IsBattle stays true until M2C_BattleResult, M2C_BattleFinish or
            // M2C_PVPBattleFinish destroys the battle window. M2C_GetActivity reads it to skip the
            // map effect during a battle.
            m_MainScreenControll.m_IsBattle = true;
            m_MainScreenControll.m_ActivityBattleID = recvParam.ActivityData.uID;
            m_MainScreenControll.m_uBattlePoint = recvParam.point;


            // The local JP setting, the JP test server and the JP server all load the
            // BattleWnd_Cosmos prefab, and so do their CN counterparts. Every other server type
            // loads BattleWnd.
            if (( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS) ||
                (GData.g_ServerType == GData.SERVERTYPE.JP_TEST) ||
                (GData.g_ServerType == GData.SERVERTYPE.JP) )
            {
                m_MainScreenControll.LoadNextWnd("BattleWnd_Cosmos");
            }
            else if (( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN) ||
                (GData.g_ServerType == GData.SERVERTYPE.CN_TEST) ||
                (GData.g_ServerType == GData.SERVERTYPE.CN ) )
            {
                m_MainScreenControll.LoadNextWnd("BattleWnd_Cosmos");
            }
            else
            {
                m_MainScreenControll.LoadNextWnd("BattleWnd");
            }


            // Group type 41, with the vestiges window in its GUILD_BATTLE scene, hands the reply
            // to the team boss control. Otherwise a PVP point starts a PVP battle and any other
            // point starts a normal battle.
            if (Vestigegroup != null && Vestigegroup.uType == 41 &&
                m_MainScreenControll.m_VestigesWndControll != null &&
                m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE)
            {
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl.GoToBattleResponse(recvParam);
            }
            else if (isPVPBattle)
            {
                m_MainScreenControll.PVPBattleStart();
            }
            else
            {
                m_MainScreenControll.BattleStart();
            }
            // The battle window is given the point row and the full reply, then activated. The
            // call reads m_BattleWnd after the load and start calls above have run.
            m_MainScreenControll.m_BattleWnd.M2C_CreateBattle(PointData, recvParam);

            m_MainScreenControll.m_BattleWnd.gameObject.SetActive(true);
        }
        /// <summary>
        /// Response Battle Result
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_BattleResult(ProtocolBase protocol)
        {
            M2C_BattleResult recvParam = new M2C_BattleResult();
            recvParam.Unpack(protocol.Data);

            // Teardown shared with M2C_BattleFinish and M2C_PVPBattleFinish. It destroys the
            // battle window, marks VESTIGES as the current window and clears m_IsBattle, and it
            // runs only when a battle window exists.
            if (m_MainScreenControll.m_BattleWnd != null)
            {
                GameObject.Destroy(m_MainScreenControll.m_BattleWnd.gameObject);
                m_MainScreenControll.m_NowWnd = MainScreenControll.Wnd.VESTIGES;
                m_MainScreenControll.m_IsBattle = false;
            }

            // The activity log is stored whether or not a battle window was open.
            GData.PlayerParams.LoadActivityLogData(recvParam.PlayerData.ActivityLogData);
            if (m_MainScreenControll.m_VestigesWndControll != null)
                m_MainScreenControll.m_VestigesWndControll.BattleOver(recvParam);

            // cLevelUp values 1 and 3 cancel the energy notification, passing strings 217 and 218
            // as its text. Any other value leaves it alone.
            if (recvParam.cLevelUp == 1 || recvParam.cLevelUp == 3)
            {
                TELRELIN.Native.CancelEnergyNotify(_GAMEDATA_<uint, _STRINGDATA_>.GetData(217).pString,
                                         _GAMEDATA_<uint, _STRINGDATA_>.GetData(218).pString);
            }
        }
        /// <summary>
        /// Get Energy Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_BattleFinish(ProtocolBase protocol)
        {
            // Unlike M2C_BattleResult, this reads no payload and stores nothing. It only tears
            // down the battle window and reopens the vestiges battle entry.
            if (m_MainScreenControll.m_BattleWnd != null)
            {
                GameObject.Destroy(m_MainScreenControll.m_BattleWnd.gameObject);
                m_MainScreenControll.m_NowWnd = MainScreenControll.Wnd.VESTIGES;
                m_MainScreenControll.m_IsBattle = false;
            }
            if (m_MainScreenControll.m_VestigesWndControll != null)
                m_MainScreenControll.m_VestigesWndControll.BattleOpen();
        }
        /// <summary>
        /// Resonse Story request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Talk(ProtocolBase protocol)
        {
            M2C_Talk recvParam = new M2C_Talk();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Resource Information Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Item(ProtocolBase protocol)
        {
            M2C_Item recvParam = new M2C_Item();
            recvParam.Unpack(protocol.Data);

            // An item whose prototype has no table row is dropped and the list is left unchanged.
            _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(recvParam.dbItemData.uProto);
            if (data == null) return;
            GData.PlayerParams.m_Items.Find(delegate(DB_ITEM_DATA r)
                                            { return r.lUniqueID == recvParam.dbItemData.lUniqueID; });
            // Upsert by lUniqueID: an item already held with the same ID is replaced at its index,
            // which keeps the list order, and a new ID is appended at the end.
            if (GData.PlayerParams.m_Items.Find(delegate(DB_ITEM_DATA r)
                                            { return r.lUniqueID == recvParam.dbItemData.lUniqueID; }) != null)
            {
                GData.PlayerParams.m_Items[GData.PlayerParams.m_Items.FindIndex(delegate(DB_ITEM_DATA r)
                        { return r.lUniqueID == recvParam.dbItemData.lUniqueID; })] = recvParam.dbItemData;
            }
            else
            {
                GData.PlayerParams.m_Items.Add(recvParam.dbItemData);
            }
        }
        /// <summary>
        /// resource change request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Items(ProtocolBase protocol)
        {
            M2C_Items recvParam = new M2C_Items();
            recvParam.Unpack(protocol.Data);


            // Same upsert by lUniqueID as M2C_Item, with one FindIndex per item. A result of -1
            // means the ID is new and the item is appended.
            foreach (DB_ITEM_DATA item in recvParam.dbItemDatas)
            {
                _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uProto);
                if (data == null) return;

                int nRestult = -1;
                if ((nRestult = GData.PlayerParams.m_Items.FindIndex(delegate(DB_ITEM_DATA r)
                { return r.lUniqueID == item.lUniqueID; })) != -1)
                {
                    GData.PlayerParams.m_Items[nRestult] = item;
                }
                else
                {
                    GData.PlayerParams.m_Items.Add(item);
                }
            }
        }
        /// <summary>
        /// Friend search Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CheckReceiver(ProtocolBase protocol)
        {
            M2C_CheckReceiver recvParam = new M2C_CheckReceiver();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Fridend ID Search Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CheckReceiverEx(ProtocolBase protocol)
        {
            M2C_CheckReceiverEx recvParam = new M2C_CheckReceiverEx();
            recvParam.Unpack(protocol.Data);

        }
        /// <summary>
        /// Achivement value request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_UpdatePlayerAcheivement(ProtocolBase protocol)
        {
            M2C_UpdatePlayerAcheivement recvParam = new M2C_UpdatePlayerAcheivement();
            recvParam.Unpack(protocol.Data);
        }
        /// <summary>
        /// Tutorial flag request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ModifyFlag(ProtocolBase protocol)
        {
            M2C_ModifyFlag recvParam = new M2C_ModifyFlag();
            recvParam.Unpack(protocol.Data);
            // The whole flag word is replaced by the server's value, not merged with the local
            // one.
            GData.PlayerParams.m_uFlag = recvParam.flag;

            // The tutorial window, when open, receives the same new flag word.
            if (m_MainScreenControll.m_TutorialWnd != null) m_MainScreenControll.m_TutorialWnd.M2C_ModifyFlag(recvParam.flag);

            // Bit 0 of the flag decides the invite-code control. For example, flag 6 has bit 0
            // clear, so the control is destroyed, while flag 7 keeps it.
            if (m_MainScreenControll.m_InviteCodeControl != null && (GData.PlayerParams.m_uFlag & 1) == 0)
            {
                GameObject.Destroy(m_MainScreenControll.m_InviteCodeControl.gameObject);
            }
        }
        /// <summary>
        /// Item enforce Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ItemReinforce(ProtocolBase protocol)
        {
            M2C_ItemReinforce recvParam = new M2C_ItemReinforce();
            recvParam.Unpack(protocol.Data);
        }

        /// <summary>
        /// VIP Purchase return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_UpdatePoint(ProtocolBase protocol)
        {
            M2C_UpdatePoint recvParam = new M2C_UpdatePoint();
            recvParam.Unpack(protocol.Data);

            // Paid and free points are set as four separate values, current and total for each,
            // before the player panel is redrawn once.
            GData.PlayerParams.SetPoints(recvParam.lPoint);
            GData.PlayerParams.SetTotalPoints(recvParam.lTotalPoint);

            GData.PlayerParams.SetFreePoints(recvParam.lFreePoint);
            GData.PlayerParams.SetTotalFreePoints(recvParam.lTotalFreePoint);

            m_MainScreenControll.UpdatePlayer();
        }
        /// <summary>
        /// News Information Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Government(ProtocolBase protocol)
        {
            M2C_Government recvParam = new M2C_Government();
            recvParam.Unpack(protocol.Data);
            // The government list is loaded first, so the news icon is set from the new data.
            GData.PlayerParams.LoadGovernment(recvParam.governmentlist);
            m_MainScreenControll.SetNewsIcon();
        }
        /// <summary>
        /// Friend search Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_FriendIDSearch(ProtocolBase protocol)
        {
            M2C_FriendIDSearch recvParam = new M2C_FriendIDSearch();
            recvParam.Unpack(protocol.Data);
            // The search result goes straight to the main screen with no local state change.
            m_MainScreenControll.IDSearch(recvParam);
        }
        /// <summary>
        /// Friend ID Search Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_AddFriendApply(ProtocolBase protocol)
        {
            M2C_AddFriendApply recvParam = new M2C_AddFriendApply();
            recvParam.Unpack(protocol.Data);
            // Only the success flag and the server message are passed on. Nothing is stored
            // locally.
            m_MainScreenControll.AddFriendApplyResponse(recvParam.IsSucced, recvParam.pMsg);
        }

        /// <summary>
        /// friend add Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetCheckFriend(ProtocolBase protocol)
        {
            M2C_GetCheckFriend recvParam = new M2C_GetCheckFriend();
            recvParam.Unpack(protocol.Data);
            // Pending friend requests are stored first, then the request counter on the screen is
            // refreshed from them.
            GData.PlayerParams.GetCheckFriend(recvParam.CheckFriedList);
            m_MainScreenControll.InviteNumber();
        }

        /// <summary>
        /// friend add request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CheckAdd(ProtocolBase protocol)
        {
            M2C_CheckAdd recvParam = new M2C_CheckAdd();
            recvParam.Unpack(protocol.Data);
            // The pending request for this friend is removed, whatever the answer was.
            if (GData.PlayerParams.m_CheckFriendList.ContainsKey(recvParam.FriendData.pFriendID))
            {
                GData.PlayerParams.m_CheckFriendList.Remove(recvParam.FriendData.pFriendID);
            }
            // Three outcomes. Agreed and added puts the friend in the list. Agreed but not added
            // shows string 38 in a popup with no callbacks. Refused only removes the request.
            if (recvParam.bIsAgree && recvParam.bIsAdd)
            {
                GData.PlayerParams.AddFriend(recvParam.FriendData);
            }
            if (m_MainScreenControll != null) m_MainScreenControll.UpdateCheckFriendList();
            if (m_MainScreenControll != null && recvParam.bIsAgree && !recvParam.bIsAdd)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(38).pString, null, null);
            }
        }
        /// <summary>
        /// Friend information Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetFriend(ProtocolBase protocol)
        {
            M2C_GetFriend recvParam = new M2C_GetFriend();
            recvParam.Unpack(protocol.Data);
            // The friend list is stored before the new-friend counter is refreshed.
            GData.PlayerParams.GetFriend(recvParam.FriendList);
            m_MainScreenControll.NewFriendNumber();
        }
        /// <summary>
        /// Send Energy Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SendEnergy(ProtocolBase protocol)
        {
            M2C_SendEnergy recvParam = new M2C_SendEnergy();
            recvParam.Unpack(protocol.Data);
            if (GData.PlayerParams.m_FriendList.ContainsKey(recvParam.pReciverID))
            {
                // The send time is stamped with the local clock in DateTime ticks, not with a
                // server time. A reply for an ID missing from the friend list changes nothing.
                GData.PlayerParams.m_FriendList[recvParam.pReciverID].lUserSendTime = System.DateTime.Now.Ticks;
                m_MainScreenControll.UpdateFriendMessage(GData.PlayerParams.m_FriendList[recvParam.pReciverID]);
                m_MainScreenControll.m_FriendWndControll.UpdateFriendBtn(recvParam.pReciverID);
            }
        }
        /// <summary>
        /// Return Energy
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ReciveEnergy(ProtocolBase protocol)
        {
            M2C_ReciveEnergy recvParam = new M2C_ReciveEnergy();
            recvParam.Unpack(protocol.Data);
            if (GData.PlayerParams.m_FriendList.ContainsKey(recvParam.pSenderID))
            {
                GData.PlayerParams.m_FriendList[recvParam.pSenderID].lUserRecieveTime = System.DateTime.Now.Ticks;
                // Receiving from a listed friend adds a fixed 2 energy, so 10 becomes 12. The
                // receive time is stamped with local ticks first.
                GData.PlayerParams.AddEnergy(2);
                m_MainScreenControll.UpdateFriendMessage(GData.PlayerParams.m_FriendList[recvParam.pSenderID]);
                m_MainScreenControll.m_FriendWndControll.UpdateFriendBtn(recvParam.pSenderID);
            }
        }
        /// <summary>
        /// Fried Delet Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_DelFriend(ProtocolBase protocol)
        {
            M2C_DelFriend recvParam = new M2C_DelFriend();
            recvParam.Unpack(protocol.Data);
            // Remove on a missing friend ID just returns false, so the screen refresh runs either
            // way.
            GData.PlayerParams.m_FriendList.Remove(recvParam.pFriendID);
            m_MainScreenControll.DelFriend();
        }
        /// <summary>
        /// Get Free Item return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_DrawCard(ProtocolBase protocol)
        {
            M2C_DrawCard recvParam = new M2C_DrawCard();
            recvParam.Unpack(protocol.Data);
            // The draw result is handed to the screen as received, with no local change.
            m_MainScreenControll.DrawResult(recvParam);
        }
        /// <summary>
        /// Response full charge
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_EnergyResume(ProtocolBase protocol)
        {
            M2C_EnergyResume recvParam = new M2C_EnergyResume();
            recvParam.Unpack(protocol.Data);
            GData.PlayerParams.LoadSelfData(recvParam.SelfData);
            m_MainScreenControll.EnergyResumeResponse();
			TELRELIN.Native.CancelEnergyNotify(_GAMEDATA_<uint, _STRINGDATA_>.GetData(217).pString,
			                             _GAMEDATA_<uint, _STRINGDATA_>.GetData(218).pString);
        }
        /// <summary>
        /// renew success
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_FenceExpand(ProtocolBase protocol)
        {
            M2C_FenceExpand recvParam = new M2C_FenceExpand();
            recvParam.Unpack(protocol.Data);
            // The fence expansion reply is passed to the screen unchanged.
            m_MainScreenControll.FenceExpandResponse(recvParam);

        }

        /// <summary>
        /// IN Stranger Inf
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_RequestMate(ProtocolBase protocol)
        {
            M2C_RequestMate recvParam = new M2C_RequestMate();
            recvParam.Unpack(protocol.Data);

            // Four steps in this order: LoadBattleFriendCold gets the invite IDs, friend updates
            // are applied, deletions are applied, then the stranger view is filled from the
            // packet.
            GData.PlayerParams.LoadBattleFriendCold(recvParam.pFriendInviteID);
            GData.PlayerParams.UpdateFriend(recvParam.UpdateFriends);
            GData.PlayerParams.DelFriend(recvParam.DelFriends);
            m_MainScreenControll.GetStranger(recvParam);
        }

        /// <summary>
        /// IN Guild Member Information
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_RequestMember(ProtocolBase protocol)
        {
            M2C_RequestMember recv = new M2C_RequestMember();
            recv.Unpack(protocol.Data);
            // The member adventurer map is rebuilt from scratch for each reply. Each lUniqueID
            // must be unique within one packet, because Add throws on a repeated key.
            GData.PlayerParams.m_MemberAdventurerList.Clear();
            foreach (M2C_DB_ADVENTURER_DATA data in recv.adventurers)
            {
                GData.PlayerParams.m_MemberAdventurerList.Add(data.lUniqueID, data);
            }
            // The select-member view opens only when the vestiges window exists.
            if (m_MainScreenControll.m_VestigesWndControll != null)
                m_MainScreenControll.m_VestigesWndControll.IntoSelectMember(recv);
        }

        /// <summary>
        /// Return Guild Home
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_RequestTerritory(ProtocolBase protocol)
        {
            M2C_RequestTerritory recvParam = new M2C_RequestTerritory();
            recvParam.Unpack(protocol.Data);
            if (m_MainScreenControll.m_VestigesWndControll != null)
            {
                // The territory reply is stored on the vestiges window whatever its scene. Only in
                // GUILD_BATTLE does the guild control also go to map 39.
                m_MainScreenControll.m_VestigesWndControll.m_RequestTerritory = recvParam;
                if (m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE)
                {
                    m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.GoToMap(39);
                }
            }
        }

        /// <summary>
        /// Response Adv
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_BattleGetAdventurer(ProtocolBase protocol)
        {
            M2C_BattleGetAdventurer recvParam = new M2C_BattleGetAdventurer();
            recvParam.Unpack(protocol.Data);

            // nLUID indexes lUniqID and uPeculiarity and advances only for non-zero adventurer
            // IDs, while cRank is read at i. Example: uAdventurerID {12, 0, 30} pairs lUniqID[0]
            // with cRank[0], then lUniqID[1] with cRank[2].
            int nLUID = 0;

            for(int i=0; i<recvParam.uAdventurerID.Length; ++i)
            {
                if (recvParam.uAdventurerID[i] != 0)
                {
                    // Adventurers already known are kept as they are. Only new unique IDs are
                    // created through CreateAdventurer.
                    if(!GData.PlayerParams.m_AdventurerList.ContainsKey(recvParam.lUniqID[nLUID]))
                    {
                        GData.PlayerParams.m_AdventurerList.Add(recvParam.lUniqID[nLUID],
                            GData.PlayerParams.CreateAdventurer(recvParam.lUniqID[nLUID], recvParam.uAdventurerID[i], recvParam.cRank[i], recvParam.uPeculiarity[nLUID]));
                    }

                    nLUID++;
                }
            }
        }

        /// <summary>
        /// Adventurer sell request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SellAdventurers(ProtocolBase protocol)
        {
            M2C_SellAdventurers recvParam = new M2C_SellAdventurers();
            recvParam.Unpack(protocol.Data);

            // Sold adventurers are removed by ID, and IDs that are not present are ignored by
            // Remove.
            foreach (long id in recvParam.lUniqID)
            {
                GData.PlayerParams.m_AdventurerList.Remove(id);
            }

            // The crystal total is set to the server's figure, not adjusted by a difference.
            GData.PlayerParams.SetCrystal(recvParam.lCrystal);
            m_MainScreenControll.LoadSelfData();

            // The sell view's selection is reset after the data and screen are updated.
            m_MainScreenControll.m_AdventurerWndControll.m_AdventurerDelet.resetDeletData();
        }

        /// <summary>
        /// Strengthen Return.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_StrengthenAdventurer(ProtocolBase protocol)
        {
            M2C_StrengthenAdventurer recvParam = new M2C_StrengthenAdventurer();
            recvParam.Unpack(protocol.Data);

            // The eater is replaced with its new data through Remove then Add, and every
            // sacrificed ID is then removed.
            GData.PlayerParams.m_AdventurerList.Remove(recvParam.lEaterData.lUniqueID);
            GData.PlayerParams.m_AdventurerList.Add(recvParam.lEaterData.lUniqueID, recvParam.lEaterData);

            foreach (long id in recvParam.lSacrificeID)
            {
                GData.PlayerParams.m_AdventurerList.Remove(id);
            }

            GData.PlayerParams.SetCrystal(recvParam.lCrystal);
            m_MainScreenControll.LoadSelfData();

            // The adventurer window is told which view to refresh by name.
            m_MainScreenControll.UpdateAdvennturerWnd("Strengthen");
        }

        /// <summary>
        /// Peco change return.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_PeculiarityChange(ProtocolBase protocol)
        {
            M2C_PeculiarityChange recvParam = new M2C_PeculiarityChange();
            recvParam.Unpack(protocol.Data);

            // Success replaces the eater and removes the sacrifice. Failure with cVIPType 0 still
            // removes the sacrifice. Failure with any other cVIPType keeps both unchanged.
            // Crystals are set in every case.
            if (recvParam.bSuccess == true)
            {
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.lEaterData.lUniqueID);
                GData.PlayerParams.m_AdventurerList.Add(recvParam.lEaterData.lUniqueID, recvParam.lEaterData);
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.lSacrificeID);
            }
            else if(recvParam.cVIPType == 0)
            {
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.lSacrificeID);
            }

            GData.PlayerParams.SetCrystal(recvParam.lCrystal);
            m_MainScreenControll.LoadSelfData();

            // The result view receives the success flag and the eater's ID.
            m_MainScreenControll.m_AdventurerWndControll.m_PeculiarityChange.runPeculiarityChangeResult(recvParam.bSuccess, recvParam.lEaterData.lUniqueID);
        }

        /// <summary>
        /// Rank up return.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_RankUpAdventurer(ProtocolBase protocol)
        {
            // The reply is unpacked with the M2C_StrengthenAdventurer layout and applied the same
            // way: eater replaced, sacrifices removed, crystals set. The run ends in the rank-up
            // view.
            M2C_StrengthenAdventurer recvParam = new M2C_StrengthenAdventurer();
            recvParam.Unpack(protocol.Data);

            GData.PlayerParams.m_AdventurerList.Remove(recvParam.lEaterData.lUniqueID);
            GData.PlayerParams.m_AdventurerList.Add(recvParam.lEaterData.lUniqueID, recvParam.lEaterData);

            foreach (long id in recvParam.lSacrificeID)
            {
                GData.PlayerParams.m_AdventurerList.Remove(id);
            }

            GData.PlayerParams.SetCrystal(recvParam.lCrystal);
            m_MainScreenControll.LoadSelfData();

            m_MainScreenControll.m_AdventurerWndControll.m_AdventurerRankup.runRankUpResult();
        }

        /// <summary>
        /// Skill Combine return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SkillCombine(ProtocolBase protocol)
        {
            M2C_SkillCombine recvParam = new M2C_SkillCombine();
            recvParam.Unpack(protocol.Data);

            // Same outcome table as M2C_PeculiarityChange. The skill view then gets the success
            // flag and uSkillID.
            if (recvParam.bSuccess == true)
            {
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.lEaterData.lUniqueID);
                GData.PlayerParams.m_AdventurerList.Add(recvParam.lEaterData.lUniqueID, recvParam.lEaterData);
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.lSacrificeID);
            }
            else if (recvParam.cVIPType == 0)
            {
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.lSacrificeID);
            }

            GData.PlayerParams.SetCrystal(recvParam.lCrystal);
            m_MainScreenControll.LoadSelfData();

            m_MainScreenControll.m_AdventurerWndControll.m_SkillCombine.runSkillCombineResult(recvParam.bSuccess, recvParam.uSkillID);
        }

        public void M2C_SkillDelet(ProtocolBase protocol)
        {
            M2C_SkillDelet recvParam = new M2C_SkillDelet();
            recvParam.Unpack(protocol.Data);

            // Skill removal only replaces the eater. No sacrifice or crystal change is involved.
            GData.PlayerParams.m_AdventurerList.Remove(recvParam.lEaterData.lUniqueID);
            GData.PlayerParams.m_AdventurerList.Add(recvParam.lEaterData.lUniqueID, recvParam.lEaterData);
            m_MainScreenControll.m_AdventurerWndControll.m_SkillDelet.skillDeleteSuccess();
        }

        #region Stroy
        /// <summary>
        /// Get Story request return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetStory(ProtocolBase protocol)
        {
            M2C_GetStory recvParam = new M2C_GetStory();
            recvParam.Unpack(protocol.Data);
            // The story list is stored before the screen's story view is refreshed.
            GData.PlayerParams.LoadStory(recvParam);
            m_MainScreenControll.GetStory();
        }
        /// <summary>
        /// Save Story return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SaveStory(ProtocolBase protocol)
        {
            M2C_SaveStory recvParam = new M2C_SaveStory();
            recvParam.Unpack(protocol.Data);

            // Unknown story IDs are dropped, with no reward and no screen update.
            _STORYDATA_ storyData = _GAMEDATA_<uint, _STORYDATA_>.GetData(recvParam.uStoryID);
            if (storyData == null) return;

            // The ID is recorded only when a list for the story's type already exists. The rewards
            // below are added either way.
            if(GData.PlayerParams.m_StoryList.ContainsKey(storyData.cType))
            {
                GData.PlayerParams.m_StoryList[storyData.cType].Add(recvParam.uStoryID);
            }

            // Crystal, reputation and free points come from the story's table row, not from the
            // packet.
            GData.PlayerParams.AddCrystal(storyData.uCrystal);
            GData.PlayerParams.AddReputation(storyData.uReputation);
            GData.PlayerParams.AddFreePoints(storyData.uPoint);

            // A running battle window takes the story result in place of the main screen.
            if (m_MainScreenControll.m_BattleWnd != null)
                m_MainScreenControll.m_BattleWnd.SaveStory(recvParam.uStoryID);
            else
                m_MainScreenControll.SaveStory(recvParam.uStoryID);
        }
        #endregion
        /// <summary>
        /// Node Grouping return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_Organize(ProtocolBase protocol)
        {
            M2C_Organize recvParam = new M2C_Organize();
            recvParam.Unpack(protocol.Data);
            // The organise view receives the packet as is.
            m_MainScreenControll.m_AdventurerWndControll.m_AdventurerOrganize.UpdateOrganize(recvParam);
        }
        /// <summary>
        /// All node permissions Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ClearTeam(ProtocolBase protocol)
        {
            M2C_ClearTeam recvParam = new M2C_ClearTeam();
            recvParam.Unpack(protocol.Data);
            // The clear-team reply goes to the same organise view.
            m_MainScreenControll.m_AdventurerWndControll.m_AdventurerOrganize.UpdateClearTeam(recvParam);
        }

        /// <summary>
        ///  Friend number notify
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_UPdateFriendNumber(ProtocolBase protocol)
        {
            M2C_UPdateFriendNumber recvParam = new M2C_UPdateFriendNumber();
            recvParam.Unpack(protocol.Data);
            // The friend count is stored first, then the friend window refreshes its new-friend
            // number.
            GData.PlayerParams.m_lFriendNumber = recvParam.lFriendNumber;
            m_MainScreenControll.m_FriendWndControll.NewFriendNumber();
        }

        /// <summary>
        /// Get Award Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetAward(ProtocolBase protocol)
        {
            M2C_GetAward recvParam = new M2C_GetAward();
            recvParam.Unpack(protocol.Data);
            // Normal awards, activity awards and the invite count arrive in one packet. The award
            // view is refreshed only when the mail window exists.
            GData.PlayerParams.GetAward(recvParam.Award);
            GData.PlayerParams.GetActivityAward(recvParam.ActivityAward);
            GData.PlayerParams.m_uInviteNumber = recvParam.uInviteNumber;
            if(m_MainScreenControll.m_MaidWndControll != null)
                m_MainScreenControll.m_MaidWndControll.m_AwardControl.UpdateAward();
        }
        /// <summary>
        /// Save Award return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SaveAward(ProtocolBase protocol)
        {
            M2C_SaveAward recvParam = new M2C_SaveAward();
            recvParam.Unpack(protocol.Data);
            // data stays null for normal awards and is set only by the activity-award search
            // below.
            DB_ACTIVITYAWARD_DATA data = null;

            // cType 0 is a normal award from the award table. Any other cType names an entry in
            // m_ActivityAwardList by uID.
            if (recvParam.cType == 0)
            {
                _AWARDDATA_ awardData = _GAMEDATA_<uint, _AWARDDATA_>.GetData(recvParam.uAwardID);
                if (awardData == null) return;

                // Claiming marks the award finished at the local time in ticks. An entry is
                // created if this award was never recorded.
                if (GData.PlayerParams.m_AwardList.ContainsKey(recvParam.uAwardID))
                {
                    GData.PlayerParams.m_AwardList[recvParam.uAwardID].lFinishTime = System.DateTime.Now.Ticks;
                }
                else
                {
                    M2C_DB_AWARD_DATA temp = new M2C_DB_AWARD_DATA();
                    temp.uAwardID = recvParam.uAwardID;
                    temp.lFinishTime = System.DateTime.Now.Ticks;
                    GData.PlayerParams.m_AwardList.Add(recvParam.uAwardID, temp);
                }
                // All five rewards come from the award's table row. A card is added only when its
                // lUniqueID is non-zero.
                GData.PlayerParams.AddCrystal(awardData.uCrystal);
                GData.PlayerParams.AddReputation(awardData.uReputation);
                GData.PlayerParams.AddFreePoints(awardData.uPoint);
                GData.PlayerParams.AddExp(awardData.uExp);
                GData.PlayerParams.AddEnergy(awardData.uEnergy);
                if (recvParam.Card.lUniqueID != 0)
                {
                    GData.PlayerParams.m_AdventurerList.Add(recvParam.Card.lUniqueID, recvParam.Card);
                }
            }
            else
            {
                // Finds the first activity award with the matching uID. data stays null when none
                // matches.
                foreach (DB_ACTIVITYAWARD_DATA temp in GData.PlayerParams.m_ActivityAwardList)
                {
                    if (temp.uID == recvParam.uAwardID)
                    {
                        data = temp;
                        break;
                    }
                }
            }
            // Without the mail window neither list is trimmed: the award ID stays in the view's
            // list and the activity entry stays in m_ActivityAwardList.
            if (m_MainScreenControll.m_MaidWndControll != null)
            {
                if (recvParam.cType == 0)
                {
                    if (m_MainScreenControll.m_MaidWndControll.m_AwardControl.m_AwardList.Contains(recvParam.uAwardID))
                    {
                        m_MainScreenControll.m_MaidWndControll.m_AwardControl.m_AwardList.Remove(recvParam.uAwardID);
                    }
                    // The award view's own ID list is trimmed before it is told the award was
                    // saved.
                    m_MainScreenControll.m_MaidWndControll.m_AwardControl.SaveAwardResponse(recvParam.uAwardID);
                }
                else
                {
                    if (GData.PlayerParams.m_ActivityAwardList.Contains(data))
                    {
                        GData.PlayerParams.m_ActivityAwardList.Remove(data);
                    }
                    m_MainScreenControll.m_MaidWndControll.m_AwardControl.SaveAwardResponse2(data);
                }
            }
        }
        /// <summary>
        /// Response Event MAP
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetActivity(ProtocolBase protocol)
        {
            M2C_GetActivity recvParam = new M2C_GetActivity();
            recvParam.Unpack(protocol.Data);

            // Degree 40 with no activities shows string 164 and returns before the stored
            // activities are cleared, so the previous list is kept.
            if (recvParam.uDegree == 40 && recvParam.activityData.Length == 0)
            {
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(164).pString, IsCancel, IsCancel);
                return;
            }
            else
            {
                // Otherwise the stored activity list is replaced by the packet's list, in packet
                // order.
                GData.PlayerParams.m_AllActivityData.Clear();
                foreach (DB_ACTIVITY_DATA data in recvParam.activityData)
                {
                    GData.PlayerParams.m_AllActivityData.Add(data);
                }
            }

            // The map effect is skipped while a battle is running.
            if (m_MainScreenControll.m_VestigesWndControll != null && !m_MainScreenControll.m_IsBattle)
                m_MainScreenControll.m_VestigesWndControll.goMapEffect(recvParam.uDegree);

            // Notifications are scheduled only when the Notify preference is "ON". That is also
            // the default returned when the key was never saved.
            if (PlayerPrefs.GetString("Notify", "ON") == "ON")
            {
                int Notify1 = 0;
                int Notify2 = 0;
                string Notifycontent1 = string.Empty;
                string Notifycontent2 = string.Empty;
                string title1 = string.Empty;
                string title2 = string.Empty;
                // With fewer than two time entries, both slots get 0 minutes and empty text. With
                // two or more, entries 0 and 1 are used, with strings 213 and 214 for slot 1 and
                // strings 215 and 216 for slot 2.
                if (recvParam.uTimeDiffMinute.Length >= 2)
                {
                    Notify1 = (int)recvParam.uTimeDiffMinute[0];
                    Notify2 = (int)recvParam.uTimeDiffMinute[1];
                    Notifycontent1 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(213).pString;
                    Notifycontent2 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(215).pString;
                    title1 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(214).pString;
                    title2 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(216).pString;
                }

                // Slots 1 and 2 are both set on every call, whether or not time entries were
                // received.
                TELRELIN.Native.setTestAlermManger(1, Notify1, Notifycontent1, title1);
                TELRELIN.Native.setTestAlermManger(2, Notify2, Notifycontent2, title2);
            }
        }
        /// <summary>
        /// Adventurer Lock change Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_LockAdventurer(ProtocolBase protocol)
        {
            M2C_LockAdventurer recvParam = new M2C_LockAdventurer();
            recvParam.Unpack(protocol.Data);

            // Unknown adventurers are ignored, so the indexer reads below always find the key.
            if (!GData.PlayerParams.m_AdventurerList.ContainsKey(recvParam.lUniqueID))
                return;

            GData.PlayerParams.LockAdventurer(recvParam.lUniqueID, recvParam.bIsLock); // Assign ID
            // The selected-adventurer panel and the message panel are refreshed with the updated
            // entry, but only when the adventurer window exists.
            if (m_MainScreenControll.m_AdventurerWndControll != null)
            {
                m_MainScreenControll.m_AdventurerWndControll.m_AdventurerList.m_SelectAdventurer.SetData(GData.PlayerParams.m_AdventurerList[recvParam.lUniqueID]);//AddView list
                AdventurerMessageSet advMessage = m_MainScreenControll.m_AdventurerWndControll.m_AdventurerList.m_AdventurerMessage.GetComponent<AdventurerMessageSet>();
                advMessage.SetData(GData.PlayerParams.m_AdventurerList[recvParam.lUniqueID]);   // search name set
            }
        }
        /// <summary>
        /// Invate Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SendInviteCode(ProtocolBase protocol)
        {
            M2C_SendInviteCode revvParam = new M2C_SendInviteCode();
            revvParam.Unpack(protocol.Data);

            // The invite-code reply reaches only the invite control, and only when that control
            // exists.
            if (m_MainScreenControll.m_InviteCodeControl != null)
            {
                m_MainScreenControll.m_InviteCodeControl.Response(revvParam);
            }
        }
        /// <summary>
        /// Purchase guild response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_InAppBilling(ProtocolBase protocol)
        {
            M2C_InAppBilling recvParam = new M2C_InAppBilling();
            recvParam.Unpack(protocol.Data);

            // The purchase token is sent to the native confirmation first, whether or not the shop
            // UI is open.
            TELRELIN.Native.AskToConfirm(recvParam.pToken);
            if (m_MainScreenControll.m_ShopWndControll != null && m_MainScreenControll.m_ShopWndControll.m_BuyPointControll != null)
            {
                m_MainScreenControll.m_ShopWndControll.m_BuyPointControll.M2C_InAppBilling(recvParam);
            }
        }
        /// <summary>
        /// Self introduction comment response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_UpdateMessage(ProtocolBase protocol)
        {
            M2C_UpdateMessage recvParam = new M2C_UpdateMessage();
            recvParam.Unpack(protocol.Data);
            // The message is stored first, so the person-information panel refreshes from the new
            // text.
            GData.PlayerParams.m_pMessage = recvParam.pMessage;
            if (m_MainScreenControll.m_MaidWndControll != null)
            {
                m_MainScreenControll.m_MaidWndControll.m_PersonInformation.GetComponent<PersonInformation>().UpdateInfoData();
            }
        }

        /// <summary>
        /// Token Error Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_AccountLock(ProtocolBase protocol)
        {
            M2C_AccountLock recvParam = new M2C_AccountLock();
            recvParam.Unpack(protocol.Data);
            // The packet's pResult becomes the global token before any popup is shown.
            GData.g_pToken = recvParam.pResult;
            // The message depends on the lock type. Type 1 shows string 716, type 3 shows string
            // 728, and any other value, 2 included, shows string 719.
            if (recvParam.cLockType == 1)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(716).pString, IsCancel, IsCancel);            
            }
            else if (recvParam.cLockType == 3)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(728).pString, IsCancel, IsCancel);            
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(719).pString, IsCancel, IsCancel);            
            }

            // The player's token tag is set from the same lock type. Values 1, 2 and 3 each map to
            // a short tag, and any other value clears it.
            switch (recvParam.cLockType)
            {
                case 1:
                    GData.PlayerParams.m_pToken = "fb";
                    break;
                case 2:
                    GData.PlayerParams.m_pToken = "gl";
                    break;
                case 3:
                    GData.PlayerParams.m_pToken = "tw";
                    break;
                default:
                    GData.PlayerParams.m_pToken = string.Empty;
                    break;
            }
        }
        /// <summary>
        /// Waller Event Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetVItemForCardNo(ProtocolBase protocol)
        {
            M2C_GetVItemForCardNo recvParam = new M2C_GetVItemForCardNo();
            recvParam.Unpack(protocol.Data);
            // Five rewards are added from the packet itself and a non-zero card is added. Then the
            // screen refreshes and string 723 confirms the result.
            GData.PlayerParams.AddCrystal(recvParam.uCrystal);
            GData.PlayerParams.AddReputation(recvParam.uReputation);
            GData.PlayerParams.AddFreePoints(recvParam.uPoint);
            GData.PlayerParams.AddExp(recvParam.uExp);
            GData.PlayerParams.AddEnergy(recvParam.uEnergy);
            if (recvParam.Card.lUniqueID != 0)
            {
                GData.PlayerParams.m_AdventurerList.Add(recvParam.Card.lUniqueID, recvParam.Card);
            }
            m_MainScreenControll.LoadSelfData();
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(723).pString, IsCancel, IsCancel);
        }
        /// <summary>
        /// Get Notify
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetNotifyData(ProtocolBase protocol)
        {
            M2C_GetNotifyData recvParam = new M2C_GetNotifyData();
            recvParam.Unpack(protocol.Data);
            
            // Same notification scheduling as at the end of M2C_GetActivity, with the same
            // fallback to 0 minutes and empty text.
            if (PlayerPrefs.GetString("Notify", "ON") == "ON")
            {
                int Notify1 = 0;
                int Notify2 = 0;
                string Notifycontent1 = string.Empty;
                string Notifycontent2 = string.Empty;
                string title1 = string.Empty;
                string title2 = string.Empty;
                if (recvParam.uTimeDiffMinute.Length >= 2)
                {
                    Notify1 = (int)recvParam.uTimeDiffMinute[0];
                    Notify2 = (int)recvParam.uTimeDiffMinute[1];
                    Notifycontent1 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(213).pString;
                    Notifycontent2 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(215).pString;
                    title1 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(214).pString;
                    title2 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(216).pString;
                }

                TELRELIN.Native.setTestAlermManger(1, Notify1, Notifycontent1, title1);
                TELRELIN.Native.setTestAlermManger(2, Notify2, Notifycontent2, title2);
            }
        }
        /// <summary>
        /// IOS Purchase response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_InAppBillingForIOS(ProtocolBase protocol)
        {
            M2C_InAppBillingForIOS recvParam = new M2C_InAppBillingForIOS();
            recvParam.Unpack(protocol.Data);
            // Transaction IDs go to the buy-point control when the shop window exists.
            if (m_MainScreenControll.m_ShopWndControll != null)
            {
                m_MainScreenControll.m_ShopWndControll.m_BuyPointControll.IOSBuySuccessResponse(recvParam.pTransactionIDs);
            }
        }

        /// <summary>
        /// IN Adventurer Book
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_UpdateAdventurerBook(ProtocolBase protocol)
        {
            M2C_UpdateAdventurerBook recvParam = new M2C_UpdateAdventurerBook();
            recvParam.Unpack(protocol.Data);

            // Each book entry replaces any entry held with the same uBookID.
            foreach (M2C_DB_ADVENTURERBOOK_DATA data in recvParam.dbBookData)
            {
                if (GData.PlayerParams.m_AdventurerBookList.ContainsKey(data.uBookID))
                {
                    GData.PlayerParams.m_AdventurerBookList.Remove(data.uBookID);
                }

                GData.PlayerParams.m_AdventurerBookList.Add(data.uBookID, data);
            }
        }

        /// <summary>
        /// Get Adventurer Book Event Result Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GettAdventurerBookBonus(ProtocolBase protocol)
        {
            M2C_GettAdventurerBookBonus recvParam = new M2C_GettAdventurerBookBonus();
            recvParam.Unpack(protocol.Data);

            // Same replace-by-uBookID as M2C_UpdateAdventurerBook, for the single book in this
            // reply.
            if (GData.PlayerParams.m_AdventurerBookList.ContainsKey(recvParam.dbBookData.uBookID))
            {
                GData.PlayerParams.m_AdventurerBookList.Remove(recvParam.dbBookData.uBookID);
            }
            GData.PlayerParams.m_AdventurerBookList.Add(recvParam.dbBookData.uBookID, recvParam.dbBookData);

            // Only free points are added from the bonus.
            GData.PlayerParams.AddFreePoints(recvParam.bonusData.uPoint);
            m_MainScreenControll.LoadSelfData();

            // The popup text is string 519, a blank line, then string 522 with its {0} replaced by
            // the bonus point amount.
            string str = _GAMEDATA_<uint, _STRINGDATA_>.GetData(519).pString + "\n\n" + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(522).pString, recvParam.bonusData.uPoint);
            CommonAskWnd.CreateCommonAskWnd(string.Empty, str, IsCancel, IsCancel);
        }

        #region guild
        /// <summary>
        /// Guild Contribution
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SelfMember(ProtocolBase protocol)
        {
            M2C_SelfMember recvParam = new M2C_SelfMember();
            recvParam.Unpack(protocol.Data);
            // Contribution text is updated only in the POINTMENU scene, using string 78 formatted
            // with lAddContribution.
            GData.PlayerParams.SetSelfMember(recvParam);
            if (m_MainScreenControll.m_VestigesWndControll != null && 
                m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.POINTMENU)
            {
                m_MainScreenControll.m_VestigesWndControll.m_TerritoryContribution.text =
                    string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(78).pString, GData.PlayerParams.m_Member.lAddContribution);
            }
        }

        /// <summary>
        /// Guild Mune Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GoToGuild(ProtocolBase protocol)
        {
            M2C_GoToGuild recvParam = new M2C_GoToGuild();
            recvParam.Unpack(protocol.Data);
            // The guild list is stored before the friend window enters its guild view.
            GData.PlayerParams.GetGuildList(recvParam);
            if (m_MainScreenControll.m_FriendWndControll != null)
            {
                m_MainScreenControll.m_FriendWndControll.IntoGuild();
            }
        }

        /// <summary>
        /// Own Guild information return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetGuild(ProtocolBase protocol)
        {
            M2C_GetGuild recvParam = new M2C_GetGuild();
            recvParam.Unpack(protocol.Data);

            // The own guild is replaced. Then the guild home view or the guild battle boss view is
            // refreshed, depending on which windows and scenes are open, and both can run.
            GData.PlayerParams.m_Guild = recvParam.Guild;

            if (m_MainScreenControll.m_FriendWndControll != null 
                && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD
                && m_MainScreenControll.m_FriendWndControll.m_GuildWndControl != null)
            {
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.IntoMyGuild();
            }

            if (m_MainScreenControll.m_VestigesWndControll != null 
                && m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE)
            {
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.BossCallResponse();
            }
        }

        /// <summary>
        /// Guild Create Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CreateGuild(ProtocolBase protocol)
        {
            M2C_CreateGuild recvParam = new M2C_CreateGuild();
            recvParam.Unpack(protocol.Data);

            if (m_MainScreenControll.m_FriendWndControll != null 
                && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                // Guild creation is reported only while the friend window shows its GUILD scene.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.CreateGuild(recvParam);
            }
        }

        /// <summary>
        /// USer Contribution
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GuildContribution(ProtocolBase protocol)
        {
            M2C_GuildContribution recvParam = new M2C_GuildContribution();
            recvParam.Unpack(protocol.Data);

            if (m_MainScreenControll.m_FriendWndControll != null
                && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                // The contribution result reaches the own-guild view only in the GUILD scene.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.ContributionResponse(recvParam);
            }
        }

        /// <summary>
        /// Join request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GuildApply(ProtocolBase protocol)
        {
            M2C_GuildApply recvParam = new M2C_GuildApply();
            recvParam.Unpack(protocol.Data);

            // Guild and member are stored only on success. The result and message are still passed
            // to the guild or rank view in either case.
            if (recvParam.bIsSuccess)
            {
                GData.PlayerParams.m_Guild = recvParam.Guild;
                GData.PlayerParams.m_Member = recvParam.Member;
            }

            if (m_MainScreenControll.m_FriendWndControll != null
                && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.GuildActiveResponse(recvParam.bIsSuccess, recvParam.pMsg);
            }

            if (m_MainScreenControll.m_FriendWndControll != null
               && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.RANK)
            {
                m_MainScreenControll.m_FriendWndControll.m_RankWndControl.GuildActiveResponse(recvParam.bIsSuccess, recvParam.pMsg);
            }
        }

        /// <summary>
        /// Leave Geuld
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GuildLeavel(ProtocolBase protocol)
        {
            M2C_GuildLeavel recvParam = new M2C_GuildLeavel();
            recvParam.Unpack(protocol.Data);

            // Leaving replaces only the member record, and m_Guild keeps its previous value.
            if (recvParam.bIsSuccess)
            {
                GData.PlayerParams.m_Member = recvParam.Member;
            }

            if (m_MainScreenControll.m_FriendWndControll != null
                && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.GuildActiveResponse(recvParam.bIsSuccess, recvParam.pMsg);
            }
        }

        /// <summary>
        /// Cancel ask Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CancelApply(ProtocolBase protocol)
        {
            M2C_CancelApply recvParam = new M2C_CancelApply();
            recvParam.Unpack(protocol.Data);

            // Cancelling an application replaces the member record on success, then notifies the
            // GUILD or RANK view as M2C_GuildApply does.
            if (recvParam.bIsSuccess)
            {
                GData.PlayerParams.m_Member = recvParam.Member;
            }

            if (m_MainScreenControll.m_FriendWndControll != null
                && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.GuildActiveResponse(recvParam.bIsSuccess, recvParam.pMsg);
            }

            if (m_MainScreenControll.m_FriendWndControll != null
               && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.RANK)
            {
                m_MainScreenControll.m_FriendWndControll.m_RankWndControl.GuildActiveResponse(recvParam.bIsSuccess, recvParam.pMsg);
            }
        }


        /// <summary>
        /// Request of Guild Member
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetMember(ProtocolBase protocol)
        {
            M2C_GetMember recvParam = new M2C_GetMember();
            recvParam.Unpack(protocol.Data);
            // Members and the pending application count are stored. In the GUILD scene the list is
            // reloaded if the member page is already shown, and otherwise the view moves to that
            // page.
            GData.PlayerParams.GetMember(recvParam.Members);
            GData.PlayerParams.m_nApplys = recvParam.nApplys;
           
            if (m_MainScreenControll.m_FriendWndControll != null
              && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                if (m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.MEMBER)
                {
                    m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.LoadMemberList(true);
                }
                else
                {
                    m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.GoToMember();
                }
            }
        }

        /// <summary>
        /// Guild Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetApply(ProtocolBase protocol)
        {
            M2C_GetApply recvParam = new M2C_GetApply();
            recvParam.Unpack(protocol.Data);
            // Applications are stored, and the list is reloaded only when the member page is
            // shown.
            GData.PlayerParams.GetApply(recvParam.Applys);

            if (m_MainScreenControll.m_FriendWndControll != null
              && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD && 
              m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.MEMBER)
            {
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.LoadMemberList(false);
            }
        }

        /// <summary>
        /// Guild member type change.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_MemberTypeSet(ProtocolBase protocol)
        {
            M2C_MemberTypeSet recvParam = new M2C_MemberTypeSet();
            recvParam.Unpack(protocol.Data);

            if (m_MainScreenControll.m_FriendWndControll != null
              && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD &&
              m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.MEMBER_MSG_MANAGE)
            {
                // Members are matched by pInviteCode. A reply for a member not in the list changes
                // nothing.
                int nIndex = GData.PlayerParams.m_MemberList.FindIndex(delegate(M2C_DB_GUILDMEMBER_DATA x)
                                                                        { return x.pInviteCode.Equals(recvParam.Member.pInviteCode); });
                if (nIndex >= 0)
                {
                    // lLoginTime becomes the time since login. For example, now 1,000,000 ticks
                    // and a stored 400,000 gives 600,000. Zero stays zero.
                    if (recvParam.Member.lLoginTime != 0)
                    {
                        recvParam.Member.lLoginTime = System.DateTime.Now.Ticks - recvParam.Member.lLoginTime;
                    }
                    GData.PlayerParams.m_MemberList[nIndex] = recvParam.Member;
                    m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.LoadMemberList(true);
                    m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_MemberMessage.SetData(recvParam.Member);
                    m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_MemberMessage.SetManageData();
                }
            }
        }

        /// <summary>
        /// Change Guild member's massage.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_MemberEditTitle(ProtocolBase protocol)
        {
            M2C_MemberEditTitle recvParam = new M2C_MemberEditTitle();
            recvParam.Unpack(protocol.Data);
            // Same pInviteCode matching and elapsed-time conversion as M2C_MemberTypeSet, applied
            // only in the member-management scene.
            int nIndex = GData.PlayerParams.m_MemberList.FindIndex(delegate(M2C_DB_GUILDMEMBER_DATA x)
                                                                        { return x.pInviteCode == recvParam.Member.pInviteCode; });

            if (m_MainScreenControll.m_FriendWndControll != null
              && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD &&
              nIndex >= 0 &&
              m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.MEMBER_MSG_MANAGE)
            {
                GData.PlayerParams.m_MemberList[nIndex] = recvParam.Member;
                if (recvParam.Member.lLoginTime != 0)
                {
                    recvParam.Member.lLoginTime = System.DateTime.Now.Ticks - recvParam.Member.lLoginTime;
                }
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.LoadMemberList(true);
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_MemberMessage.SetData(recvParam.Member);
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_MemberMessage.SetManageData();
            }
        }

        /// <summary>
        /// Guild ish Message Response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetGuildMsg(ProtocolBase protocol)
        {
            M2C_GetGuildMsg recvParam = new M2C_GetGuildMsg();
            recvParam.Unpack(protocol.Data);
            // Guild messages are stored before the chat view is opened.
            GData.PlayerParams.GetGuildMsg(recvParam.GuildMsgs);
            if (m_MainScreenControll.m_FriendWndControll != null
             && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.GoToChat();
            }
        }

        /// <summary>
        /// Guild Mess propse response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_PostGuildMsg(ProtocolBase protocol)
        {
            M2C_PostGuildMsg recvParam = new M2C_PostGuildMsg();
            recvParam.Unpack(protocol.Data);

            // Messages are grouped per lPostID, and the first message for an ID creates its list.
            if (GData.PlayerParams.m_GuildMsgList.ContainsKey(recvParam.GuildMsg.lPostID))
            {
                GData.PlayerParams.m_GuildMsgList[(recvParam.GuildMsg.lPostID)].Add(recvParam.GuildMsg);
            }
            else
            {
                List<M2C_DB_GUILDMSG_DATA> dataList = new List<M2C_DB_GUILDMSG_DATA>();
                dataList.Add(recvParam.GuildMsg);
                GData.PlayerParams.m_GuildMsgList.Add(recvParam.GuildMsg.lPostID, dataList);
            }

            if (m_MainScreenControll.m_FriendWndControll != null
            && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD &&
            m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.CHAT)
            {
                // The chat view is told only when it is the shown page.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_GuildChat.NewChatResponse();
            }
        }

        /// <summary>
        /// Removed move message response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_DelMsg(ProtocolBase protocol)
        {
            M2C_DelMsg recvParam = new M2C_DelMsg();
            recvParam.Unpack(protocol.Data);

            if (m_MainScreenControll.m_FriendWndControll != null
            && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD &&
            m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.CHAT)
            {
                // Deletion reaches the chat view only when it is shown.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_GuildChat.DelPosResponse(recvParam);
            }
        }

        /// <summary>
        /// Remove Guild member. 
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_DelMember(ProtocolBase protocol)
        {
            M2C_DelMember recvParam = new M2C_DelMember();
            recvParam.Unpack(protocol.Data);

            // Removal is applied only while the member-management scene is open. In any other
            // scene the local list and counts stay unchanged.
            if (m_MainScreenControll.m_FriendWndControll != null
              && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD &&
              m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.MEMBER_MSG_MANAGE)
            {
                // ReMove Guild's member Data.
                int nIndex = GData.PlayerParams.m_MemberList.FindIndex(delegate(M2C_DB_GUILDMEMBER_DATA x)
                                                                        { return x.pInviteCode.Equals(recvParam.pInviteCode); });
                if (nIndex >= 0)
                {
                    GData.PlayerParams.m_MemberList.RemoveAt(nIndex);
                }

                // Remove Gulid member Count.
                GData.PlayerParams.m_Guild.uMemberNumber -= 1;
                // The same guild's entry in m_GuildList is decremented as well, so that browse
                // list matches m_Guild.
                nIndex = GData.PlayerParams.m_GuildList.FindIndex(delegate(M2C_DB_GUILD_DATA x)
                                                                        { return x.lUniqueID.Equals(GData.PlayerParams.m_Guild.lUniqueID); });
                if (nIndex >= 0)
                {
                    GData.PlayerParams.m_GuildList[nIndex].uMemberNumber -= 1;
                }

                // SetGuild Data.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.SetGuild(GData.PlayerParams.m_Guild);


                // CLose MemberManage Popup.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_MemberMessage.ManageClose();
                // The management popup and the member message are closed before the list is
                // reloaded.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.CloseMemberMsg();

                // Reload member list - Prevent page overflow.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.LoadMemberList(true);
            }
        }

        /// <summary>
        /// Approval application response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GuildApplyCheck(ProtocolBase protocol)
        {
            M2C_GuildApplyCheck recvParam = new M2C_GuildApplyCheck();
            recvParam.Unpack(protocol.Data);

            // As in M2C_DelMember, local changes happen only while the MEMBER page is shown.
            if (m_MainScreenControll.m_FriendWndControll != null
              && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD &&
              m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.MEMBER)
            {
                // Allow Request.
                if(recvParam.bIsAgree)
                {
                    // Add Member to GuildMeeber list.
                    GData.PlayerParams.m_Guild.uMemberNumber += 1;
                    // An approved applicant is appended to the member list, and both member counts
                    // rise by one.
                    GData.PlayerParams.m_MemberList.Add(recvParam.Member);

                    int nIndex = GData.PlayerParams.m_GuildList.FindIndex(delegate(M2C_DB_GUILD_DATA x)
                                                                            { return x.lUniqueID.Equals(GData.PlayerParams.m_Guild.lUniqueID); });
                    if (nIndex >= 0)
                    {
                        GData.PlayerParams.m_GuildList[nIndex].uMemberNumber += 1;
                    }
                }

                //Remove Requested User data.
                int nIndex1 = GData.PlayerParams.m_ApplyList.FindIndex(delegate(M2C_DB_GUILDMEMBER_DATA x)
                                                                        { return x.pInviteCode.Equals(recvParam.Member.pInviteCode); });
                // The application is removed whether it was approved or refused.
                if(nIndex1 >= 0)
                {
                    GData.PlayerParams.m_ApplyList.RemoveAt(nIndex1);
                }
                // Reload member list - Prevent page overflow.

                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.LoadMemberList(false);
                // The guild header is redrawn from m_Guild after the counts change.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.SetGuild(GData.PlayerParams.m_Guild);
            
            }
        }

        /// <summary>
        /// Guild remove  response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GuildDelete(ProtocolBase protocol)
        {
            M2C_GuildDelete recvParam = new M2C_GuildDelete();
            recvParam.Unpack(protocol.Data);

            // The member record is replaced only on success.
            if (recvParam.bIsSuccess)
            {
                GData.PlayerParams.m_Member = recvParam.Member;
            }

            if (m_MainScreenControll.m_FriendWndControll != null
                && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                // The deleted guild is dropped from m_GuildList and the list reloaded only when it
                // is found there. Back runs in either case.
                int nIndex = GData.PlayerParams.m_GuildList.FindIndex(delegate(M2C_DB_GUILD_DATA x)
                                                                        { return x.lUniqueID.Equals(recvParam.Guild.lUniqueID); });
                if (nIndex >= 0)
                {
                    GData.PlayerParams.m_GuildList.RemoveAt(nIndex);
                    m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.LoadGuildList();
                }
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.Back();
            }
        }

        /// <summary>
        /// Level up Response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GuildLevelUp(ProtocolBase protocol)
        {
            M2C_GuildLevelUp recvParam = new M2C_GuildLevelUp();
            recvParam.Unpack(protocol.Data);

            // The guild is replaced by the packet's guild, then the guild view gets a success
            // result with an empty message.
            GData.PlayerParams.m_Guild = recvParam.Guild;

            if (GData.PlayerParams.m_Guild.lUniqueID == recvParam.Guild.lUniqueID
                && m_MainScreenControll.m_FriendWndControll != null
                && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
            {
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.GuildActiveResponse(true, string.Empty);
            }
        }

        /// <summary>
        /// Transfer of Authority request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_MasterChange(ProtocolBase protocol)
        {
            M2C_MasterChange recvParam = new M2C_MasterChange();
            recvParam.Unpack(protocol.Data);

            if (m_MainScreenControll.m_FriendWndControll != null
              && m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD &&
              m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.m_NowScene == MyGuildControl.Scene.MEMBER_MSG_MANAGE)
            {
                // The master change reaches the guild view only in the member-management scene.
                m_MainScreenControll.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.MasterChange(recvParam);
            }
        }

        /// <summary>
        /// Rank  Request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetRank(ProtocolBase protocol)
        {
            M2C_GetRank recvParam = new M2C_GetRank();
            recvParam.Unpack(protocol.Data);
            // All three rankings are stored. From MAINMENU the friend window enters the rank view,
            // while an open rank view is told which cType arrived.
            GData.PlayerParams.GetRankPerson(recvParam.RankPersons);
            GData.PlayerParams.GetRankGuild(recvParam.Guilds);
            GData.PlayerParams.GetRankPVP(recvParam.PVPs);

            if (m_MainScreenControll.m_FriendWndControll != null
            )
            {
                if (m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.MAINMENU)
                {
                    m_MainScreenControll.m_FriendWndControll.IntoRank();
                }
                else if (m_MainScreenControll.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.RANK &&
                         m_MainScreenControll.m_FriendWndControll.m_RankWndControl != null)
                {
                    m_MainScreenControll.m_FriendWndControll.m_RankWndControl.RankResponse(recvParam.cType);
                }
            }
        }
        #endregion guild

        #region Explore
        public void M2C_AdventurerGoExplore(ProtocolBase protocol)
        {
            M2C_AdventurerGoExplore recvParam = new M2C_AdventurerGoExplore();
            recvParam.Unpack(protocol.Data);
            // Self data and the screen are refreshed first. Then the adventurer entry is replaced
            // with the packet's state and the vestiges window moves on.
            GData.PlayerParams.LoadSelfData(recvParam.PlayerData);
            m_MainScreenControll.LoadSelfData();
            if(GData.PlayerParams.m_AdventurerList.ContainsKey( recvParam.adventurerData.lUniqueID ))
            {
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.adventurerData.lUniqueID);
            }
            GData.PlayerParams.m_AdventurerList.Add(recvParam.adventurerData.lUniqueID, recvParam.adventurerData);
            m_MainScreenControll.m_VestigesWndControll.goExplore();
        }
        public void M2C_GetExploreResult(ProtocolBase protocol)
        {
            M2C_GetExploreResult recvParam = new M2C_GetExploreResult();
            recvParam.Unpack(protocol.Data);
            // ResultAdvList collects only adventurers whose IDs were not already owned. For
            // example, IDs 4 (owned) and 8 (new) replace 4 and add 8, and only 8 goes to the award
            // view.
            List<M2C_DB_ADVENTURER_DATA> ResultAdvList = new List<M2C_DB_ADVENTURER_DATA>();
            GData.PlayerParams.SetCrystal(recvParam.lCrystal);
            m_MainScreenControll.LoadSelfData();
            for (int i = 0; i < recvParam.adventurerData.Length; ++i)
            {
                if (GData.PlayerParams.m_AdventurerList.ContainsKey(recvParam.adventurerData[i].lUniqueID))
                {
                    GData.PlayerParams.m_AdventurerList.Remove(recvParam.adventurerData[i].lUniqueID);
                }
                else
                {
                    ResultAdvList.Add(recvParam.adventurerData[i]);
                }
                GData.PlayerParams.m_AdventurerList.Add(recvParam.adventurerData[i].lUniqueID, recvParam.adventurerData[i]);
            }
            // The award view receives the new adventurers and the item data from the packet.
            m_MainScreenControll.m_VestigesWndControll.showExploreAward(ResultAdvList.ToArray(),
                recvParam.dbItemData);
        }
        public void M2C_ExploreAcce(ProtocolBase protocol)
        {
            M2C_ExploreAcce recvParam = new M2C_ExploreAcce();
            recvParam.Unpack(protocol.Data);
            GData.PlayerParams.LoadSelfData(recvParam.PlayerData);
            m_MainScreenControll.LoadSelfData();
            // Same replace-and-refresh as M2C_AdventurerGoExplore.
            if (GData.PlayerParams.m_AdventurerList.ContainsKey(recvParam.adventurerData.lUniqueID))
            {
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.adventurerData.lUniqueID);
            }
            GData.PlayerParams.m_AdventurerList.Add(recvParam.adventurerData.lUniqueID, recvParam.adventurerData);
            m_MainScreenControll.m_VestigesWndControll.goExplore();
        }
        public void M2C_ExploreCancel(ProtocolBase protocol)
        {
            M2C_ExploreCancel recvParam = new M2C_ExploreCancel();
            recvParam.Unpack(protocol.Data);
            // Cancelling replaces the adventurer but leaves self data and the screen's totals
            // unchanged.
            if (GData.PlayerParams.m_AdventurerList.ContainsKey(recvParam.adventurerData.lUniqueID))
            {
                GData.PlayerParams.m_AdventurerList.Remove(recvParam.adventurerData.lUniqueID);
            }
            GData.PlayerParams.m_AdventurerList.Add(recvParam.adventurerData.lUniqueID, recvParam.adventurerData);
            m_MainScreenControll.m_VestigesWndControll.goExplore();
        }
        public void M2C_ExploreResume(ProtocolBase protocol)
        {
            M2C_ExploreResume recvParam = new M2C_ExploreResume();
            recvParam.Unpack(protocol.Data);
            // Explore resume reloads self data and the screen, but not the adventurer list.
            GData.PlayerParams.LoadSelfData(recvParam.SelfData);
            m_MainScreenControll.LoadSelfData();
            m_MainScreenControll.m_VestigesWndControll.goExplore();
        }
        #endregion
        /// <summary>
        /// Response read message
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ReadPost(ProtocolBase protocol)
        {
            M2C_ReadPost recvParam = new M2C_ReadPost();
            recvParam.Unpack(protocol.Data);
            // Stores the last read post ID on the member record.
            GData.PlayerParams.m_Member.lRead = recvParam.lReadPostID;
        }
        /// <summary>
        /// Response Guild Contribution
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_AddContribution(ProtocolBase protocol)
        {
            M2C_AddContribution recvParam = new M2C_AddContribution();
            recvParam.Unpack(protocol.Data);

            // Contribution is added only for a member who is in a guild (non-zero lGuildID) and
            // whose cType is at least 1. For example, 100 plus 20 gives 120.
            if (GData.PlayerParams.m_Member.lGuildID != 0 && GData.PlayerParams.m_Member.cType >= 1)
            {
                    GData.PlayerParams.m_Member.lAddContribution += recvParam.lAddContribution;
            }
        }

		public void M2C_GetTerritoryResult(ProtocolBase protocol)
		{
			M2C_GetTerritoryResult recvParam = new M2C_GetTerritoryResult();
			recvParam.Unpack(protocol.Data);

			// The territory result is shown only in the GUILD_BATTLE scene.
			if (m_MainScreenControll.m_VestigesWndControll != null
				&& m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE)
			{
				m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.ShowTerritoryResult(recvParam);
			}
		}

        /// <summary>
        /// Save all award return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_FastSaveAward(ProtocolBase protocol)
        {
            M2C_FastSaveAward recvParam = new M2C_FastSaveAward();
            recvParam.Unpack(protocol.Data);
            // Normal awards without a table row are skipped. The rest are stamped finished with
            // the local time, and created if missing. Unlike M2C_SaveAward, no rewards are added
            // here.
            foreach (uint awardID in recvParam.uNormalAward)
            {
                _AWARDDATA_ awardData = _GAMEDATA_<uint, _AWARDDATA_>.GetData(awardID);
                if (awardData == null) continue;

                if (GData.PlayerParams.m_AwardList.ContainsKey(awardID))
                {
                    GData.PlayerParams.m_AwardList[awardID].lFinishTime = System.DateTime.Now.Ticks;
                }
                else
                {
                    M2C_DB_AWARD_DATA temp = new M2C_DB_AWARD_DATA();
                    temp.uAwardID = awardID;
                    temp.lFinishTime = System.DateTime.Now.Ticks;
                    GData.PlayerParams.m_AwardList.Add(awardID, temp);
                }
            }
            // count is reset for each award and holds FindIndex's result, which is -1 when the uID
            // is absent.
            int count = -1;
            foreach (uint awardID in recvParam.uActivityAward)
            {
                count = -1;
                // Each claimed activity award is removed by uID, and IDs not present are ignored.
                count = GData.PlayerParams.m_ActivityAwardList.FindIndex(x => x.uID.Equals(awardID));
                if (count >= 0)
                    GData.PlayerParams.m_ActivityAwardList.RemoveAt(count);
            }

            // The award view is told only when the mail window shows its AWARD scene.
            if (m_MainScreenControll.m_MaidWndControll != null && m_MainScreenControll.m_MaidWndControll.m_NowScene == MaidWndControll.Scene.AWARD)
                m_MainScreenControll.m_MaidWndControll.m_AwardControl.FastSaveAwardResponse();
        }
        /// <summary>
        /// Save all storys return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_FastSaveStory(ProtocolBase protocol)
        {
            M2C_FastSaveStory recvParam = new M2C_FastSaveStory();
            recvParam.Unpack(protocol.Data);

            // Each known story ID is recorded under its type when that type's list exists. Unknown
            // IDs are skipped.
            foreach (uint uStoryId in recvParam.Storys)
            {

                _STORYDATA_ storyData = _GAMEDATA_<uint, _STORYDATA_>.GetData(uStoryId);
                if (storyData == null) continue;

                if (GData.PlayerParams.m_StoryList.ContainsKey(storyData.cType))
                {
                    GData.PlayerParams.m_StoryList[storyData.cType].Add(uStoryId);
                }

            }
            // Rewards are totals sent by the server, added once after the loop rather than per
            // story.
            GData.PlayerParams.AddCrystal(recvParam.lAddCrystals);
            GData.PlayerParams.AddReputation(recvParam.lReputations);
            GData.PlayerParams.AddFreePoints(recvParam.lFreePoints);
            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_MaidWndControll != null)
                m_MainScreenControll.m_MaidWndControll.m_StoryWndControll.FastSaveStoryResponse();
        }

        /// <summary>
        /// Boss Call Return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CallBoss(ProtocolBase protocol)
        {
            M2C_CallBoss recvParam = new M2C_CallBoss();
            recvParam.Unpack(protocol.Data);
            if (m_MainScreenControll.m_VestigesWndControll != null
                && m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE)
            {
                // The called boss reaches the boss-call control only in the GUILD_BATTLE scene.
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossCallControl.CallBossReponse(recvParam.Boss);
            }
        }
        /// <summary>
        /// REqust Bosses Result
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetBoss(ProtocolBase protocol)
        {
            M2C_GetBoss recvParam = new M2C_GetBoss();
            recvParam.Unpack(protocol.Data);
            // Team bosses are stored whatever the scene, while the view is refreshed only in
            // GUILD_BATTLE.
            GData.PlayerParams.GetTeamBoss(recvParam.TeamBosses);

            if (m_MainScreenControll.m_VestigesWndControll != null
                && m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE)
            {
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.GetBossResponse();
            }
        }


        /// <summary>
        /// Request Boss Check.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CheckBoss(ProtocolBase protocol)
        {
            M2C_CheckBoss recvParam = new M2C_CheckBoss();
            recvParam.Unpack(protocol.Data);

            // The boss is matched by lCreateTime and replaced. With no match nothing is stored,
            // but the team boss view still gets the packet's boss.
            int nIndex = GData.PlayerParams.m_TeamBoss.FindIndex(delegate(M2C_DB_TEAMBOSS x) 
                                                                { return x.lCreateTime.Equals(recvParam.Boss.lCreateTime); });

            if(nIndex >= 0)
            {
                GData.PlayerParams.m_TeamBoss[nIndex] = recvParam.Boss;
            }

            if (m_MainScreenControll.m_VestigesWndControll != null
                && m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE &&
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_NowScene == GuildVestigesControl.Scene.TEAMBOSS)
            {
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl.CheckBossResponse(recvParam.Boss);
            }
        }
        /// <summary>
        /// Resoneme Team Boss Result.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_TeamBossBattleResult(ProtocolBase protocol)
        {
            M2C_TeamBossBattleResult recvParam = new M2C_TeamBossBattleResult();
            recvParam.Unpack(protocol.Data);

            // Requires the battle window and the whole team boss chain. The result is handed to
            // the team boss control before TeamBossBattleStart is called.
            if (m_MainScreenControll.m_BattleWnd != null &&
                m_MainScreenControll.m_VestigesWndControll != null &&
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl != null &&
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl != null)
            {
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl.BattleResult(recvParam);
                m_MainScreenControll.m_BattleWnd.TeamBossBattleStart();
            }
        }
        /// <summary>
        /// Request Team Boss Result.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetTeamBossAward(ProtocolBase protocol)
        {
            M2C_GetTeamBossAward recvParam = new M2C_GetTeamBossAward();
            recvParam.Unpack(protocol.Data);
            // Team boss awards are stored before the main guild battle view is refreshed.
            GData.PlayerParams.GetTeamBossAward(recvParam.MyBosses);

            if (m_MainScreenControll.m_VestigesWndControll != null &&
                m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE &&
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl != null &&
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_NowScene == GuildVestigesControl.Scene.MAIN)
            {
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.GetTeamBossResultResponse();
            }
        }
        /// <summary>
        /// Save Team Boss result.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SaveTeamBossAward(ProtocolBase protocol)
        {
            M2C_SaveTeamBossAward recvParam = new M2C_SaveTeamBossAward();
            recvParam.Unpack(protocol.Data);

            // The award reply goes to the team boss's award part in the TEAMBOSS scene, or to the
            // standalone award view in TEAMBOSSAWARD. Other scenes ignore it.
            if (m_MainScreenControll.m_VestigesWndControll != null &&
                m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE)
            {
                if (m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl != null && 
                    m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_NowScene == GuildVestigesControl.Scene.TEAMBOSS)
                {
                    m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl.m_TeamBossAward.GetAwardResponse(recvParam);
                }
                else if (m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl != null &&
                    m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_NowScene == GuildVestigesControl.Scene.TEAMBOSSAWARD)
                {
                    m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossAward.GetAwardResponse(recvParam);
                }
            }
        }

        /// <summary>
        /// Treat Team Boss point.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_AddTeamBossPoint(ProtocolBase protocol)
        {
            M2C_AddTeamBossPoint recvParam = new M2C_AddTeamBossPoint();
            recvParam.Unpack(protocol.Data);

            // The member record is replaced and lNeedPoint deducted from points before the player
            // panel is redrawn.
            GData.PlayerParams.m_Member = recvParam.Member;
            GData.PlayerParams.DecPoints(recvParam.lNeedPoint);

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_VestigesWndControll != null &&
                m_MainScreenControll.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE &&
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl != null &&
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_NowScene == GuildVestigesControl.Scene.TEAMBOSS)
            {
                m_MainScreenControll.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl.AddTeamBossPoint();
            }
        }

        #region PVP
        /// <summary>
        /// Request Setting PVP Member
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_UpdatePVPMember(ProtocolBase protocol)
        {
            M2C_UpdatePVPMember recvParam = new M2C_UpdatePVPMember();
            recvParam.Unpack(protocol.Data);
            // Every updated adventurer replaces its entry or is added.
            foreach (M2C_DB_ADVENTURER_DATA data in recvParam.updateData)
            {
                if (GData.PlayerParams.m_AdventurerList.ContainsKey(data.lUniqueID))
                {
                    GData.PlayerParams.m_AdventurerList.Remove(data.lUniqueID);
                }
                GData.PlayerParams.m_AdventurerList.Add(data.lUniqueID, data);
            }

            if(m_MainScreenControll.m_VestigesWndControll.m_PVPControll != null)
            {
                m_MainScreenControll.m_VestigesWndControll.m_PVPControll.recTeamOK();
            }
        }

        /// <summary>
        /// Change Enemy setting
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetPVPEnemyData(ProtocolBase protocol)
        {
            M2C_GetPVPEnemyData recvParam = new M2C_GetPVPEnemyData();
            recvParam.Unpack(protocol.Data);
            // The PVP info is stored before the PVP control gets the enemy data.
            GData.PlayerParams.m_PVPInfoData = recvParam.playerPVPData;
            if (m_MainScreenControll.m_VestigesWndControll.m_PVPControll != null)
            {
                // The second argument is 0 here and 1 in M2C_PVPRefreshEnemy.
                m_MainScreenControll.m_VestigesWndControll.m_PVPControll.recGetPVPEnemyData(recvParam, 0);
            }
        }

        /// <summary>
        /// Change Setting Return.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SavePVPInfo(ProtocolBase protocol)
        {
            M2C_SavePVPInfo recvParam = new M2C_SavePVPInfo();
            recvParam.Unpack(protocol.Data);

            // The saved PVP info replaces the stored one, then the main PVP page is rebuilt.
            GData.PlayerParams.m_PVPInfoData = recvParam.pvpInfoData;

            if (m_MainScreenControll.m_VestigesWndControll.m_PVPControll != null)
            {
                m_MainScreenControll.m_VestigesWndControll.m_PVPControll.setPVPMainPage();
            }
        }

        /// <summary>
        /// Request PvP result return.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SavePVPBattleLog(ProtocolBase protocol)
        {
            M2C_SavePVPBattleLog recvParam = new M2C_SavePVPBattleLog();
            recvParam.Unpack(protocol.Data);

            // The battle log is stored before the report page is filled.
            GData.PlayerParams.GetPVPBattleLogData(recvParam.pvpbattlelog);

            if (m_MainScreenControll.m_VestigesWndControll.m_PVPControll != null)
            {
                m_MainScreenControll.m_VestigesWndControll.m_PVPControll.setPVPReportData();
            }
        }

        public void M2C_PVPResume(ProtocolBase protocol)
        {
            M2C_PVPResume recvParam = new M2C_PVPResume();
            recvParam.Unpack(protocol.Data);

            // Self data, the screen and the PVP info are all refreshed from one packet, then the
            // PVP main page is rebuilt.
            GData.PlayerParams.LoadSelfData(recvParam.playerData);
            m_MainScreenControll.LoadSelfData();
            GData.PlayerParams.m_PVPInfoData = recvParam.pvpData;
            if (m_MainScreenControll.m_VestigesWndControll.m_PVPControll != null)
            {
                m_MainScreenControll.m_VestigesWndControll.m_PVPControll.setPVPMainPage();
            }
        }


        /// <summary>
        /// Request Player Rank.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetPVPRank(ProtocolBase protocol)
        {
            M2C_GetPVPRank recvParam = new M2C_GetPVPRank();
            recvParam.Unpack(protocol.Data);

            if (m_MainScreenControll.m_VestigesWndControll.m_PVPControll != null)
            {
                // The player's rank goes straight to the PVP control.
                m_MainScreenControll.m_VestigesWndControll.m_PVPControll.setNowRank(recvParam.nPlayerRank);
            }
        }


        /// <summary>
        /// Spend rest PVPCount by spending Crystal.
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_CrystalChange(ProtocolBase protocol)
        {
            M2C_CrystalChange recvParam = new M2C_CrystalChange();
            recvParam.Unpack(protocol.Data);

            // Only self data and the screen are reloaded.
            GData.PlayerParams.LoadSelfData(recvParam.PlayerData);
            m_MainScreenControll.LoadSelfData();
        }

        /// <summary>
        /// Resoonse The PVP Battle return
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_PVPBattleFinish(ProtocolBase protocol)
        {
            M2C_PVPBattleFinish recvParam = new M2C_PVPBattleFinish();
            recvParam.Unpack(protocol.Data);
            
            // Same teardown as M2C_BattleFinish, applied after a PVP battle.
            if (m_MainScreenControll.m_BattleWnd != null)
            {
                GameObject.Destroy(m_MainScreenControll.m_BattleWnd.gameObject);
                m_MainScreenControll.m_NowWnd = MainScreenControll.Wnd.VESTIGES;
                m_MainScreenControll.m_IsBattle = false;
            }
            if (m_MainScreenControll.m_VestigesWndControll != null)
                m_MainScreenControll.m_VestigesWndControll.BattleOpen();
        }

        /// <summary>
        /// Change of one enemy request
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_PVPRefreshEnemy(ProtocolBase protocol)
        {
            M2C_PVPRefreshEnemy recvParm = new M2C_PVPRefreshEnemy();
            recvParm.Unpack(protocol.Data);
            // Self data and the screen are reloaded before the refreshed enemy is shown with
            // argument 1.
            GData.PlayerParams.LoadSelfData(recvParm.PlayerData);

            m_MainScreenControll.LoadSelfData();

            if (m_MainScreenControll.m_VestigesWndControll.m_PVPControll != null)
            {
                m_MainScreenControll.m_VestigesWndControll.m_PVPControll.recGetPVPEnemyData(recvParm.PVPEnemyData, 1);
            }
        }
        #endregion
        /// <summary>
        /// On off Response
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetSwitch(ProtocolBase protocol)
        {
            M2C_GetSwitch recvParam = new M2C_GetSwitch();
            recvParam.Unpack(protocol.Data);
            // The feature switches are copied into GData globals as received.
            GData.g_cIOSVitemSwitch = recvParam.cIOSVitemSwitch;
            GData.g_cTeamBossSwitch = recvParam.cTeamBossSwitch;
            GData.g_cExploreSwitch = recvParam.cExploreSwitch;
            GData.g_cPVPSwitch = recvParam.cPVPSwitch;
            GData.g_cItemSwitch = recvParam.cItemSwitch;
            // lAwardResetTime is read as DateTime ticks. A value outside the DateTime range makes
            // the constructor throw ArgumentOutOfRangeException.
            GData.g_AwardResetTime = new System.DateTime(recvParam.lAwardResetTime);
        }

        #region Auction House
        /// <summary>
        /// item meke hero
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_MakeWeapon(ProtocolBase protocol)
        {
            M2C_MakeWeapon recvParam = new M2C_MakeWeapon();
            recvParam.Unpack(protocol.Data);
            // Self data and the screen are reloaded before the workshop shows the made item.
            GData.PlayerParams.LoadSelfData(recvParam.playerData);
            m_MainScreenControll.LoadSelfData();

            if (m_MainScreenControll.m_AdventurerWndControll.m_ItemWorkShopControll != null)
            {
                m_MainScreenControll.m_AdventurerWndControll.m_ItemWorkShopControll.MakeWeaponSuccess(recvParam.dbItemData, recvParam.pAdd);
            }
        }

        public void M2C_SellItem(ProtocolBase protocol)
        {
            M2C_SellItem recvParam = new M2C_SellItem();
            recvParam.Unpack(protocol.Data);
            GData.PlayerParams.LoadSelfData(recvParam.playerData);
            m_MainScreenControll.LoadSelfData();

            // The confirmation is string 433, a space, and the crystal amount. For example,
            // lAddCrystal 150 appends " 150".
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(433).pString + " " + recvParam.lAddCrystal , IsCancel, IsCancel);

            if (m_MainScreenControll.m_AdventurerWndControll.m_SellItemControll != null)
            {
                // The sell view is reset after the popup is created.
                m_MainScreenControll.m_AdventurerWndControll.m_SellItemControll.ChangeSence("Reset");
            }    
            
        }

        /// <summary>
        /// item wearing
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ItemEquip(ProtocolBase protocol)
        {
            M2C_ItemEquip recvParam = new M2C_ItemEquip();
            recvParam.Unpack(protocol.Data);

            // The item list inside the adventurer list and the standalone item list are each reset
            // when present. Either, both or neither may run.
            if (m_MainScreenControll.m_AdventurerWndControll.m_AdventurerList != null && 
                m_MainScreenControll.m_AdventurerWndControll.m_AdventurerList.m_ItemListControll  != null)
            {
                m_MainScreenControll.m_AdventurerWndControll.m_AdventurerList.m_ItemListControll.ChangeSence("Reset");
            }

            if (m_MainScreenControll.m_AdventurerWndControll.m_ItemListControll != null)
            {
                m_MainScreenControll.m_AdventurerWndControll.m_ItemListControll.ChangeSence("Reset");
            }
        }

        /// <summary>
        /// Request One adventurer
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_UpdateAdventurerList(ProtocolBase protocol)
        {
            M2C_UpdateAdventurerList recvParam = new M2C_UpdateAdventurerList();
            recvParam.Unpack(protocol.Data);

            // The adventurer data is loaded through LoadAdventurer before the screen refreshes.
            GData.PlayerParams.LoadAdventurer(recvParam.adventurerData);
            m_MainScreenControll.LoadSelfData();
        }
        #endregion
        #region CommonFunction
        /// <summary>
        /// The main screen
        /// </summary>
        public void ShowMainScreen()
        {
            // The login waiting object is removed before the main screen is built.
            DelLoginWait();

            // The prefab is loaded through GData.dataLoadManager and instantiated. The cast
            // requires the instantiated object to be a GameObject.
            GameObject mainMenuScreen = (GameObject)GameObject.Instantiate(
                GData.dataLoadManager.LoadObject("THSGUIEx/MainScreen/MainScreen"));
            if(GData.m_MainPanel != null && mainMenuScreen != null)
            {
                // Every existing child of the main panel is destroyed. Destroy takes effect at the
                // end of the frame, so childCount and the GetChild indexes stay stable during the
                // loop.
                for (int i = 0; i < GData.m_MainPanel.transform.childCount; ++i )
                {
                    GameObject.Destroy(GData.m_MainPanel.transform.GetChild(i).gameObject);
                }
                
                // The new screen is parented to the panel, and its MainScreenControll becomes the
                // controller the handlers use. If the panel is missing, the new object is left
                // unparented and the field keeps its old value.
                mainMenuScreen.transform.parent = GData.m_MainPanel.transform;
                m_MainScreenControll = mainMenuScreen.GetComponent<MainScreenControll>();
            }

        }

        /// <summary>
        /// Note
        /// </summary>
        /// <param name="uStringID">Notebook</param>
        public void SendNote(uint uStringID)
        {
            // Delegates with an empty argument array, which the next overload treats the same as
            // no arguments.
            SendNote(uStringID, new object[]{ });
        }

        /// <summary>
        /// Note
        /// </summary>
        /// <param name="uStringID">Notebook</param>
        /// <param name="objs">New set</param>
        public void SendNote(uint uStringID, object[] objs)
        {
            // IDs with no string table row are dropped without any message.
            _STRINGDATA_ str = _GAMEDATA_<uint, _STRINGDATA_>.GetData(uStringID);
            if (str == null) return;

            string pMsg = string.Empty;

            // Without arguments the text is used as is, so braces in it are not read as format
            // items. With arguments it is formatted: "Got {0}" with {3} gives "Got 3".
            if (objs == null || objs.Length <= 0)
            {
                pMsg = str.pString;
            }
            else
            {
                pMsg = string.Format(str.pString, objs);
            }

            SendNote(pMsg);
        }

        /// <summary>
        /// Note
        /// </summary>
        /// <param name="pMsg"></param>
        public void SendNote(string pMsg)
        {
            // Notes end here as a debug log line with a fixed prefix. Nothing is shown on screen.
            Debug.Log("System msg : " + pMsg);
        }

        #endregion
        private void DelLoginWait()
        {
            // The main panel's LoginWaiting child is destroyed when present, and nothing happens
            // when it is absent.
            if (GData.m_MainPanel.transform.FindChild("LoginWaiting") != null)
                GameObject.Destroy(GData.m_MainPanel.transform.FindChild("LoginWaiting").gameObject);
        }
    }
}
