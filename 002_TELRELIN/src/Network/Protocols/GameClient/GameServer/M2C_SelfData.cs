/*
 * Defines message classes that turn a large state record, a count-based request and a reconnect
 * exchange into bytes and back, plus a comma-separated text form. Each class sets its protocol ID
 * in its constructor. DefaultPack can write that ID first, then PackMembers writes the base
 * members and each field in a fixed order, and the result lands in Data. DefaultUnpack does the
 * reverse: it reads the ID only when asked and records in UnpackedIndex where reading stopped.
 * DefaultToString and DefaultParse are a text pair that walks the fields in that same order, so
 * adding a field means editing all four field lists in step.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries scalar counters, strings, nested protocol objects and arrays of them. The order of
    /// declarations here does not affect the wire. The order inside PackMembers, UnpackMembers,
    /// DefaultToString and DefaultParse must agree position by position, because no packed value
    /// carries a name or tag.
    /// </summary>
    public class M2C_SelfData : ProtocolBase
    {
		/// <summary>
		/// No field has an initializer, so the arrays, strings and nested objects start out null
		/// until they are assigned, unpacked or parsed.
		/// </summary>
		public long login_id;
		public long lPoints;
		public long lFreePoints;
		public long lTotalPoints;
		public long lTotalFreePoints;
		public long lCash;
		public long lTotalCash;
		public long lCrystal;
		public long lReputation;
		public byte cLevel;
		public long lExp;
		public string pName;
		public uint uFlag;
		public byte cAlign;
		public byte cMonth;
		public byte cDay;
		public byte cServant;
		public ushort wServantFeeling;
		public string pMap;
		/// <summary>
		/// Single nested objects like this are written with PackProtocolBase(..., false) and read
		/// with GetProtocolBase(false). The same flag appears on both sides, so the two calls must
		/// change together.
		/// </summary>
		public M2C_Resources ResourcesData;
		/// <summary>
		/// Arrays are written with PackArray and read with GetArray_ProtocolBase of the same
		/// element type. A mismatched element type on either side would misread every field after
		/// it.
		/// </summary>
		public DB_QUEST_DATA[] QuestData;
		public DB_ITEM_DATA[] ItemData;
		public M2C_DB_MALL_DATA[] MallData;
		public string pMessage;
		public DB_ACHEIVEMENT_DATA AcheivementData;
		public long lSummonTime;
		public long lStatusTime;
		public string pFormation;
		public M2C_DB_EVALUATION_DATA[] EvaluationData;
		public long lgovernment;
		public string pInviteId;
		public long lFriendNumber;
		public int nAdventurerLimit;
		public int nItemLimit;
		public long lLeader;
		public byte cNewMail;
		public uint uLogin;
		public long lLoginDate;
		/// <summary>
		/// From here on, most uint counters are followed directly by an int64 field, and pack,
		/// unpack, print and parse all keep that counter-then-int64 interleaving.
		/// </summary>
		public uint uPointOneDraw;
		public long lPointOneDrawDate;
		public uint uPointTenDraw;
		public long lPointTenDrawDate;
		public uint uReputationOneDraw;
		public long lReputationOneDrawDate;
		public uint uReputationTenDraw;
		public long lReputationTenDrawDate;
		public uint uVestigesWin;
		public long lVestigesWinDate;
		public uint uFriendHelp;
		public long lFriendHelpDate;
		public uint uStrangerHelp;
		public long lStrangerHelpDate;
		public uint uBattle;
		public uint uInviteNumber;
		public uint uInviteNumber2;
		public uint uBuyEnergyTimes;
		public long lBuyEnergyTimesDate;
		public byte cGoExploreTimes;
		public long lGoExploreTimesDate;
		public uint uBuyExploreTimes;
		public long lBuyExploreTimesDate;
		public uint uEnergyGet;
		public long lEnergyGetDate;
		public string pToken;
		public uint uRank;
		public M2C_DB_FRIEND_DATA[] FriendList;
		public M2C_DB_CHECKFRIEND_DATA[] CheckCFriendList;
		public M2C_DB_ADVENTURER_DATA[] AdventurerList;
		public M2C_ACTIVITYLOG_DATA[] ActivityLogData;
		public M2C_DB_ADVENTURERBOOK_DATA[] AdventurerBook;
		public M2C_DB_PVPINFO_DATA PVPInfoData;
		public M2C_DB_PVPBATTLELOG_DATA[] PVPBattleLogData;

        /// <summary>
        /// Fixes ID so that DefaultPack(true) writes this message's protocol ID. A derived
        /// constructor body runs after this one and can replace it.
        /// </summary>
        public M2C_SelfData()
        {
			ID = ProtocolID.M2C_SelfData;
        }

		/// <summary>
		/// Builds a fresh packer on every call, so a repeated call replaces Data instead of
		/// appending to it. With packID true the ID goes ahead of every member, and the receiver
		/// must then unpack with unpackID true, or it reads the ID as member data.
		/// </summary>
		public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) { packer.PackU32((uint)ID); }
            // PackMembers is virtual, so on a derived instance this call runs the derived
            // override.
            PackMembers(ref packer);
            // Data only receives the finished buffer; nothing is sent from here.
            Data = packer.GetBuffer();
        }

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members go first, and UnpackMembers reads them first too, which keeps all later
			// offsets aligned.
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_int64(lPoints);
			packer.Pack_int64(lFreePoints);
			packer.Pack_int64(lTotalPoints);
			packer.Pack_int64(lTotalFreePoints);
			packer.Pack_int64(lCash);
			packer.Pack_int64(lTotalCash);
			packer.Pack_int64(lCrystal);
			packer.Pack_int64(lReputation);
			packer.Pack_byte(cLevel);
			packer.Pack_int64(lExp);
			packer.Pack_string(pName);
			packer.Pack_uint32(uFlag);
			packer.Pack_byte(cAlign);
			packer.Pack_byte(cMonth);
			packer.Pack_byte(cDay);
			packer.Pack_byte(cServant);
			packer.Pack_uint16(wServantFeeling);
			packer.Pack_string(pMap);
			// The false flag here is matched by GetProtocolBase(false) in UnpackMembers.
			packer.PackProtocolBase(ResourcesData, false);
			packer.PackArray(QuestData);
			packer.PackArray(ItemData);
			packer.PackArray(MallData);
			packer.Pack_string(pMessage);
			packer.PackProtocolBase(AcheivementData, false);
			packer.Pack_int64(lSummonTime);
			packer.Pack_int64(lStatusTime);
			packer.Pack_string(pFormation);
			packer.PackArray(EvaluationData);
			packer.Pack_int64(lgovernment);
			packer.Pack_string(pInviteId);
			packer.Pack_int64(lFriendNumber);
			packer.Pack_int32(nAdventurerLimit);
			packer.Pack_int32(nItemLimit);
			packer.Pack_int64(lLeader);
			packer.Pack_byte(cNewMail);
			packer.Pack_uint32(uLogin);
			packer.Pack_int64(lLoginDate);
			packer.Pack_uint32(uPointOneDraw);
			packer.Pack_int64(lPointOneDrawDate);
			packer.Pack_uint32(uPointTenDraw);
			packer.Pack_int64(lPointTenDrawDate);
			packer.Pack_uint32(uReputationOneDraw);
			packer.Pack_int64(lReputationOneDrawDate);
			packer.Pack_uint32(uReputationTenDraw);
			packer.Pack_int64(lReputationTenDrawDate);
			packer.Pack_uint32(uVestigesWin);
			packer.Pack_int64(lVestigesWinDate);
			packer.Pack_uint32(uFriendHelp);
			packer.Pack_int64(lFriendHelpDate);
			packer.Pack_uint32(uStrangerHelp);
			packer.Pack_int64(lStrangerHelpDate);
			packer.Pack_uint32(uBattle);
			packer.Pack_uint32(uInviteNumber);
			packer.Pack_uint32(uInviteNumber2);
			packer.Pack_uint32(uBuyEnergyTimes);
			packer.Pack_int64(lBuyEnergyTimesDate);
			// This is the only byte-sized counter in this run of uint counters; UnpackMembers
			// reads it with Get_byte at the same position.
			packer.Pack_byte(cGoExploreTimes);
			packer.Pack_int64(lGoExploreTimesDate);
			packer.Pack_uint32(uBuyExploreTimes);
			packer.Pack_int64(lBuyExploreTimesDate);
			packer.Pack_uint32(uEnergyGet);
			packer.Pack_int64(lEnergyGetDate);
			packer.Pack_string(pToken);
			packer.Pack_uint32(uRank);
			// The tail is five arrays, one nested object, then one more array, and UnpackMembers
			// and DefaultParse keep exactly this sequence.
			packer.PackArray(FriendList);
			packer.PackArray(CheckCFriendList);
			packer.PackArray(AdventurerList);
			packer.PackArray(ActivityLogData);
			packer.PackArray(AdventurerBook);
			packer.PackProtocolBase(PVPInfoData, false);
			packer.PackArray(PVPBattleLogData);
        }

		/// <summary>
		/// Always starts reading at the beginning of UnpackData. unpackID must match how the sender
		/// called DefaultPack. UnpackedIndex keeps the reader position after the last field, which
		/// tells a caller how much of the buffer this message used.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            // The raw uint is cast straight to ProtocolID; C# does not check that the value is a
            // defined member, so any number read here is stored as is.
            if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// Base members are read first, mirroring PackMembers, so every later read starts at
			// the right offset.
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			lPoints = Unpacker.Get_int64();
			lFreePoints = Unpacker.Get_int64();
			lTotalPoints = Unpacker.Get_int64();
			lTotalFreePoints = Unpacker.Get_int64();
			lCash = Unpacker.Get_int64();
			lTotalCash = Unpacker.Get_int64();
			lCrystal = Unpacker.Get_int64();
			lReputation = Unpacker.Get_int64();
			cLevel = Unpacker.Get_byte();
			lExp = Unpacker.Get_int64();
			pName = Unpacker.Get_string();
			uFlag = Unpacker.Get_uint32();
			cAlign = Unpacker.Get_byte();
			cMonth = Unpacker.Get_byte();
			cDay = Unpacker.Get_byte();
			cServant = Unpacker.Get_byte();
			wServantFeeling = Unpacker.Get_uint16();
			pMap = Unpacker.Get_string();
			
			// Uses the same false flag that PackMembers passed for this nested object.
			ResourcesData = Unpacker.GetProtocolBase<M2C_Resources>(false);
			
			QuestData = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
			
			ItemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			
			MallData = Unpacker.GetArray_ProtocolBase<M2C_DB_MALL_DATA>();
			pMessage = Unpacker.Get_string();
			
			AcheivementData = Unpacker.GetProtocolBase<DB_ACHEIVEMENT_DATA>(false);
			
			lSummonTime = Unpacker.Get_int64();
			lStatusTime = Unpacker.Get_int64();
			pFormation = Unpacker.Get_string();
			
			EvaluationData = Unpacker.GetArray_ProtocolBase<M2C_DB_EVALUATION_DATA>();
			lgovernment = Unpacker.Get_int64();
			pInviteId = Unpacker.Get_string();
			lFriendNumber = Unpacker.Get_int64();
			nAdventurerLimit = Unpacker.Get_int32();
			nItemLimit = Unpacker.Get_int32();
			lLeader = Unpacker.Get_int64();
			cNewMail = Unpacker.Get_byte();
			uLogin = Unpacker.Get_uint32();
			lLoginDate = Unpacker.Get_int64();
			uPointOneDraw = Unpacker.Get_uint32();
			lPointOneDrawDate = Unpacker.Get_int64();
			uPointTenDraw = Unpacker.Get_uint32();
			lPointTenDrawDate = Unpacker.Get_int64();
			uReputationOneDraw = Unpacker.Get_uint32();
			lReputationOneDrawDate = Unpacker.Get_int64();
			uReputationTenDraw = Unpacker.Get_uint32();
			lReputationTenDrawDate = Unpacker.Get_int64();
			uVestigesWin = Unpacker.Get_uint32();
			lVestigesWinDate = Unpacker.Get_int64();
			uFriendHelp = Unpacker.Get_uint32();
			lFriendHelpDate = Unpacker.Get_int64();
			uStrangerHelp = Unpacker.Get_uint32();
			lStrangerHelpDate = Unpacker.Get_int64();
			uBattle = Unpacker.Get_uint32();
			uInviteNumber = Unpacker.Get_uint32();
			uInviteNumber2 = Unpacker.Get_uint32();
			uBuyEnergyTimes = Unpacker.Get_uint32();
			lBuyEnergyTimesDate = Unpacker.Get_int64();
			// Read as a single byte to match Pack_byte; reading it at any other width would shift
			// every field after it.
			cGoExploreTimes = Unpacker.Get_byte();
			lGoExploreTimesDate = Unpacker.Get_int64();
			uBuyExploreTimes = Unpacker.Get_uint32();
			lBuyExploreTimesDate = Unpacker.Get_int64();
			uEnergyGet = Unpacker.Get_uint32();
			lEnergyGetDate = Unpacker.Get_int64();
			pToken = Unpacker.Get_string();
			uRank = Unpacker.Get_uint32();
			
			// The reads from here to the end follow PackMembers' tail order: five arrays, a nested
			// object, then one more array.
			FriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
			
			CheckCFriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
			
			AdventurerList = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
			
			ActivityLogData = Unpacker.GetArray_ProtocolBase<M2C_ACTIVITYLOG_DATA>();
			
			AdventurerBook = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURERBOOK_DATA>();
			
			PVPInfoData = Unpacker.GetProtocolBase<M2C_DB_PVPINFO_DATA>(false);
			
			PVPBattleLogData = Unpacker.GetArray_ProtocolBase<M2C_DB_PVPBATTLELOG_DATA>();
        }

        /// <summary>
        /// Builds the text form in PackMembers order. Numbers are written as lowercase hex with no
        /// prefix, each followed by a comma; for example, login_id 255 gives "ff," and cLevel 10
        /// gives "a,". Strings are appended raw, nested objects are wrapped as "{...},", and arrays
        /// go through ArrayToString.
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            // A non-empty base text is wrapped in braces with a trailing comma, so DefaultParse
            // can spot it by its leading '{' and skip past it.
            if (s != string.Empty) { s = "{" + s + "},"; }
			s += login_id.ToString("x") + ",";
			s += lPoints.ToString("x") + ",";
			s += lFreePoints.ToString("x") + ",";
			s += lTotalPoints.ToString("x") + ",";
			s += lTotalFreePoints.ToString("x") + ",";
			s += lCash.ToString("x") + ",";
			s += lTotalCash.ToString("x") + ",";
			s += lCrystal.ToString("x") + ",";
			s += lReputation.ToString("x") + ",";
			s += cLevel.ToString("x") + ",";
			s += lExp.ToString("x") + ",";
			s += pName + ",";
			s += uFlag.ToString("x") + ",";
			s += cAlign.ToString("x") + ",";
			s += cMonth.ToString("x") + ",";
			s += cDay.ToString("x") + ",";
			s += cServant.ToString("x") + ",";
			s += wServantFeeling.ToString("x") + ",";
			s += pMap + ",";
			// ToString is called on ResourcesData directly, so this method needs it to be
			// non-null. The same holds for AcheivementData and PVPInfoData further down.
			s += "{" + ResourcesData.ToString() + "},";
			s += ProtocolBase.ArrayToString(QuestData) + ",";
			s += ProtocolBase.ArrayToString(ItemData) + ",";
			s += ProtocolBase.ArrayToString(MallData) + ",";
			s += pMessage + ",";
			s += "{" + AcheivementData.ToString() + "},";
			s += lSummonTime.ToString("x") + ",";
			s += lStatusTime.ToString("x") + ",";
			s += pFormation + ",";
			s += ProtocolBase.ArrayToString(EvaluationData) + ",";
			s += lgovernment.ToString("x") + ",";
			s += pInviteId + ",";
			s += lFriendNumber.ToString("x") + ",";
			s += nAdventurerLimit.ToString("x") + ",";
			s += nItemLimit.ToString("x") + ",";
			s += lLeader.ToString("x") + ",";
			s += cNewMail.ToString("x") + ",";
			s += uLogin.ToString("x") + ",";
			s += lLoginDate.ToString("x") + ",";
			s += uPointOneDraw.ToString("x") + ",";
			s += lPointOneDrawDate.ToString("x") + ",";
			s += uPointTenDraw.ToString("x") + ",";
			s += lPointTenDrawDate.ToString("x") + ",";
			s += uReputationOneDraw.ToString("x") + ",";
			s += lReputationOneDrawDate.ToString("x") + ",";
			s += uReputationTenDraw.ToString("x") + ",";
			s += lReputationTenDrawDate.ToString("x") + ",";
			s += uVestigesWin.ToString("x") + ",";
			s += lVestigesWinDate.ToString("x") + ",";
			s += uFriendHelp.ToString("x") + ",";
			s += lFriendHelpDate.ToString("x") + ",";
			s += uStrangerHelp.ToString("x") + ",";
			s += lStrangerHelpDate.ToString("x") + ",";
			s += uBattle.ToString("x") + ",";
			s += uInviteNumber.ToString("x") + ",";
			s += uInviteNumber2.ToString("x") + ",";
			s += uBuyEnergyTimes.ToString("x") + ",";
			s += lBuyEnergyTimesDate.ToString("x") + ",";
			s += cGoExploreTimes.ToString("x") + ",";
			s += lGoExploreTimesDate.ToString("x") + ",";
			s += uBuyExploreTimes.ToString("x") + ",";
			s += lBuyExploreTimesDate.ToString("x") + ",";
			s += uEnergyGet.ToString("x") + ",";
			s += lEnergyGetDate.ToString("x") + ",";
			s += pToken + ",";
			s += uRank.ToString("x") + ",";
			s += ProtocolBase.ArrayToString(FriendList) + ",";
			s += ProtocolBase.ArrayToString(CheckCFriendList) + ",";
			s += ProtocolBase.ArrayToString(AdventurerList) + ",";
			s += ProtocolBase.ArrayToString(ActivityLogData) + ",";
			s += ProtocolBase.ArrayToString(AdventurerBook) + ",";
			s += "{" + PVPInfoData.ToString() + "},";
			// Like every other entry, the last one ends with a comma, so the text always ends in
			// ','.
			s += ProtocolBase.ArrayToString(PVPBattleLogData) + ",";
            return s;
        }

        /// <summary>
        /// Consumes p from the front, field by field in DefaultToString order, and leaves any
        /// unused text in p for the caller. An empty string counts as success and leaves every
        /// field as it was. Parsing stops at the first failure and returns false, and fields parsed
        /// before that point keep their new values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            // A leading '{' marks the base section, and everything up to and including the next
            // "}," is then dropped. Example: for "{x},ff,...", the base parser gets "x},ff,...".
            // Whether or not it consumes "x", the IndexOf step cuts p to "ff,..." for login_id.
            if (p[0] == '{') {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int _end = p.IndexOf("},");
                // If no "}," follows, p stays exactly as the base parser left it.
                if (_end >= 0) { p = p.Substring(_end + 2); }
            }
            if (!ProtocolBase.ParseLong(ref p, ref login_id)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lPoints)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lFreePoints)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lTotalPoints)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lTotalFreePoints)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lCash)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lTotalCash)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lCrystal)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lReputation)) { return false; }
            if (!ProtocolBase.ParseByte(ref p, ref cLevel)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lExp)) { return false; }
            if (!ProtocolBase.ParseString(ref p, ref pName)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uFlag)) { return false; }
            if (!ProtocolBase.ParseByte(ref p, ref cAlign)) { return false; }
            if (!ProtocolBase.ParseByte(ref p, ref cMonth)) { return false; }
            if (!ProtocolBase.ParseByte(ref p, ref cDay)) { return false; }
            if (!ProtocolBase.ParseByte(ref p, ref cServant)) { return false; }
            if (!ProtocolBase.ParseUShort(ref p, ref wServantFeeling)) { return false; }
            if (!ProtocolBase.ParseString(ref p, ref pMap)) { return false; }
            // ParseProtocol and ParseArray use out, so these fields are replaced by whatever the
            // call produces rather than updated in place.
            if (!ProtocolBase.ParseProtocol<M2C_Resources>(ref p, out ResourcesData)) { return false; }
            if (!ProtocolBase.ParseArray<DB_QUEST_DATA>(ref p, out QuestData)) { return false; }
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out ItemData)) { return false; }
            if (!ProtocolBase.ParseArray<M2C_DB_MALL_DATA>(ref p, out MallData)) { return false; }
            if (!ProtocolBase.ParseString(ref p, ref pMessage)) { return false; }
            if (!ProtocolBase.ParseProtocol<DB_ACHEIVEMENT_DATA>(ref p, out AcheivementData)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lSummonTime)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lStatusTime)) { return false; }
            if (!ProtocolBase.ParseString(ref p, ref pFormation)) { return false; }
            if (!ProtocolBase.ParseArray<M2C_DB_EVALUATION_DATA>(ref p, out EvaluationData)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lgovernment)) { return false; }
            if (!ProtocolBase.ParseString(ref p, ref pInviteId)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lFriendNumber)) { return false; }
            if (!ProtocolBase.ParseInt(ref p, ref nAdventurerLimit)) { return false; }
            if (!ProtocolBase.ParseInt(ref p, ref nItemLimit)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lLeader)) { return false; }
            if (!ProtocolBase.ParseByte(ref p, ref cNewMail)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uLogin)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lLoginDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uPointOneDraw)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lPointOneDrawDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uPointTenDraw)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lPointTenDrawDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uReputationOneDraw)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lReputationOneDrawDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uReputationTenDraw)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lReputationTenDrawDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uVestigesWin)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lVestigesWinDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uFriendHelp)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lFriendHelpDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uStrangerHelp)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lStrangerHelpDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uBattle)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uInviteNumber)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uInviteNumber2)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uBuyEnergyTimes)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lBuyEnergyTimesDate)) { return false; }
            if (!ProtocolBase.ParseByte(ref p, ref cGoExploreTimes)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lGoExploreTimesDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uBuyExploreTimes)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lBuyExploreTimesDate)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uEnergyGet)) { return false; }
            if (!ProtocolBase.ParseLong(ref p, ref lEnergyGetDate)) { return false; }
            if (!ProtocolBase.ParseString(ref p, ref pToken)) { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uRank)) { return false; }
            if (!ProtocolBase.ParseArray<M2C_DB_FRIEND_DATA>(ref p, out FriendList)) { return false; }
            if (!ProtocolBase.ParseArray<M2C_DB_CHECKFRIEND_DATA>(ref p, out CheckCFriendList)) { return false; }
            if (!ProtocolBase.ParseArray<M2C_DB_ADVENTURER_DATA>(ref p, out AdventurerList)) { return false; }
			if (!ProtocolBase.ParseArray<M2C_ACTIVITYLOG_DATA>(ref p, out ActivityLogData)) { return false; }
			if (!ProtocolBase.ParseArray<M2C_DB_ADVENTURERBOOK_DATA>(ref p, out AdventurerBook)) { return false; }
            if (!ProtocolBase.ParseProtocol<M2C_DB_PVPINFO_DATA>(ref p, out PVPInfoData)) { return false; }
            if (!ProtocolBase.ParseArray<M2C_DB_PVPBATTLELOG_DATA>(ref p, out PVPBattleLogData)) { return false; }

            // Reaching this point means every field parsed; any trailing text remains in p.
            return true;
        }
    }


    /// <summary>
    /// Has the same payload as M2C_SelfData under a different protocol ID. It adds no fields, and
    /// each override defers to the base for the members, so the bytes after the optional ID are
    /// identical for both types.
    /// </summary>
    public class A2M_SelfData : M2C_SelfData
    {

        /// <summary>
        /// Runs after the M2C_SelfData constructor, so this assignment overwrites the base ID, and
        /// DefaultPack(true) writes the A2M value.
        /// </summary>
        public A2M_SelfData()
        {
			ID = ProtocolID.A2M_SelfData;
        }

		/// <summary>
		/// Same steps as the base DefaultPack. The ID written here is A2M_SelfData's, because the
		/// constructor replaced it.
		/// </summary>
		public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) { packer.PackU32((uint)ID); }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

		/// <summary>
		/// Only forwards to the base. Any field added to this class must be packed here after the
		/// base call and read in UnpackMembers at the same point.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
        }

		/// <summary>
		/// Reads the base layout unchanged. With unpackID true the ID read from the buffer replaces
		/// the one the constructor set.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// The M2C_SelfData text is never empty, because each field adds at least a comma, so the
        /// result is always wrapped. For example, "ff,a,..." becomes "{ff,a,...},".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) { s = "{" + s + "},"; }
            return s;
        }

        /// <summary>
        /// Parses only a braced section. Text that does not begin with '{' is left untouched, and
        /// true is returned without any field being read.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int _end = p.IndexOf("},");
                if (_end >= 0) { p = p.Substring(_end + 2); }
            }
            return true;
        }
    }


    /// <summary>
    /// A request message holding one int32 after the base members. It uses the same pack, unpack
    /// and text pattern with a single field.
    /// </summary>
    public class C2M_GetMailData : ProtocolBase
    {
		public int nStartCount;

        public C2M_GetMailData()
        {
			ID = ProtocolID.C2M_GetMailData;
        }

		/// <summary>
		/// The optional ID prefix is followed by the base members and then four bytes for
		/// nStartCount.
		/// </summary>
		public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) { packer.PackU32((uint)ID); }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Written as int32 and read back with Get_int32 and ParseInt; changing its width means
			// updating pack, unpack, print and parse together.
			packer.Pack_int32(nStartCount);
        }

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
            UnpackMembers(ref Unpacker);
            // UnpackedIndex ends just past nStartCount, the only field this message reads after
            // the base members.
            UnpackedIndex = Unpacker.Index;
        }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			nStartCount = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) { s = "{" + s + "},"; }
			// Negative values print as two's-complement hex; for example, -1 becomes "ffffffff,"
			// and 16 becomes "10,".
			s += nStartCount.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int _end = p.IndexOf("},");
                if (_end >= 0) { p = p.Substring(_end + 2); }
            }
			// The single field is parsed after the optional braced base section. A parse failure
			// returns false, and nStartCount keeps whatever ParseInt left in it.
			if (!ProtocolBase.ParseInt(ref p, ref nStartCount)) { return false; }
            return true;
        }
    }


    /// <summary>
    /// A request carrying a single int64 after the base members, with the same pack, unpack and
    /// text handling.
    /// </summary>
    public class C2M_Reconnect : ProtocolBase
    {
		public long login_id;

        public C2M_Reconnect()
        {
			ID = ProtocolID.C2M_Reconnect;
        }

		public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) { packer.PackU32((uint)ID); }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Packed as int64 to match Get_int64 in UnpackMembers and ParseLong in DefaultParse.
			packer.Pack_int64(login_id);
        }

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) { s = "{" + s + "},"; }
			// Printed as hex; for example, login_id 4096 gives "1000,".
			s += login_id.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int _end = p.IndexOf("},");
                if (_end >= 0) { p = p.Substring(_end + 2); }
            }
			// The only field parsed; any text after it stays in p for the caller.
			if (!ProtocolBase.ParseLong(ref p, ref login_id)) { return false; }
            return true;
        }
    }


    /// <summary>
    /// A reply holding a boolean followed by a signed 16-bit value, kept in that order by all four
    /// member routines.
    /// </summary>
    public class M2C_Reconnect : ProtocolBase
    {
		public bool success;
		public short new_mail;

        public M2C_Reconnect()
        {
			ID = ProtocolID.M2C_Reconnect;
        }

		public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) { packer.PackU32((uint)ID); }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The boolean goes first and the short second; UnpackMembers reads Get_boolean and
			// then Get_int16 in the same order.
			packer.Pack_boolean(success);
			packer.Pack_int16(new_mail);
        }

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			success = Unpacker.Get_boolean();
			new_mail = Unpacker.Get_int16();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) { s = "{" + s + "},"; }
			// The boolean is written as "1," or "0," rather than in hex, and ParseBool reads it at
			// this same position.
			s += success ? "1," : "0,";
			// A short prints as hex within 16 bits; for example, -1 gives "ffff," and 300 gives
			// "12c,".
			s += new_mail.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int _end = p.IndexOf("},");
                if (_end >= 0) { p = p.Substring(_end + 2); }
            }
			// success must be parsed before new_mail, matching the text order; if it fails, false
			// is returned and new_mail is left unchanged.
			if (!ProtocolBase.ParseBool(ref p, ref success)) { return false; }
			if (!ProtocolBase.ParseShort(ref p, ref new_mail)) { return false; }
            return true;
        }
    }


}
