/*
 * Defines game-server messages that each carry a fixed list of fields and convert them to a binary
 * buffer and to a comma-separated text form. Every class sets its ProtocolID in the constructor.
 * DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers, which first let ProtocolBase
 * handle its own part and then write or read the class's fields in one fixed order.
 * DefaultToString and DefaultParse do the same for text: a non-empty base part appears as "{...},"
 * ahead of the fields, and each field is followed by a comma. Nested messages and arrays of them
 * go through the same ProtocolBase calls, and each pack/unpack pair and each text/parse pair must
 * list fields in the same order, or every later field is read from the wrong place.
 */
using System;
using Ionic.Zlib;

namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Carries a single hero record as a nested message; the pack, unpack, text and parse pattern here
/// is repeated by every class below.
/// </summary>
public class M2C_HeroStatus : ProtocolBase{
	
	/// <summary>
	/// Nested record written by PackProtocolBase; UnpackMembers replaces it with the object
	/// returned by GetProtocolBase, and DefaultParse replaces it through its out parameter.
	/// </summary>
	public  M2C_HERO_DATA dbHeroData;

	public M2C_HeroStatus(){
		// This ID is written first by DefaultPack when packID is true, and DefaultUnpack
		// overwrites it when unpackID is true.
		ID = ProtocolID.M2C_HeroStatus;
	}

	/// <summary>
	/// A new BinaryPacker is built on each call, so Data holds only this message; packID decides
	/// whether a 32-bit ID header comes before the fields.
	/// </summary>
	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		// The enum is cast to uint and written as 32 bits, so the reader must call DefaultUnpack
		// with unpackID true to stay aligned with the fields that follow.
		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		// Data is replaced, not appended to, so packing twice leaves only the latest buffer.
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		// Base fields go first on the wire and UnpackMembers reads them first as well, so both
		// base calls must stay at the start.
		base.PackMembers(ref packer);
		packer.PackProtocolBase(dbHeroData);
	}

	/// <summary>
	/// Mirrors DefaultPack: it reads an optional 32-bit ID and then the same fields in the same
	/// order.
	/// </summary>
	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		// When unpackID is true, the first four bytes are cast straight to ProtocolID and replace
		// the ID set by the constructor.
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		// UnpackedIndex keeps the unpacker's position after the last field, which tells a caller
		// where this message's bytes end inside UnpackData.
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		dbHeroData = Unpacker.GetProtocolBase<M2C_HERO_DATA>();
	}
	/// <summary>
	/// Builds the text form: the base part is wrapped as "{base}," only when it is non-empty, and
	/// the nested record follows as "{record},".
	/// </summary>
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		// ToString is called on dbHeroData directly, so the record must be set first; a null
		// record throws NullReferenceException.
		str += "{" + dbHeroData.ToString() + "},";;

		return str;
	}
	/// <summary>
	/// Reads back the text that DefaultToString produces, consuming p from the front; p is passed
	/// by ref so that on return it holds whatever follows this message's text.
	/// </summary>
	public override bool DefaultParse(ref string p){
        // An empty string counts as success and leaves every field as it was.
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            // Drops the leading "{" so that the base parser starts at its first field.
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            // Skips past the first "}," left after the base parser. For example, if the base
            // leaves "},{h},", p becomes "{h},"; if p contains no "}," it stays as the base left
            // it.
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		// Each step returns false as soon as its field fails, which leaves earlier fields set and
		// later ones unchanged.
		if (!ParseProtocol<M2C_HERO_DATA>(ref p, out dbHeroData))
			return false;

		return true;
	}

}
/// <summary>
/// Sends one mail record together with an int array of counts.
/// </summary>
public class M2C_MailStatus : ProtocolBase{
	
	public  M2C_DB_MAIL_DATA dbMailData;
	/// <summary>
	/// Has no initializer, so it stays null until it is unpacked, parsed or assigned.
	/// </summary>
	public  int[] nMailCount;

	public M2C_MailStatus(){
		ID = ProtocolID.M2C_MailStatus;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		// The cast to ProtocolBase selects the PackProtocolBase overload that takes the base type.
		packer.PackProtocolBase((ProtocolBase)dbMailData);
		// The array is written after the record, and UnpackMembers reads it with GetArray_int32 at
		// the same point.
		packer.PackArray((Int32[])nMailCount);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		dbMailData = Unpacker.GetProtocolBase<M2C_DB_MAIL_DATA>();
		nMailCount = Unpacker.GetArray_int32();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		str += "{" + dbMailData.ToString() + "},";;
		// The count array is written through ArrayToString without the braces that wrap the nested
		// record.
		str += ArrayToString(nMailCount) + ",";

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		if (!ParseProtocol<M2C_DB_MAIL_DATA>(ref p, out dbMailData))
			return false;
		// The array is parsed after the record, matching the order in which DefaultToString wrote
		// them.
		if (!ParseArray(ref p, out nMailCount))
			return false;

		return true;
	}

}
/// <summary>
/// Pairs a 64-bit login id with a mail record; the id goes first both on the wire and in text.
/// </summary>
public class A2M_MailStatus : ProtocolBase
{
	
