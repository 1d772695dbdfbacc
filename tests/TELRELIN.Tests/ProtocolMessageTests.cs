/*
 * Checks that map-server protocol messages survive a pack and unpack unchanged, including records
 * nested inside lists of other records. Each test fills a message, passes it through RoundTrip,
 * and compares the returned copy field by field. RoundTrip also checks the protocol ID written
 * into the packed bytes and that unpacking consumes exactly the packed length. MakeAdventurer and
 * AssertSameAdventurer hold the adventurer record's fields in one place, so the self-data, draw
 * and standalone tests share one definition of "same adventurer". Values are picked to reach
 * negative numbers, values past 32 bits, empty strings and default-constructed records.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The map server messages that carry nested records: every field comes back as it was packed.
    /// </summary>
    public class ProtocolMessageTests
    {
        /// <summary>
        /// Packs, then unpacks into a fresh instance of the same type. The new() constraint lets it
        /// build that instance. Both asserts fail the calling test early: the header must name the
        /// sender's ID, and UnpackedIndex equal to Data.Length means the reader consumed every
        /// packed byte, neither stopping short nor reading past the end.
        /// </summary>
        static T RoundTrip<T>(T sent) where T : ProtocolBase, new()
        {
            sent.Pack();
            Assert.Equal(sent.ID, ProtocolBase.UnpackProtocolID(sent.Data));
            T got = new T();
            got.Unpack(sent.Data);
            Assert.Equal(sent.Data.Length, got.UnpackedIndex);
            return got;
        }

        /// <summary>
        /// Gives each field a distinct value, so a swapped or skipped field shows up as a mismatch.
        /// cHP and nSeed are negative. uFlag has its top bit set. lQuestID and lExp do not fit in
        /// 32 bits. uSkills holds a zero between two non-zero entries.
        /// </summary>
        static M2C_DB_ADVENTURER_DATA MakeAdventurer(long id)
        {
            M2C_DB_ADVENTURER_DATA a = new M2C_DB_ADVENTURER_DATA();
            a.lUniqueID = id;
            a.uSlot = 3;
            a.uAdventurerID = 3016;
            a.cRank = 5;
            a.cLevel = 42;
            a.cHP = -7;
            a.uExp = 123456;
            a.lQuestID = 0x123456789AL;
            a.cCompound = 2;
            a.uFlag = 0x80004010u;
            a.uWeapon = 11;
            a.uDefine = 12;
            a.uPecuiliarity = 13;
            a.uTradeFreeTime = 14;
            // Three entries, matching the length that Empty's uSkills is asserted to have in the
            // standalone test.
            a.uSkills = new uint[] { 101, 0, 303 };
            a.uFeeling = 250;
            a.lExp = 9876543210L;
            a.uExplore = 4;
            a.lExploreTime = 635000000000000000L;
            a.lExploreBackTime = 635000000600000000L;
            a.nSeed = -99;
            a.lLoginID = 77;
            return a;
        }

        /// <summary>
        /// Compares every field that MakeAdventurer sets, plus IsSleep. xUnit's Assert.Equal on the
        /// two uSkills arrays compares length and elements, not references.
        /// </summary>
        static void AssertSameAdventurer(M2C_DB_ADVENTURER_DATA a, M2C_DB_ADVENTURER_DATA b)
        {
            Assert.Equal(a.lUniqueID, b.lUniqueID);
            Assert.Equal(a.uSlot, b.uSlot);
            Assert.Equal(a.uAdventurerID, b.uAdventurerID);
            Assert.Equal(a.cRank, b.cRank);
            Assert.Equal(a.cLevel, b.cLevel);
            Assert.Equal(a.cHP, b.cHP);
            Assert.Equal(a.uExp, b.uExp);
            Assert.Equal(a.lQuestID, b.lQuestID);
            Assert.Equal(a.cCompound, b.cCompound);
            Assert.Equal(a.uFlag, b.uFlag);
            Assert.Equal(a.uWeapon, b.uWeapon);
            Assert.Equal(a.uDefine, b.uDefine);
            Assert.Equal(a.uPecuiliarity, b.uPecuiliarity);
            Assert.Equal(a.uTradeFreeTime, b.uTradeFreeTime);
            Assert.Equal(a.uSkills, b.uSkills);
            Assert.Equal(a.uFeeling, b.uFeeling);
            Assert.Equal(a.lExp, b.lExp);
            Assert.Equal(a.uExplore, b.uExplore);
            Assert.Equal(a.lExploreTime, b.lExploreTime);
            Assert.Equal(a.lExploreBackTime, b.lExploreBackTime);
            Assert.Equal(a.nSeed, b.nSeed);
            Assert.Equal(a.lLoginID, b.lLoginID);
            // IsSleep is compared as a derived result, so a round trip that loses any field it
            // reads also fails here.
            Assert.Equal(a.IsSleep(), b.IsSleep());
        }

        [Fact]
        public void RankReplyKeepsEveryRecordOfItsThreeLists()
        {
            M2C_GetRank sent = new M2C_GetRank();
            sent.cType = 4;
            sent.RankPersons = new M2C_DB_RANKPERSON_DATA[2];
            // Two people, each with i folded into every field, so records swapped in order would
            // fail the indexed comparison below.
            for (int i = 0; i < 2; i++)
            {
                M2C_DB_RANKPERSON_DATA p = new M2C_DB_RANKPERSON_DATA();
                p.pName = "person" + i;
                p.pInviteCode = "AB" + i;
                // 200 and 201 are above 127, so a byte written or read as signed would come back
                // wrong.
                p.cLevel = (byte)(200 + i);
                p.uPic = 1001u + (uint)i;
                // 5000000000 exceeds the int range, so this field must travel as 64 bits.
                p.lTotalBattle = 5000000000L + i;
                p.uFriendNumber = 30u + (uint)i;
                p.pGuildName = "guild" + i;
                // The comma and space check that the string is not split on punctuation.
                p.pIntroduction = "hello, " + i;
                sent.RankPersons[i] = p;
            }
            M2C_DB_GUILD_DATA g = new M2C_DB_GUILD_DATA();
            g.lUniqueID = 88;
            g.pName = "Night Owls";
            g.uPic = 7;
            g.cLevel = 9;
            g.uMemberNumber = 25;
            g.uContribution = 400000;
            g.pMasterName = "owl";
            // An empty string must come back as string.Empty, not null.
            g.pIntroduction = string.Empty;
            // A negative value checks signed handling of this field.
            g.nTotalTerritory = -3;
            g.uTeamBossNumber = 2;
            sent.Guilds = new M2C_DB_GUILD_DATA[] { g };
            M2C_DB_RANKPVP_DATA v = new M2C_DB_RANKPVP_DATA();
            v.pName = "pvp";
            v.pInviteCode = "ZZ9";
            v.cLevel = 1;
            v.uPic = 3001;
            v.uWin = 17;
            v.uOldScore = 1500;
            v.uFriendNumber = 4;
            v.pIntroduction = "x";
            sent.PVPs = new M2C_DB_RANKPVP_DATA[] { v };

            // One round trip carries all three lists. A wrong count read for one list would shift
            // every later field, and the UnpackedIndex check in RoundTrip would catch that.
            M2C_GetRank got = RoundTrip(sent);

            Assert.Equal(sent.cType, got.cType);
            Assert.Equal(2, got.RankPersons.Length);
            for (int i = 0; i < 2; i++)
            {
                M2C_DB_RANKPERSON_DATA a = sent.RankPersons[i], b = got.RankPersons[i];
                Assert.Equal(a.pName, b.pName);
                Assert.Equal(a.pInviteCode, b.pInviteCode);
                Assert.Equal(a.cLevel, b.cLevel);
                Assert.Equal(a.uPic, b.uPic);
                Assert.Equal(a.lTotalBattle, b.lTotalBattle);
                Assert.Equal(a.uFriendNumber, b.uFriendNumber);
                Assert.Equal(a.pGuildName, b.pGuildName);
                Assert.Equal(a.pIntroduction, b.pIntroduction);
            }
            // Assert.Single fails unless exactly one guild came back, and returns it for the field
            // checks.
            M2C_DB_GUILD_DATA h = Assert.Single(got.Guilds);
            Assert.Equal(g.lUniqueID, h.lUniqueID);
            Assert.Equal(g.pName, h.pName);
            Assert.Equal(g.uPic, h.uPic);
            Assert.Equal(g.cLevel, h.cLevel);
            Assert.Equal(g.uMemberNumber, h.uMemberNumber);
            Assert.Equal(g.uContribution, h.uContribution);
            Assert.Equal(g.pMasterName, h.pMasterName);
            Assert.Equal(g.pIntroduction, h.pIntroduction);
            Assert.Equal(g.nTotalTerritory, h.nTotalTerritory);
            Assert.Equal(g.uTeamBossNumber, h.uTeamBossNumber);
            M2C_DB_RANKPVP_DATA w = Assert.Single(got.PVPs);
            Assert.Equal(v.pName, w.pName);
            Assert.Equal(v.pInviteCode, w.pInviteCode);
            Assert.Equal(v.cLevel, w.cLevel);
            Assert.Equal(v.uPic, w.uPic);
            Assert.Equal(v.uWin, w.uWin);
            Assert.Equal(v.uOldScore, w.uOldScore);
            Assert.Equal(v.uFriendNumber, w.uFriendNumber);
            Assert.Equal(v.pIntroduction, w.pIntroduction);
        }

        [Fact]
        public void MemberReplyKeepsMembersAndTheirBossRecords()
        {
            // The same boss record goes into both nested lists of one member, so each list is
            // checked against the same expected values.
            M2C_DB_MYTEAMBOSS boss = new M2C_DB_MYTEAMBOSS();
            boss.lCreateTime = 636000000000000001L;
            boss.uPoint = 2001;
            boss.lYourHurt = 123456789012L;
            boss.lGuildHurt = 999999999999L;
            boss.lTotalTime = 95;
            boss.uEgg = 3;
            boss.cGet = 1;

            // The numeric fields take 1 to 18 in declaration order, with nTerritoryScore negated,
            // so two fields swapped by the packer cannot both match.
            M2C_DB_GUILDMEMBER_DATA m = new M2C_DB_GUILDMEMBER_DATA();
            m.lGuildID = 88;
            m.pInviteCode = "QW12";
            m.pName = "member";
            m.cLevel = 33;
            m.uPic = 3016;
            m.cType = 4;
            m.pTitle = "chief";
            m.lJoinTime = 1;
            m.lLoginTime = 2;
            m.lRead = 3;
            m.lAddContribution = 4;
            m.lTotalAddContribution = 5;
            m.cContributionTimes = 6;
            m.lContributionUpdateTime = 7;
            m.cPointContributionTimes = 8;
            m.lPointContributionUpdateTime = 9;
            m.uPost = 10;
            m.uReply = 11;
            m.nTerritoryScore = -12;
            m.nLastTerritoryScore = 13;
            m.cTeamBossPoint = 14;
            m.lTeamBossUpdateTime = 15;
            m.cTeamBossPoinAddTimes = 16;
            m.lTeamBossAddUpdateTime = 17;
            m.uTeamBossTimes = 18;
            m.NowMyTeamBoss = new M2C_DB_MYTEAMBOSS[] { boss };
            // The second entry is default-constructed and checks that an untouched boss record
            // survives alongside a filled one.
            m.MyTeamBosses = new M2C_DB_MYTEAMBOSS[] { boss, new M2C_DB_MYTEAMBOSS() };

            M2C_GetMember sent = new M2C_GetMember();
            // The second member is default-constructed. Its nested lists are expected to unpack as
            // empty, not null.
            sent.Members = new M2C_DB_GUILDMEMBER_DATA[] { m, new M2C_DB_GUILDMEMBER_DATA() };
            sent.nApplys = 6;

            M2C_GetMember got = RoundTrip(sent);

            Assert.Equal(6, got.nApplys);
            Assert.Equal(2, got.Members.Length);
            M2C_DB_GUILDMEMBER_DATA n = got.Members[0];
            Assert.Equal(m.lGuildID, n.lGuildID);
            Assert.Equal(m.pInviteCode, n.pInviteCode);
            Assert.Equal(m.pName, n.pName);
            Assert.Equal(m.cLevel, n.cLevel);
            Assert.Equal(m.uPic, n.uPic);
            Assert.Equal(m.cType, n.cType);
            Assert.Equal(m.pTitle, n.pTitle);
            Assert.Equal(m.lJoinTime, n.lJoinTime);
            Assert.Equal(m.lLoginTime, n.lLoginTime);
            Assert.Equal(m.lRead, n.lRead);
            Assert.Equal(m.lAddContribution, n.lAddContribution);
            Assert.Equal(m.lTotalAddContribution, n.lTotalAddContribution);
            Assert.Equal(m.cContributionTimes, n.cContributionTimes);
            Assert.Equal(m.lContributionUpdateTime, n.lContributionUpdateTime);
            Assert.Equal(m.cPointContributionTimes, n.cPointContributionTimes);
            Assert.Equal(m.lPointContributionUpdateTime, n.lPointContributionUpdateTime);
            Assert.Equal(m.uPost, n.uPost);
            Assert.Equal(m.uReply, n.uReply);
            Assert.Equal(m.nTerritoryScore, n.nTerritoryScore);
            Assert.Equal(m.nLastTerritoryScore, n.nLastTerritoryScore);
            Assert.Equal(m.cTeamBossPoint, n.cTeamBossPoint);
            Assert.Equal(m.lTeamBossUpdateTime, n.lTeamBossUpdateTime);
            Assert.Equal(m.cTeamBossPoinAddTimes, n.cTeamBossPoinAddTimes);
            Assert.Equal(m.lTeamBossAddUpdateTime, n.lTeamBossAddUpdateTime);
            Assert.Equal(m.uTeamBossTimes, n.uTeamBossTimes);
            Assert.Single(n.NowMyTeamBoss);
            Assert.Equal(2, n.MyTeamBosses.Length);
            // Only the filled boss entries are compared against the full set of values. The
            // default entry is checked separately below.
            foreach (M2C_DB_MYTEAMBOSS b in new M2C_DB_MYTEAMBOSS[] { n.NowMyTeamBoss[0], n.MyTeamBosses[0] })
            {
                Assert.Equal(boss.lCreateTime, b.lCreateTime);
                Assert.Equal(boss.uPoint, b.uPoint);
                Assert.Equal(boss.lYourHurt, b.lYourHurt);
                Assert.Equal(boss.lGuildHurt, b.lGuildHurt);
                Assert.Equal(boss.lTotalTime, b.lTotalTime);
                Assert.Equal(boss.uEgg, b.uEgg);
                Assert.Equal(boss.cGet, b.cGet);
            }
            Assert.Equal(0L, n.MyTeamBosses[1].lCreateTime);
            Assert.Equal(string.Empty, got.Members[1].pName);
            // A default member packed with no current boss unpacks with a zero-length
            // NowMyTeamBoss.
            Assert.Empty(got.Members[1].NowMyTeamBoss);
        }

        [Fact]
        public void SelfDataKeepsItsAdventurerRecords()
        {
            M2C_SelfData sent = new M2C_SelfData();
            // The three nested parts get default instances so the message packs with every part
            // present. None of their fields is checked.
            sent.ResourcesData = new M2C_Resources();
            sent.AcheivementData = new DB_ACHEIVEMENT_DATA();
            sent.PVPInfoData = new M2C_DB_PVPINFO_DATA();
            sent.login_id = 5;
            sent.pName = "player";
            sent.cLevel = 12;
            sent.lCrystal = 3000;
            sent.pToken = "tok";
            sent.uRank = 9;
            // The third adventurer is default-constructed, so the list mixes filled and empty
            // records.
            sent.AdventurerList = new M2C_DB_ADVENTURER_DATA[] { MakeAdventurer(1001), MakeAdventurer(1002), new M2C_DB_ADVENTURER_DATA() };
            // Adventurer 1 differs from adventurer 0 only in its id, its empty skill array and
            // zero cHP. The IsSleep asserts below require that difference to change the result.
            sent.AdventurerList[1].uSkills = new uint[0];
            sent.AdventurerList[1].cHP = 0;

            M2C_SelfData got = RoundTrip(sent);

            Assert.Equal(sent.login_id, got.login_id);
            Assert.Equal(sent.pName, got.pName);
            Assert.Equal(sent.cLevel, got.cLevel);
            Assert.Equal(sent.lCrystal, got.lCrystal);
            Assert.Equal(sent.pToken, got.pToken);
            Assert.Equal(sent.uRank, got.uRank);
            // Three records, including one with a zero-length uSkills, must come back in order.
            Assert.Equal(3, got.AdventurerList.Length);
            for (int i = 0; i < 3; i++)
            {
                AssertSameAdventurer(sent.AdventurerList[i], got.AdventurerList[i]);
            }
            Assert.True(got.AdventurerList[0].IsSleep());
            Assert.False(got.AdventurerList[1].IsSleep());
        }

        [Fact]
        public void AdventurerRecordAloneKeepsItsIdAndFields()
        {
            // An adventurer record is also a message in its own right, with its own protocol ID.
            M2C_DB_ADVENTURER_DATA got = RoundTrip(MakeAdventurer(42));
            Assert.Equal(ProtocolID.M2C_DB_ADVENTURER_DATA, got.ID);
            // A second MakeAdventurer call is used because RoundTrip has already packed the first
            // instance.
            AssertSameAdventurer(MakeAdventurer(42), got);
            Assert.Equal(3, M2C_DB_ADVENTURER_DATA.Empty.uSkills.Length);
            // Each read of Empty yields a distinct object, so a caller changing one copy cannot
            // alter another.
            Assert.NotSame(M2C_DB_ADVENTURER_DATA.Empty, M2C_DB_ADVENTURER_DATA.Empty);
        }

        [Fact]
        public void DrawReplyCarriesTheDrawKindBack()
        {
            // The request is round-tripped first, and its unpacked DrawType is what the reply
            // echoes back.
            C2M_DrawCard request = RoundTrip(new C2M_DrawCard() { DrawType = (int)C2M_DrawCard.Colume.HighPointDrawTenComponent });
            M2C_DrawCard sent = new M2C_DrawCard();
            sent.DrawType = request.DrawType;
            sent.AdventurerList = new M2C_DB_ADVENTURER_DATA[] { MakeAdventurer(7) };

            M2C_DrawCard got = RoundTrip(sent);

            // The int read back is cast to the enum, so the enum value must survive as the same
            // number.
            Assert.Equal(C2M_DrawCard.Colume.HighPointDrawTenComponent, (C2M_DrawCard.Colume)got.DrawType);
            AssertSameAdventurer(sent.AdventurerList[0], Assert.Single(got.AdventurerList));
        }
    }
}
