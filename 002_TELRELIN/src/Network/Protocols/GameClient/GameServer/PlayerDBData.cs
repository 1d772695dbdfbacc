/*
 * Holds one player's stored record as a single message and converts it both ways: to and from a
 * binary buffer (BinaryPacker and BinaryUnpacker), and to and from a comma-separated text form.
 * DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers, optionally writing or reading
 * a leading message ID first. DefaultToString and DefaultParse follow their own matching sequence.
 * Field order on the wire and in text is set by those method bodies, not by the declarations, so
 * lUnreadMails travels between StoryList and ActivityLogData although it is declared last. Empty
 * supplies an instance whose strings, arrays and nested records are all non-null.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Every member below is public and mutable; the four conversion methods read and write the
	/// fields directly, so any field added here must be added at the same position in all four
	/// methods or the two sides stop lining up.
	/// </summary>
	public class PlayerDBData : ProtocolBase
	{
		/// <summary>
		/// login_id is the first value after the base members in both the binary and the text form.
		/// </summary>
		public long login_id;
		public long lPoints;
		public long lFreePoints;
		public long lTotalPoints;
		public long lTotalFreePoints;
		public long lCash;
		public long lTotalCash;
		public byte cLevel;
		public long lExp;
		public string pName;
		public uint uFlag;
		public byte cAlign;
		public byte cMonth;
		public byte cDay;
		public byte cServant;
		public ushort wServantFeeling;
		public long lMoney;
		public long crystal;
		public long lResumeTime;
		public long lEnergy;
		public uint uFame;
		public string pMap;
		public uint uRank;
		public byte cGmlevel;
		public long lLoginTime;
		public long lLogoutTime;
		public uint uTotalOnLineTime;
		/// <summary>
		/// The array fields hold nested records that pack themselves through PackArray; Empty sets
		/// each of them to a zero-length array rather than null.
		/// </summary>
		public DB_QUEST_DATA[] QuestData;
		public DB_ITEM_DATA[] ItemData;
		public M2C_DB_MALL_DATA[] MallData;
		public M2C_CreateBattle[] BattleData;
		public string pMessage;
		public DB_ACHEIVEMENT_DATA AcheivementData;
		public string pIPAddress;
		public long lSummonTime;
		public long lStatusTime;
		public string sAccount;
		public string pFormation;
		public long lgovernmet;
		public long lLeader;
		public string pInviteId;
		public long lFriendNumber;
		public int nAdventurerLimit;
		public int nItemLimit;
		public M2C_DB_EVALUATION_DATA[] EvaluationData;
		public M2C_DB_FRIEND_DATA[] FriendList;
		public M2C_DB_CHECKFRIEND_DATA[] CheckFriendList;
		public M2C_DB_GOVERNMENT_DATA[] GovernmentList;
		public M2C_DB_ADVENTURER_DATA[] AdventurerList;
		public M2C_DB_AWARD_DATA[] AwardList;
		public M2C_DB_ADVENTURERBOOK_DATA[] AdventurerBookList;
		public DB_ACTIVITYAWARD_DATA[] ActivitySoloAwardList;
		public uint[] StoryList;
		public M2C_ACTIVITYLOG_DATA[] ActivityLogData;
		public M2C_DB_PVPINFO_DATA PVPInfoData;
		public M2C_DB_PVPBATTLELOG_DATA[] PVPBattleLogData;
		/// <summary>
		/// Most of the uint counters from here on are each followed, in every conversion method, by
		/// a long field whose name ends in Date; uBattle and uInviteAwardNumber have no partner,
		/// and cGoExploreTimes is a byte rather than a uint.
		/// </summary>
		public uint uLogin;
		public long lLoginDate;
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
		public uint uInviteAwardNumber;
		public uint uBuyEnergyTimes;
		public long lBuyEnergyTimesDate;
		public byte cGoExploreTimes;
		public long lGoExploreTimesDate;
		public uint uBuyExploreTimes;
		public long lBuyExploreTimesDate;
		public uint uEnergyGet;
		public long lEnergyGetDate;
		public string pToken;
		public uint uInviteAwardNumber2;
		/// <summary>
		/// Starts as a one-element array holding 0. Empty leaves this initializer in place, so an
		/// Empty instance carries one zero entry here instead of an empty array. UnpackMembers and
		/// DefaultParse replace the whole array.
		/// </summary>
		public long[] lUnreadMails = new long[1];
		
		/// <summary>
		/// Sets ID so that DefaultPack, when asked to, writes this message's tag ahead of the
		/// members; DefaultUnpack may later overwrite it from the buffer.
		/// </summary>
		public PlayerDBData()
		{
			ID = ProtocolID.PlayerDBData;
		}
		
		/// <summary>
		/// Builds a fresh buffer on every call and stores it in Data, replacing any earlier
		/// contents. With packID true the cast ID comes first, which DefaultUnpack reads back only
		/// when its unpackID flag is also true, so both ends must agree on the flag.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32(((uint)(ID)));
			// The packer is passed by ref so that the base members and every field below append to
			// the same buffer in sequence.
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		/// <summary>
		/// Writes the base members and then every field in a fixed order. UnpackMembers reads them
		/// back purely by position, so inserting, removing or reordering a line here without the
		/// same change there shifts every later value.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members go first; UnpackMembers also calls its base first, which keeps the two
			// sides aligned.
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_int64(lPoints);
			packer.Pack_int64(lFreePoints);
			packer.Pack_int64(lTotalPoints);
			packer.Pack_int64(lTotalFreePoints);
			packer.Pack_int64(lCash);
			packer.Pack_int64(lTotalCash);
			packer.Pack_byte(cLevel);
			packer.Pack_int64(lExp);
			packer.Pack_string(pName);
			packer.Pack_uint32(uFlag);
			packer.Pack_byte(cAlign);
			packer.Pack_byte(cMonth);
			packer.Pack_byte(cDay);
			packer.Pack_byte(cServant);
			packer.Pack_uint16(wServantFeeling);
			packer.Pack_int64(lMoney);
			packer.Pack_int64(crystal);
			packer.Pack_int64(lResumeTime);
			packer.Pack_int64(lEnergy);
			packer.Pack_uint32(uFame);
			packer.Pack_string(pMap);
			packer.Pack_uint32(uRank);
			packer.Pack_byte(cGmlevel);
			packer.Pack_int64(lLoginTime);
			packer.Pack_int64(lLogoutTime);
			packer.Pack_uint32(uTotalOnLineTime);
			// The derived arrays are cast to ProtocolBase[] through array covariance, a reference
			// conversion that makes no copy.
			packer.PackArray(((ProtocolBase[])(QuestData)));
			packer.PackArray(((ProtocolBase[])(ItemData)));
			packer.PackArray(((ProtocolBase[])(MallData)));
			packer.PackArray(((ProtocolBase[])(BattleData)));
			packer.Pack_string(pMessage);
			// The nested achievement record is written inline with the false flag; GetProtocolBase
			// in UnpackMembers uses the same flag, so keep the two identical.
			packer.PackProtocolBase(AcheivementData, false);
			packer.Pack_string(pIPAddress);
			packer.Pack_int64(lSummonTime);
			packer.Pack_int64(lStatusTime);
			packer.Pack_string(sAccount);
			packer.Pack_string(pFormation);
			packer.Pack_int64(lgovernmet);
			packer.Pack_int64(lLeader);
			packer.Pack_string(pInviteId);
			packer.Pack_int64(lFriendNumber);
			packer.Pack_int32(nAdventurerLimit);
			packer.Pack_int32(nItemLimit);
			packer.PackArray(((ProtocolBase[])(EvaluationData)));
			packer.PackArray(((ProtocolBase[])(FriendList)));
			packer.PackArray(((ProtocolBase[])(CheckFriendList)));
			packer.PackArray(((ProtocolBase[])(GovernmentList)));
			packer.PackArray(((ProtocolBase[])(AdventurerList)));
			packer.PackArray(((ProtocolBase[])(AwardList)));
			packer.PackArray(((ProtocolBase[])(AdventurerBookList)));
			packer.PackArray(((ProtocolBase[])(ActivitySoloAwardList)));
			// StoryList and lUnreadMails are primitive arrays and use the typed PackArray
			// overloads, not the ProtocolBase[] overload.
			packer.PackArray(((uint[])(StoryList)));
			// lUnreadMails sits here in the stream, right after StoryList, even though it is
			// declared after uInviteAwardNumber2.
			packer.PackArray(((long[])(lUnreadMails)));
			packer.PackArray(((ProtocolBase[])(ActivityLogData)));
			// PVPInfoData is written inline with the same false flag as AcheivementData and must
			// match its GetProtocolBase call.
			packer.PackProtocolBase(PVPInfoData, false);
			packer.PackArray(((ProtocolBase[])(PVPBattleLogData)));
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
			packer.Pack_uint32(uInviteAwardNumber);
			packer.Pack_uint32(uBuyEnergyTimes);
			packer.Pack_int64(lBuyEnergyTimesDate);
			packer.Pack_byte(cGoExploreTimes);
			packer.Pack_int64(lGoExploreTimesDate);
			packer.Pack_uint32(uBuyExploreTimes);
			packer.Pack_int64(lBuyExploreTimesDate);
			packer.Pack_uint32(uEnergyGet);
			packer.Pack_int64(lEnergyGetDate);
			packer.Pack_string(pToken);
			// uInviteAwardNumber2 closes the sequence; a new field appended after it must also be
			// read after it in UnpackMembers.
			packer.Pack_uint32(uInviteAwardNumber2);
		}
		
		/// <summary>
		/// Reads a complete message from UnpackData into this instance, overwriting every field
		/// including the nested records and arrays.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = ((ProtocolID)(unpacker.GetU32()));
			UnpackMembers(ref unpacker);
			// Stores the unpacker's Index after the last field, so a caller can tell how far into
			// UnpackData this message reached.
			UnpackedIndex = unpacker.Index;
		}
		
		/// <summary>
		/// Mirrors PackMembers line for line: base members first, then each field with the getter
		/// that matches its packer call (Get_byte for Pack_byte, Get_int64 for Pack_int64, and so
		/// on).
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			lPoints = Unpacker.Get_int64();
			lFreePoints = Unpacker.Get_int64();
			lTotalPoints = Unpacker.Get_int64();
			lTotalFreePoints = Unpacker.Get_int64();
			lCash = Unpacker.Get_int64();
			lTotalCash = Unpacker.Get_int64();
			cLevel = Unpacker.Get_byte();
			lExp = Unpacker.Get_int64();
			pName = Unpacker.Get_string();
			uFlag = Unpacker.Get_uint32();
			cAlign = Unpacker.Get_byte();
			cMonth = Unpacker.Get_byte();
			cDay = Unpacker.Get_byte();
			cServant = Unpacker.Get_byte();
			wServantFeeling = Unpacker.Get_uint16();
			lMoney = Unpacker.Get_int64();
			crystal = Unpacker.Get_int64();
			lResumeTime = Unpacker.Get_int64();
			lEnergy = Unpacker.Get_int64();
			uFame = Unpacker.Get_uint32();
			pMap = Unpacker.Get_string();
			uRank = Unpacker.Get_uint32();
			cGmlevel = Unpacker.Get_byte();
			lLoginTime = Unpacker.Get_int64();
			lLogoutTime = Unpacker.Get_int64();
			uTotalOnLineTime = Unpacker.Get_uint32();
			// Each array is rebuilt with the element type given as the generic argument; the type
			// has to match the one packed at the same position.
			QuestData = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
			ItemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			MallData = Unpacker.GetArray_ProtocolBase<M2C_DB_MALL_DATA>();
			BattleData = Unpacker.GetArray_ProtocolBase<M2C_CreateBattle>();
			pMessage = Unpacker.Get_string();
			// The false flag must be the same one passed to PackProtocolBase for AcheivementData.
			AcheivementData = Unpacker.GetProtocolBase<DB_ACHEIVEMENT_DATA>(false);
			pIPAddress = Unpacker.Get_string();
			lSummonTime = Unpacker.Get_int64();
			lStatusTime = Unpacker.Get_int64();
			sAccount = Unpacker.Get_string();
			pFormation = Unpacker.Get_string();
			lgovernmet = Unpacker.Get_int64();
			lLeader = Unpacker.Get_int64();
			pInviteId = Unpacker.Get_string();
			lFriendNumber = Unpacker.Get_int64();
			nAdventurerLimit = Unpacker.Get_int32();
			nItemLimit = Unpacker.Get_int32();
			EvaluationData = Unpacker.GetArray_ProtocolBase<M2C_DB_EVALUATION_DATA>();
			FriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
			CheckFriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
			GovernmentList = Unpacker.GetArray_ProtocolBase<M2C_DB_GOVERNMENT_DATA>();
			AdventurerList = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
			AwardList = Unpacker.GetArray_ProtocolBase<M2C_DB_AWARD_DATA>();
			AdventurerBookList = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURERBOOK_DATA>();
			ActivitySoloAwardList = Unpacker.GetArray_ProtocolBase<DB_ACTIVITYAWARD_DATA>();
			StoryList = Unpacker.GetArray_uint32();
			// Replaces the one-element array from the field initializer with whatever array was
			// stored, which may be a different length.
			lUnreadMails = Unpacker.GetArray_int64();
			ActivityLogData = Unpacker.GetArray_ProtocolBase<M2C_ACTIVITYLOG_DATA>();
			// Same false flag as the matching PackProtocolBase call for PVPInfoData.
			PVPInfoData = Unpacker.GetProtocolBase<M2C_DB_PVPINFO_DATA>(false);
			PVPBattleLogData = Unpacker.GetArray_ProtocolBase<M2C_DB_PVPBATTLELOG_DATA>();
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
			uInviteAwardNumber = Unpacker.Get_uint32();
			uBuyEnergyTimes = Unpacker.Get_uint32();
			lBuyEnergyTimesDate = Unpacker.Get_int64();
			cGoExploreTimes = Unpacker.Get_byte();
			lGoExploreTimesDate = Unpacker.Get_int64();
			uBuyExploreTimes = Unpacker.Get_uint32();
			lBuyExploreTimesDate = Unpacker.Get_int64();
			uEnergyGet = Unpacker.Get_uint32();
			lEnergyGetDate = Unpacker.Get_int64();
			pToken = Unpacker.Get_string();
			// This is the last read; UnpackedIndex is taken right after it in DefaultUnpack.
			uInviteAwardNumber2 = Unpacker.Get_uint32();
		}
		
		/// <summary>
		/// Builds the text form: numbers as lowercase hex, strings as they are, arrays through
		/// ArrayToString, nested records in braces, and a comma after every entry including the
		/// last, so the result always ends with a comma.
		/// </summary>
		public override string DefaultToString()
		{
			string v = base.DefaultToString();
			// Base text is wrapped only when non-empty; for example "a" becomes "{a},". When the
			// base returns an empty string nothing is added, and DefaultParse then finds no
			// leading brace and skips its base step.
			if (v != string.Empty)
				v = ("{" 
							+ (v + "},"));
			// Hex formatting: a login_id of 255 is written as "ff,". A negative long is shown in
			// two's complement, so -1 becomes "ffffffffffffffff".
			v = (v + (login_id.ToString("x") + ","));
			v = (v + (lPoints.ToString("x") + ","));
			v = (v + (lFreePoints.ToString("x") + ","));
			v = (v + (lTotalPoints.ToString("x") + ","));
			v = (v + (lTotalFreePoints.ToString("x") + ","));
			v = (v + (lCash.ToString("x") + ","));
			v = (v + (lTotalCash.ToString("x") + ","));
			// Byte fields use hex too; a cLevel of 26 becomes "1a,".
			v = (v + (cLevel.ToString("x") + ","));
			v = (v + (lExp.ToString("x") + ","));
			// Strings are appended without quoting or escaping; a null string adds nothing before
			// the comma, since C# concatenation treats null as empty.
			v = (v + (pName + ","));
			v = (v + (uFlag.ToString("x") + ","));
			v = (v + (cAlign.ToString("x") + ","));
			v = (v + (cMonth.ToString("x") + ","));
			v = (v + (cDay.ToString("x") + ","));
			v = (v + (cServant.ToString("x") + ","));
			v = (v + (wServantFeeling.ToString("x") + ","));
			v = (v + (lMoney.ToString("x") + ","));
			v = (v + (crystal.ToString("x") + ","));
			v = (v + (lResumeTime.ToString("x") + ","));
			v = (v + (lEnergy.ToString("x") + ","));
			v = (v + (uFame.ToString("x") + ","));
			v = (v + (pMap + ","));
			v = (v + (uRank.ToString("x") + ","));
			v = (v + (cGmlevel.ToString("x") + ","));
			v = (v + (lLoginTime.ToString("x") + ","));
			v = (v + (lLogoutTime.ToString("x") + ","));
			v = (v + (uTotalOnLineTime.ToString("x") + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(QuestData))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(ItemData))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(MallData))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(BattleData))) + ","));
			v = (v + (pMessage + ","));
			// AcheivementData is wrapped as "{...}," and its ToString is called directly, so the
			// field must be non-null here; Empty supplies a constructed instance.
			v = (v + ("{" 
						+ (AcheivementData.ToString() + "},")));
			v = (v + (pIPAddress + ","));
			v = (v + (lSummonTime.ToString("x") + ","));
			v = (v + (lStatusTime.ToString("x") + ","));
			v = (v + (sAccount + ","));
			v = (v + (pFormation + ","));
			v = (v + (lgovernmet.ToString("x") + ","));
			v = (v + (lLeader.ToString("x") + ","));
			v = (v + (pInviteId + ","));
			v = (v + (lFriendNumber.ToString("x") + ","));
			v = (v + (nAdventurerLimit.ToString("x") + ","));
			v = (v + (nItemLimit.ToString("x") + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(EvaluationData))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(FriendList))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(CheckFriendList))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(GovernmentList))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(AdventurerList))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(AwardList))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(AdventurerBookList))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(ActivitySoloAwardList))) + ","));
			v = (v + (ArrayToString(((uint[])(StoryList))) + ","));
			// lUnreadMails is written after StoryList, the same position it has in the binary form
			// and in DefaultParse.
			v = (v + (ArrayToString(((long[])(lUnreadMails))) + ","));
			v = (v + (ArrayToString(((ProtocolBase[])(ActivityLogData))) + ","));
			// PVPInfoData is wrapped in braces like AcheivementData and likewise needs a non-null
			// value.
			v = (v + ("{" 
						+ (PVPInfoData.ToString() + "},")));
			v = (v + (ArrayToString(((ProtocolBase[])(PVPBattleLogData))) + ","));
			v = (v + (uLogin.ToString("x") + ","));
			v = (v + (lLoginDate.ToString("x") + ","));
			v = (v + (uPointOneDraw.ToString("x") + ","));
			v = (v + (lPointOneDrawDate.ToString("x") + ","));
			v = (v + (uPointTenDraw.ToString("x") + ","));
			v = (v + (lPointTenDrawDate.ToString("x") + ","));
			v = (v + (uReputationOneDraw.ToString("x") + ","));
			v = (v + (lReputationOneDrawDate.ToString("x") + ","));
			v = (v + (uReputationTenDraw.ToString("x") + ","));
			v = (v + (lReputationTenDrawDate.ToString("x") + ","));
			v = (v + (uVestigesWin.ToString("x") + ","));
			v = (v + (lVestigesWinDate.ToString("x") + ","));
			v = (v + (uFriendHelp.ToString("x") + ","));
			v = (v + (lFriendHelpDate.ToString("x") + ","));
			v = (v + (uStrangerHelp.ToString("x") + ","));
			v = (v + (lStrangerHelpDate.ToString("x") + ","));
			v = (v + (uBattle.ToString("x") + ","));
			v = (v + (uInviteAwardNumber.ToString("x") + ","));
			v = (v + (uBuyEnergyTimes.ToString("x") + ","));
			v = (v + (lBuyEnergyTimesDate.ToString("x") + ","));
			v = (v + (cGoExploreTimes.ToString("x") + ","));
			v = (v + (lGoExploreTimesDate.ToString("x") + ","));
			v = (v + (uBuyExploreTimes.ToString("x") + ","));
			v = (v + (lBuyExploreTimesDate.ToString("x") + ","));
			v = (v + (uEnergyGet.ToString("x") + ","));
			v = (v + (lEnergyGetDate.ToString("x") + ","));
			v = (v + (pToken + ","));
			v = (v + (uInviteAwardNumber2.ToString("x") + ","));
			// The returned string is the concatenation of every entry above, in the same order
			// DefaultParse reads them.
			return v;
		}
		
		/// <summary>
		/// Reads the text form back into the fields, consuming p from the front; p is passed by
		/// ref, so text left after the last field stays in it for the caller.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// An empty input counts as success and leaves every field unchanged.
			if ((p == string.Empty))
				return true;
			// A leading brace means the base section from DefaultToString is present: the brace is
			// dropped, the base parses its part, and the text is then moved past the closing "},".
			if ((p[0] == '{'))
			{
				p = p.Substring(1);
				if ((false == base.DefaultParse(ref p)))
					return false;
				{
					// IndexOf finds the first "}," left after the base parse; if there is none, p
					// stays where the base parse left it.
					int pos = p.IndexOf("},");
					if ((pos >= 0))
						p = p.Substring((pos + 2));
				}
			}
			// Each Parse helper advances p past one entry. The first one that fails returns false
			// at once; fields read before it keep their new values, so a failed parse can leave
			// the object partly updated.
			if ((false == ProtocolBase.ParseLong(ref p, ref login_id)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lPoints)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lFreePoints)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lTotalPoints)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lTotalFreePoints)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lCash)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lTotalCash)))
				return false;
			if ((false == ProtocolBase.ParseByte(ref p, ref cLevel)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lExp)))
				return false;
			if ((false == ProtocolBase.ParseString(ref p, ref pName)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uFlag)))
				return false;
			if ((false == ProtocolBase.ParseByte(ref p, ref cAlign)))
				return false;
			if ((false == ProtocolBase.ParseByte(ref p, ref cMonth)))
				return false;
			if ((false == ProtocolBase.ParseByte(ref p, ref cDay)))
				return false;
			if ((false == ProtocolBase.ParseByte(ref p, ref cServant)))
				return false;
			if ((false == ProtocolBase.ParseUShort(ref p, ref wServantFeeling)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lMoney)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref crystal)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lResumeTime)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lEnergy)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uFame)))
				return false;
			if ((false == ProtocolBase.ParseString(ref p, ref pMap)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uRank)))
				return false;
			if ((false == ProtocolBase.ParseByte(ref p, ref cGmlevel)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lLoginTime)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lLogoutTime)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uTotalOnLineTime)))
				return false;
			// ParseArray takes an out parameter, which the language requires it to assign before
			// returning normally, so the array field is overwritten even when the call reports
			// failure.
			if ((false == ProtocolBase.ParseArray(ref p, out QuestData)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out ItemData)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out MallData)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out BattleData)))
				return false;
			if ((false == ProtocolBase.ParseString(ref p, ref pMessage)))
				return false;
			// ParseProtocol also uses out, so AcheivementData is replaced by whatever the helper
			// assigns, whether or not it succeeds.
			if ((false == ProtocolBase.ParseProtocol(ref p, out AcheivementData)))
				return false;
			if ((false == ProtocolBase.ParseString(ref p, ref pIPAddress)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lSummonTime)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lStatusTime)))
				return false;
			if ((false == ProtocolBase.ParseString(ref p, ref sAccount)))
				return false;
			if ((false == ProtocolBase.ParseString(ref p, ref pFormation)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lgovernmet)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lLeader)))
				return false;
			if ((false == ProtocolBase.ParseString(ref p, ref pInviteId)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lFriendNumber)))
				return false;
			if ((false == ProtocolBase.ParseInt(ref p, ref nAdventurerLimit)))
				return false;
			if ((false == ProtocolBase.ParseInt(ref p, ref nItemLimit)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out EvaluationData)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out FriendList)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out CheckFriendList)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out GovernmentList)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out AdventurerList)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out AwardList)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out AdventurerBookList)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out ActivitySoloAwardList)))
				return false;
			// StoryList and lUnreadMails are parsed through the same ParseArray call form as the
			// record arrays, with the element type inferred from each field.
			if ((false == ProtocolBase.ParseArray(ref p, out StoryList)))
				return false;
			// Read here, directly after StoryList, to match where DefaultToString wrote it.
			if ((false == ProtocolBase.ParseArray(ref p, out lUnreadMails)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out ActivityLogData)))
				return false;
			// PVPInfoData is replaced through out in the same way as AcheivementData.
			if ((false == ProtocolBase.ParseProtocol(ref p, out PVPInfoData)))
				return false;
			if ((false == ProtocolBase.ParseArray(ref p, out PVPBattleLogData)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uLogin)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lLoginDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uPointOneDraw)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lPointOneDrawDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uPointTenDraw)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lPointTenDrawDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uReputationOneDraw)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lReputationOneDrawDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uReputationTenDraw)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lReputationTenDrawDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uVestigesWin)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lVestigesWinDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uFriendHelp)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lFriendHelpDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uStrangerHelp)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lStrangerHelpDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uBattle)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uInviteAwardNumber)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uBuyEnergyTimes)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lBuyEnergyTimesDate)))
				return false;
			// cGoExploreTimes is parsed as a byte, matching its declared type, unlike the uint
			// counters around it.
			if ((false == ProtocolBase.ParseByte(ref p, ref cGoExploreTimes)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lGoExploreTimesDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uBuyExploreTimes)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lBuyExploreTimesDate)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uEnergyGet)))
				return false;
			if ((false == ProtocolBase.ParseLong(ref p, ref lEnergyGetDate)))
				return false;
			if ((false == ProtocolBase.ParseString(ref p, ref pToken)))
				return false;
			if ((false == ProtocolBase.ParseUInt(ref p, ref uInviteAwardNumber2)))
				return false;
			// Reached only when every field parsed; any text after the last comma remains in p.
			return true;
		}
		
		/// <summary>
		/// Returns a new instance on every access, so callers can change it freely without
		/// affecting later results.
		/// </summary>
		public static PlayerDBData Empty
		{
			get
			{
				// Strings get string.Empty, arrays get zero-length arrays and the two nested
				// records get default-constructed instances, which lets DefaultToString and the
				// pack methods run without null fields; numeric fields keep their default of 0.
				// lUnreadMails is not set here and keeps its one-element initializer.
				return new PlayerDBData {pName=string.Empty, QuestData=new DB_QUEST_DATA[0], ItemData=new DB_ITEM_DATA[0], MallData=new M2C_DB_MALL_DATA[0], BattleData=new M2C_CreateBattle[0], pMessage=string.Empty, AcheivementData=new DB_ACHEIVEMENT_DATA(), pIPAddress=string.Empty, pMap=string.Empty, sAccount=string.Empty, pFormation=string.Empty, EvaluationData=new M2C_DB_EVALUATION_DATA[0], lgovernmet=0, pInviteId=string.Empty, FriendList=new M2C_DB_FRIEND_DATA[0], CheckFriendList=new M2C_DB_CHECKFRIEND_DATA[0], GovernmentList=new M2C_DB_GOVERNMENT_DATA[0], AdventurerList=new M2C_DB_ADVENTURER_DATA[0], AwardList=new M2C_DB_AWARD_DATA[0], ActivitySoloAwardList=new DB_ACTIVITYAWARD_DATA[0], StoryList=new uint[0], ActivityLogData=new M2C_ACTIVITYLOG_DATA[0], pToken=string.Empty, AdventurerBookList=new M2C_DB_ADVENTURERBOOK_DATA[0], PVPInfoData=new M2C_DB_PVPINFO_DATA(), PVPBattleLogData=new M2C_DB_PVPBATTLELOG_DATA[0]
				};
			}
		}
	}
}