	/// <summary>
	/// Packed as 64 bits ahead of the record and printed in lowercase hex, so 255 appears as "ff".
	/// </summary>
	public  Int64 login_id;
	public  TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_MAIL_DATA dbMailData;

	public A2M_MailStatus(){
		ID = ProtocolID.A2M_MailStatus;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		packer.Pack_int64(login_id);
		packer.PackProtocolBase((ProtocolBase)dbMailData);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		login_id = Unpacker.Get_int64();
		dbMailData = Unpacker.GetProtocolBase<M2C_DB_MAIL_DATA>();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		// ToString("x") writes lowercase hex with no prefix; for 300 the text is "12c,".
		str += login_id.ToString("x") + ",";;
		str += "{" + dbMailData.ToString() + "},";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		// ParseLong reads the login id before the record, in the order DefaultToString wrote them.
		if (!ParseLong(ref p, ref login_id))
			return false;
		if (!ParseProtocol<M2C_DB_MAIL_DATA>(ref p, out dbMailData))
			return false;

		return true;
	}

}
/// <summary>
/// Carries one mall record, using the same layout as M2C_HeroStatus with a different nested type.
/// </summary>
public class M2C_MallStatus : ProtocolBase
{
	
	public  TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_MALL_DATA dbMallData;

	public M2C_MallStatus(){
		ID = ProtocolID.M2C_MallStatus;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		packer.PackProtocolBase((ProtocolBase)dbMallData);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		// The type argument decides which class the nested bytes are rebuilt as, so it must match
		// the type that was packed.
		dbMallData = Unpacker.GetProtocolBase<M2C_DB_MALL_DATA>();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		str += "{" + dbMallData.ToString() + "},";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		if (!ParseProtocol<M2C_DB_MALL_DATA>(ref p, out dbMallData))
			return false;

		return true;
	}

}
/// <summary>
/// Sends a list of hero records in one message.
/// </summary>
public class M2C_Heros : ProtocolBase
{
	
	/// <summary>
	/// Has no initializer, so it is null until it is unpacked, parsed or assigned.
	/// </summary>
	public  TELRELIN.Network.Protocols.GameClient.GameServer.M2C_HERO_DATA[] dbHeroDatas;

	public M2C_Heros(){
		ID = ProtocolID.M2C_Heros;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		// The cast to ProtocolBase[] selects the array overload for nested messages rather than
		// the overloads for numeric arrays.
		packer.PackArray((ProtocolBase[])dbHeroDatas);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		// GetArray_ProtocolBase rebuilds every element as M2C_HERO_DATA, chosen by the type
		// argument.
		dbHeroDatas = Unpacker.GetArray_ProtocolBase<M2C_HERO_DATA>();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		// The element text comes from ArrayToString's ProtocolBase[] overload, followed by one
		// trailing comma for the whole array.
		str += ArrayToString((ProtocolBase[])dbHeroDatas) + ",";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		// ParseArray<M2C_HERO_DATA> replaces the array through out, rebuilding each element as a
		// hero record.
		if (!ParseArray<M2C_HERO_DATA>(ref p,out dbHeroDatas))
			return false;

		return true;
	}

}
/// <summary>
/// Client request that starts a battle, carrying a team, an invite string, a point, an activity id,
/// a list of 64-bit adventurer ids and a total.
/// </summary>
public class C2M_CreateBattle : ProtocolBase
{
	
	public  Int32 nTeam = 0;
	/// <summary>
	/// Has no initializer and stays null until set; it is packed with Pack_string and printed
	/// unchanged.
	/// </summary>
	public  string pInvite;
	public  uint uPoint = 0;
	public  uint uActivityID = 0;
	/// <summary>
	/// Starts as an empty array rather than null, so a new instance already has an array to pack
	/// and print.
	/// </summary>
	public  Int64[] Adventurers = new Int64[0];
	public  Int64 lTotalHurt;

	public C2M_CreateBattle(){
		ID = ProtocolID.C2M_CreateBattle;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		// The wire order is nTeam, pInvite, uPoint, uActivityID, Adventurers, lTotalHurt, and
		// UnpackMembers reads the fields in exactly this order.
		base.PackMembers(ref packer);
		packer.Pack_int32(nTeam);
		packer.Pack_string(pInvite);
		packer.Pack_uint32(uPoint);
		packer.Pack_uint32(uActivityID);
		packer.PackArray((Int64[])Adventurers);
		packer.Pack_int64(lTotalHurt);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		nTeam = Unpacker.Get_int32();
		pInvite = Unpacker.Get_string();
		uPoint = Unpacker.Get_uint32();
		uActivityID = Unpacker.Get_uint32();
		Adventurers = Unpacker.GetArray_int64();
		lTotalHurt = Unpacker.Get_int64();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		str += nTeam.ToString("x") + ",";;
		// The invite string goes into the text as it is, while the numeric fields around it are
		// written in hex.
		str += pInvite + ",";;
		str += uPoint.ToString("x") + ",";;
		str += uActivityID.ToString("x") + ",";;
		str += ArrayToString(Adventurers) + ",";;
		str += lTotalHurt.ToString("x") + ",";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		// Each Parse call takes the next field from p in the order DefaultToString wrote them; the
		// first failure ends the parse.
		if (!ParseInt(ref p, ref nTeam))
			return false;
		if (!ParseString(ref p, ref pInvite))
			return false;
		if (!ParseUInt(ref p, ref uPoint))
			return false;
		if (!ParseUInt(ref p, ref uActivityID))
			return false;
		if (!ParseArray(ref p,out Adventurers))
			return false;
		if (!ParseLong(ref p, ref lTotalHurt))
			return false;

		return true;
	}
}
/// <summary>
/// Server reply that starts a battle, carrying a point, a seed, the player's adventurers, an
/// activity record, an own value, a PvP flag and enemy adventurers.
/// </summary>
public class M2C_CreateBattle : ProtocolBase
{
	
	public  uint point;
	public  Int32 seed;
	/// <summary>
	/// Both adventurer arrays start empty rather than null, but ActivityData has no initializer.
	/// </summary>
	public  TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA[] adventurers = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA[0];
	public  TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA ActivityData;
	public  Int32 own;
	/// <summary>
	/// Defaults to false; it is packed with Pack_boolean and written as "1" or "0" in text.
	/// </summary>
	public  bool bPVPMode = false;
	public  TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA[] enemys = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA[0];

	public M2C_CreateBattle(){
		ID = ProtocolID.M2C_CreateBattle;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		packer.Pack_uint32(point);
		packer.Pack_int32(seed);
		// The wire order is point, seed, adventurers, ActivityData, own, bPVPMode, enemys. The two
		// adventurer arrays share one element type and are told apart only by position.
		packer.PackArray((ProtocolBase[])adventurers);
		packer.PackProtocolBase((ProtocolBase)ActivityData);
		packer.Pack_int32(own);
		packer.Pack_boolean(bPVPMode);
		packer.PackArray((ProtocolBase[])enemys);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		point = Unpacker.Get_uint32();
		seed = Unpacker.Get_int32();
		adventurers = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
		ActivityData = Unpacker.GetProtocolBase<DB_ACTIVITY_DATA>();
		own = Unpacker.Get_int32();
		bPVPMode = Unpacker.Get_boolean();
		enemys = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		str += point.ToString("x") + ",";;
		str += seed.ToString("x") + ",";;
		str += ArrayToString((ProtocolBase[])adventurers) + ",";;
		// ActivityData has no initializer, so it must be set before this call or ToString throws.
		str += "{" + ActivityData.ToString() + "},";;
		str += own.ToString("x") + ",";;
		// The flag is written as a digit, so true gives "1,".
		str += (bPVPMode ? "1," : "0,");
		str += ArrayToString((ProtocolBase[])enemys) + ",";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		if (!ParseUInt(ref p, ref point))
			return false;
		if (!ParseInt(ref p, ref seed))
			return false;
		if (!ParseArray<M2C_DB_ADVENTURER_DATA>(ref p,out adventurers))
			return false;
		if (!ParseProtocol<DB_ACTIVITY_DATA>(ref p, out ActivityData))
			return false;
		if (!ParseInt(ref p, ref own))
			return false;
		// ParseBool reads the flag back from the digit that DefaultToString wrote.
		if (!ParseBool(ref p, ref bPVPMode))
			return false;
		if (!ParseArray<M2C_DB_ADVENTURER_DATA>(ref p,out enemys))
			return false;

		return true;
	}
}
/// <summary>
/// Battle outcome carrying crystal, exp, territory score, degree, group, several drop lists, the
/// player's data, a level-up byte and dropped items.
/// </summary>
public class M2C_BattleResult : ProtocolBase
{
	
	/// <summary>
	/// Declared first but packed after ugroup, because the wire order is set by PackMembers and not
	/// by the order of declarations.
	/// </summary>
	public  uint[] uDropAdventurers = new uint[0];
	public  uint crystal;
	public  uint exp;
	public  int nTerritoryScore;
	public  byte[] cDropRanks = new byte[0];
	public  uint degree;
	public  uint ugroup;
	public  uint[] uPec = new uint[0];
	/// <summary>
	/// Nested M2C_SelfData record with no initializer, so it must be set before packing or
	/// ToString.
	/// </summary>
	public  TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SelfData PlayerData;
	public  byte cLevelUp;
	public  uint[] uDropItems = new uint[0];

	public M2C_BattleResult(){
		ID = ProtocolID.M2C_BattleResult;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	/// <summary>
	/// The wire order is crystal, exp, nTerritoryScore, degree, ugroup, uDropAdventurers,
	/// cDropRanks, uPec, PlayerData, cLevelUp, uDropItems, and UnpackMembers, DefaultToString and
	/// DefaultParse all follow it.
	/// </summary>
	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		packer.Pack_uint32(crystal);
		packer.Pack_uint32(exp);
		packer.Pack_int32(	nTerritoryScore);
		packer.Pack_uint32(degree);
		packer.Pack_uint32(ugroup);
		packer.PackArray((UInt32[])uDropAdventurers);
		// The byte array uses its own PackArray overload and is read back with GetArray_byte.
		packer.PackArray((Byte[])cDropRanks);
		packer.PackArray((UInt32[])uPec);
		packer.PackProtocolBase((ProtocolBase)PlayerData);
		packer.Pack_byte(cLevelUp);
		packer.PackArray((UInt32[])uDropItems);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		crystal = Unpacker.Get_uint32();
		exp = Unpacker.Get_uint32();
		nTerritoryScore = Unpacker.	Get_int32();
		degree = Unpacker.Get_uint32();
		ugroup = Unpacker.Get_uint32();
		uDropAdventurers = Unpacker.GetArray_uint32();
		cDropRanks = Unpacker.GetArray_byte();
		uPec = Unpacker.GetArray_uint32();
		PlayerData = Unpacker.GetProtocolBase<M2C_SelfData>();
		cLevelUp = Unpacker.Get_byte();
		uDropItems = Unpacker.GetArray_uint32();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		str += crystal.ToString("x") + ",";;
		str += exp.ToString("x") + ",";;
		str += nTerritoryScore.ToString("x") + ",";;
		str += degree.ToString("x") + ",";;
		str += ugroup.ToString("x") + ",";;
		str += ArrayToString(uDropAdventurers) + ",";;
		str += ArrayToString(cDropRanks) + ",";;
		str += ArrayToString(uPec) + ",";;
		str += "{" + PlayerData.ToString() + "},";;
		// A single byte is printed in hex, so a value of 10 gives "a,".
		str += cLevelUp.ToString("x") + ",";;
		str += ArrayToString(uDropItems) + ",";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		if (!ParseUInt(ref p, ref crystal))
			return false;
		if (!ParseUInt(ref p, ref exp))
			return false;
		if (!ParseInt(ref p, ref nTerritoryScore))
			return false;
		if (!ParseUInt(ref p, ref degree))
			return false;
		if (!ParseUInt(ref p, ref ugroup))
			return false;
		// ParseArray with out replaces each array, so the empty defaults are discarded once
		// parsing reaches them.
		if (!ParseArray(ref p,out uDropAdventurers))
			return false;
		if (!ParseArray(ref p,out cDropRanks))
			return false;
		if (!ParseArray(ref p,out uPec))
			return false;
		if (!ParseProtocol<M2C_SelfData>(ref p, out PlayerData))
			return false;
		if (!ParseByte(ref p, ref cLevelUp))
			return false;
		if (!ParseArray(ref p,out uDropItems))
			return false;

		return true;
	}
}
/// <summary>
/// Carries no fields of its own, only the base part and, when requested, the ID.
/// </summary>
public class M2C_BattleFinish : ProtocolBase
{
	

	public M2C_BattleFinish(){
		ID = ProtocolID.M2C_BattleFinish;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		// With packID true, the packed output is the ID followed by whatever the base writes.
		base.PackMembers(ref packer);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";

		// The result is the wrapped base text, or an empty string when the base has nothing.
		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }

		// Succeeds once the base part is handled, because there are no fields of its own to read.
		return true;
	}

}
/// <summary>
/// A record made of an id, a date, a title, content and a picture number; it is the element type of
/// M2C_Government's list.
/// </summary>
public class M2C_DB_GOVERNMENT_DATA : ProtocolBase
{
	
	public  Int64 id;
	/// <summary>
	/// Packed as 64 bits and printed in hex like the id.
	/// </summary>
	public  Int64 date;
	public  string title;
	public  string content;
	public  uint uPic;

	public M2C_DB_GOVERNMENT_DATA(){
		ID = ProtocolID.M2C_DB_GOVERNMENT_DATA;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		packer.Pack_int64(id);
		packer.Pack_int64(date);
		// The two strings are packed between the 64-bit values and uPic, and UnpackMembers reads
		// them in the same positions.
		packer.Pack_string(title);
		packer.Pack_string(content);
		packer.Pack_uint32(uPic);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		id = Unpacker.Get_int64();
		date = Unpacker.Get_int64();
		title = Unpacker.Get_string();
		content = Unpacker.Get_string();
		uPic = Unpacker.Get_uint32();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		str += id.ToString("x") + ",";;
		str += date.ToString("x") + ",";;
		// Title and content go into the text unchanged, each followed by a comma.
		str += title + ",";;
		str += content + ",";;
		str += uPic.ToString("x") + ",";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		// Parsing follows the same order as the text: id, date, title, content, uPic.
		if (!ParseLong(ref p, ref id))
			return false;
		if (!ParseLong(ref p, ref date))
			return false;
		if (!ParseString(ref p, ref title))
			return false;
		if (!ParseString(ref p, ref content))
			return false;
		if (!ParseUInt(ref p, ref uPic))
			return false;

		return true;
	}
}
/// <summary>
/// Request with no fields of its own; the packed form is only the optional ID and the base part.
/// </summary>
public class C2M_Government : ProtocolBase
{
	

	public C2M_Government(){
		ID = ProtocolID.C2M_Government;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }

		// Succeeds after the base part because there is nothing more to read.
		return true;
	}

}
/// <summary>
/// Reply carrying a list of M2C_DB_GOVERNMENT_DATA records.
/// </summary>
public class M2C_Government : ProtocolBase
{
	
	/// <summary>
	/// Has no initializer, so it is null until it is unpacked, parsed or assigned.
	/// </summary>
	public  TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_GOVERNMENT_DATA[] governmentlist;

	public M2C_Government(){
		ID = ProtocolID.M2C_Government;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		packer.PackArray((ProtocolBase[])governmentlist);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		// Each element is rebuilt as M2C_DB_GOVERNMENT_DATA, chosen by the type argument.
		governmentlist = Unpacker.GetArray_ProtocolBase<M2C_DB_GOVERNMENT_DATA>();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		str += ArrayToString((ProtocolBase[])governmentlist) + ",";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		if (!ParseArray<M2C_DB_GOVERNMENT_DATA>(ref p,out governmentlist))
			return false;

		return true;
	}

}
/// <summary>
/// Request carrying one 64-bit value after the base part.
/// </summary>
public class C2M_UpdateGovernment : ProtocolBase
{
	
	public  Int64 lgovernment;

	public C2M_UpdateGovernment(){
		ID = ProtocolID.C2M_UpdateGovernment;
	}

	public override void DefaultPack(bool packID){
		BinaryPacker packer = new BinaryPacker();

		if (packID)
			packer.PackU32((uint)ID);
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer){
		base.PackMembers(ref packer);
		// The only field written after the base part, as 64 bits.
		packer.Pack_int64(lgovernment);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID){
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
			ID = (ProtocolID)Unpacker.GetU32();
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker){
		base.UnpackMembers(ref Unpacker);
		lgovernment = Unpacker.Get_int64();
	}
	public override string DefaultToString(){
		string str = base.DefaultToString();
		if (str != string.Empty)
			str = "{" + str + "},";
		str += lgovernment.ToString("x") + ",";;

		return str;
	}
	public override bool DefaultParse(ref string p){
        if (p == string.Empty)
            return true;
        //Parse "{BasesProtocol},"
        if (p[0] == '{') {
            p = p.Substring(1);
            if (!base.DefaultParse(ref p))
                return false;
            int tmpIndex = p.IndexOf("},");
            if (tmpIndex >= 0)
                p = p.Substring(tmpIndex + 2);
        }
		// The last and only field is read with ParseLong, and its result decides the return value.
		if (!ParseLong(ref p, ref lgovernment))
			return false;

		return true;
	}
}
}
