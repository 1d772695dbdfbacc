
/*
 * Defines friend-related messages, named with prefixes such as C2M, M2C, M2A and A2M; each is a
 * ProtocolBase subclass that fixes its ID in the constructor and carries its payload in public
 * fields. Each class converts itself two ways. In binary, DefaultPack can write the ID as a 32-bit
 * value, then PackMembers writes the base members and this class's fields, and DefaultUnpack reads
 * them back the same way. In text, DefaultToString writes comma-terminated fields and DefaultParse
 * consumes them from the front of a ref string. Neither format names its fields, so each writer
 * and its reader must keep one field order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Carries only a list of M2C_DB_CHECKFRIEND_DATA records after the base members.
	/// </summary>
	public class M2C_GetCheckFriend : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty array rather than null, so a newly built message already holds an
		/// array to pack and print; UnpackMembers and DefaultParse each replace it.
		/// </summary>
		public M2C_DB_CHECKFRIEND_DATA[] CheckFriedList = new M2C_DB_CHECKFRIEND_DATA[0];

		public M2C_GetCheckFriend()
		{
			ID = ProtocolID.M2C_GetCheckFriend;
		}

		/// <summary>
		/// The packer is local, so each call builds Data from scratch. With packID true the ID goes
		/// first as U32, and DefaultUnpack reads it only when its unpackID is also true. If the two
		/// flags disagree, every later field is read four bytes off.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(CheckFriedList);
		}

		/// <summary>
		/// Reads fields in the order PackMembers wrote them, then stores the unpacker's final Index
		/// in UnpackedIndex so the caller can see where this message's bytes ended.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		/// <summary>
		/// Base members come first on both sides, so the base read must run before the array is
		/// read.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			CheckFriedList = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
		}

		/// <summary>
		/// The base text is wrapped as "{...}," only when it is non-empty. For example, base text
		/// "7" gives "{7}," followed by the array text and a trailing comma; an empty base adds
		/// nothing.
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += ArrayToString(CheckFriedList);
			s += ",";
			return s;
		}

		/// <summary>
		/// Empty input returns true and leaves every field as it was. A leading '{' marks a base
		/// block: the brace is dropped, the base parses its part, and the text up to and including
		/// the first "}," is skipped. Without a leading '{' the base is not parsed at all.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			// Because the list is an out argument, the call assigns CheckFriedList whenever it
			// returns, so the old list is replaced even when parsing fails.
			if (!ParseArray(ref p, out CheckFriedList))
				return false;

			return true;
		}
	}

	public class C2M_CheckAdd : ProtocolBase
	{
		//请求方
		public string pUserID;
		public string pUserName;
		//接收方
		public string pFriendID;
		public string pFriendName;

		/// <summary>
		/// Packed as a boolean and written as "1" or "0" in text.
		/// </summary>
		public bool IsAgree;

		public C2M_CheckAdd() {
			ID = ProtocolID.C2M_CheckAdd;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// The wire order is the requester's two strings, the receiver's two strings, then the
		/// flag. M2A_CheckAdd nests this class, so reordering here also changes that message's
		/// layout; UnpackMembers must change with it.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pUserID);
			packer.Pack_string(pUserName);
			packer.Pack_string(pFriendID);
			packer.Pack_string(pFriendName);
			packer.Pack_boolean(IsAgree);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pUserID = Unpacker.Get_string();
			pUserName = Unpacker.Get_string();
			pFriendID = Unpacker.Get_string();
			pFriendName = Unpacker.Get_string();
			IsAgree = Unpacker.Get_boolean();
		}

		/// <summary>
		/// For example, with an empty base, "u1", "Ann", "u2", "Bob" and true, the result is
		/// "u1,Ann,u2,Bob,1,". A null string field adds nothing, because C# concatenation treats
		/// null as empty, so it shows as an empty slot between commas.
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += pUserID;
			s += ",";
			s += pUserName;
			s += ",";
			s += pFriendID;
			s += ",";
			s += pFriendName;
			s += ",";
			s += IsAgree == true ? "1" : "0";
			s += ",";
			return s;
		}

		/// <summary>
		/// Parses the fields in the order DefaultToString wrote them and returns false at the first
		/// failing call. When that happens, p is left partly consumed and the fields parsed before
		/// the failure keep what those calls stored.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			if (!ParseString(ref p, ref pUserID))
			{
				return false;
			}
			if (!ParseString(ref p, ref pUserName))
			{
				return false;
			}
			if (!ParseString(ref p, ref pFriendID))
			{
				return false;
			}
			if (!ParseString(ref p, ref pFriendName))
			{
				return false;
			}
			if (!ParseBool(ref p, ref IsAgree))
			{
				return false;
			}

			return true;
		}
	}


	/// <summary>
	/// Carries one nested friend record and two flags.
	/// </summary>
	public class M2C_CheckAdd : ProtocolBase
	{
		/// <summary>
		/// 请求方玩家（接收方是自己）
		/// </summary>
		public M2C_DB_FRIEND_DATA FriendData;

		/// <summary>
		/// Packed as a boolean after FriendData and written as "1" or "0" in text.
		/// </summary>
		public bool bIsAgree;

		/// <summary>
		///  ture请求 false接收
		/// </summary>
		public bool bIsAdd;

		public M2C_CheckAdd() {
			ID = ProtocolID.M2C_CheckAdd;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// FriendData is packed as a nested protocol with the flag false, the same flag
		/// GetProtocolBase receives in UnpackMembers, so the nested form written here is the one
		/// read back.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(FriendData, false);
			packer.Pack_boolean(bIsAgree);
			packer.Pack_boolean(bIsAdd);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			FriendData = Unpacker.GetProtocolBase<M2C_DB_FRIEND_DATA>(false);
			bIsAgree = Unpacker.Get_boolean();
			bIsAdd = Unpacker.Get_boolean();
		}

		/// <summary>
		/// FriendData's text goes inside its own braces so its inner commas stay grouped.
		/// FriendData must be set here, because calling ToString on null throws a
		/// NullReferenceException. For example, record text "D" with bIsAgree true and bIsAdd false
		/// gives "{D},1,0,".
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += "{";
			s = s + FriendData.ToString();
			s += "},";
			s += bIsAgree == true ? "1" : "0";
			s += ",";
			s += bIsAdd == true ? "1" : "0";
			s += ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			// Being an out argument, FriendData is assigned whenever ParseProtocol returns, before
			// the flags are read.
			if (!ParseProtocol(ref p, out FriendData))
			{
				return false;
			}
			if (!ParseBool(ref p, ref bIsAgree))
			{
				return false;
			}
			if (!ParseBool(ref p, ref bIsAdd))
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Combines login_id and EndPointID, a whole nested C2M_CheckAdd, and a block of character
	/// details that A2M_CheckAdd also carries.
	/// </summary>
	public class M2A_CheckAdd : ProtocolBase
	{
		/// <summary>
		/// login_id and EndPointID open both the binary and text layouts, in the same position as
		/// in A2M_CheckAdd and M2A_RequestFriendInfo.
		/// </summary>
		public long login_id;
		public ulong EndPointID;

		/// <summary>
		/// 发起添加请求的玩家信息
		/// </summary>
		public C2M_CheckAdd checkAdd;

		/// <summary>
		///  冒险账号
		/// </summary>
		public string pCharacterName;

		public string pCharacterInvite_id;

		/// <summary>
		/// A single byte, so values run from 0 to 255. In text it is written in hex, so level 30
		/// appears as "1e".
		/// </summary>
		public byte cCharacterLevel;

		public M2C_DB_ADVENTURER_DATA CharacterLeader;

		public long lCharacterLoginTime;

		public M2A_CheckAdd() {
			ID = ProtocolID.M2A_CheckAdd;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Both nested objects are packed with the flag false, matching the reads in UnpackMembers.
		/// Both must be present, because unlike the arrays elsewhere nothing here gives them a
		/// default value.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_uint64(EndPointID);
			packer.PackProtocolBase(checkAdd, false);
			packer.Pack_string(pCharacterName);
			packer.Pack_string(pCharacterInvite_id);
			packer.Pack_byte(cCharacterLevel);
			packer.PackProtocolBase(CharacterLeader, false);
			packer.Pack_int64(lCharacterLoginTime);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
			checkAdd = Unpacker.GetProtocolBase<C2M_CheckAdd>(false);
			pCharacterName = Unpacker.Get_string();
			pCharacterInvite_id = Unpacker.Get_string();
			cCharacterLevel = Unpacker.Get_byte();
			CharacterLeader = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
			lCharacterLoginTime = Unpacker.Get_int64();
		}

		/// <summary>
		/// Numbers are written as lowercase hex with no prefix: login_id 255 becomes "ff", and a
		/// negative long prints its two's-complement digits, so -1 becomes "ffffffffffffffff".
		/// checkAdd and CharacterLeader must both be non-null, or their ToString call throws.
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += login_id.ToString("x");
			s += ",";
			s += EndPointID.ToString("x");
			s += ",";
			// The nested message's own text, which already ends with a comma, is wrapped as
			// "{...}," so its fields stay grouped inside this message's text.
			s += "{" + checkAdd.ToString() + "},";
			s += pCharacterName;
			s += ",";
			s += pCharacterInvite_id;
			s += ",";
			s += cCharacterLevel.ToString("x");
			s += ",";
			s += "{" + CharacterLeader.ToString() + "},";
			s += lCharacterLoginTime.ToString("x");
			s += ",";
			return s;
		}

		/// <summary>
		/// Parses the eight fields in the exact order DefaultToString wrote them. The two nested
		/// objects are out arguments, so they are reassigned whenever those calls return.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			if (!ParseLong(ref p, ref login_id))
			{
				return false;
			}
			if (!ParseULong(ref p, ref EndPointID))
			{
				return false;
			}
			if (!ParseProtocol(ref p, out checkAdd))
			{
				return false;
			}
			if (!ParseString(ref p, ref pCharacterName))
			{
				return false;
			}
			if (!ParseString(ref p, ref pCharacterInvite_id))
			{
				return false;
			}
			if (!ParseByte(ref p, ref cCharacterLevel))
			{
				return false;
			}
			if(!ParseProtocol(ref p, out CharacterLeader))
			{
				return false;
			}
			if (!ParseLong(ref p, ref lCharacterLoginTime))
			{
				return false;
			}

			return true;
		}
	}
	
	/// <summary>
	/// Carries login_id, EndPointID, the agree flag, a friend record, the add flag and the same
	/// character block as M2A_CheckAdd.
	/// </summary>
	public class A2M_CheckAdd : ProtocolBase
	{
		public long login_id;
		public ulong EndPointID;
		public bool IsAgree;
		public M2C_DB_FRIEND_DATA FriendData;

		public bool bIsAdd;

		public string pCharacterName;
		public string pCharacterInvite_id;
		public byte cCharacterLevel;
		public M2C_DB_ADVENTURER_DATA CharacterLeader;
		public long lCharacterLoginTime;

		public A2M_CheckAdd() {
			ID = ProtocolID.A2M_CheckAdd;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// The last five fields are packed in the same order as the last five of M2A_CheckAdd, but
		/// the two classes are separate layouts and each must be kept in step with its own
		/// UnpackMembers.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_uint64(EndPointID);
			packer.Pack_boolean(IsAgree);
			packer.PackProtocolBase(FriendData, false);
			packer.Pack_boolean(bIsAdd);
			packer.Pack_string(pCharacterName);
			packer.Pack_string(pCharacterInvite_id);
			packer.Pack_byte(cCharacterLevel);
			packer.PackProtocolBase(CharacterLeader, false);
			packer.Pack_int64(lCharacterLoginTime);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
			IsAgree = Unpacker.Get_boolean();
			FriendData = Unpacker.GetProtocolBase<M2C_DB_FRIEND_DATA>(false);
			bIsAdd = Unpacker.Get_boolean();
			pCharacterName = Unpacker.Get_string();
			pCharacterInvite_id = Unpacker.Get_string();
			cCharacterLevel = Unpacker.Get_byte();
			CharacterLeader = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
			lCharacterLoginTime = Unpacker.Get_int64();
		}

		/// <summary>
		/// For example, with an empty base, login_id 16, EndPointID 1, IsAgree true, friend text
		/// "F", bIsAdd false, name "N", invite "I", level 10, leader text "L" and login time 0, the
		/// result is "10,1,1,{F},0,N,I,a,{L},0,". FriendData and CharacterLeader must be non-null
		/// here.
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += login_id.ToString("x");
			s += ",";
			s += EndPointID.ToString("x");
			s += ",";
			s += IsAgree == true ? "1" : "0";
			s += ",";
			s += "{" + FriendData.ToString() + "},";
			s += bIsAdd == true ? "1" : "0";
			s += ",";
			s += pCharacterName;
			s += ",";
			s += pCharacterInvite_id;
			s += ",";
			s += cCharacterLevel.ToString("x");
			s += ",";
			s += "{" + CharacterLeader.ToString() + "},";
			s += lCharacterLoginTime.ToString("x");
			s += ",";
			return s;
		}

		/// <summary>
		/// Parses the fields in the same order as DefaultToString and stops at the first failure.
		/// FriendData and CharacterLeader are out arguments, so each is reassigned once its call
		/// returns.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			if (!ParseLong(ref p, ref login_id))
			{
				return false;
			}
			if (!ParseULong(ref p, ref EndPointID))
			{
				return false;
			}
			if (!ParseBool(ref p, ref IsAgree))
			{
				return false;
			}
			if (!ParseProtocol(ref p, out FriendData))
			{
				return false;
			}
			if (!ParseBool(ref p, ref bIsAdd))
			{
				return false;
			}
			if (!ParseString(ref p, ref pCharacterName))
			{
				return false;
			}
			if (!ParseString(ref p, ref pCharacterInvite_id))
			{
				return false;
			}
			if (!ParseByte(ref p, ref cCharacterLevel))
			{
				return false;
			}
			if(!ParseProtocol(ref p, out CharacterLeader))
			{
				return false;
			}
			if (!ParseLong(ref p, ref lCharacterLoginTime))
			{
				return false;
			}

			return true;
		}

	}

	/// <summary>
	/// Has no fields of its own. Its packed form is the optional ID plus whatever the base members
	/// write.
	/// </summary>
	public class C2M_GetFriend : ProtocolBase
	{
		public C2M_GetFriend() {
			ID = ProtocolID.C2M_GetFriend;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		/// <summary>
		/// Returns an empty string when the base text is empty, since there are no fields to
		/// append.
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			return s;
		}

		/// <summary>
		/// Consumes only a leading base block. Text that does not start with '{' is left untouched,
		/// and the call still returns true.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			return true;
		}

	}

	/// <summary>
	/// Carries the friend list followed by a system time.
	/// </summary>
	public class M2C_GetFriend : ProtocolBase
	{
		/// <summary>
		/// 系统时间，用于判断体力值是否已恢复
		/// </summary>
		public long lSystemTime;

		/// <summary>
		/// Starts as an empty array, so a message with no friends still has an array to pack and
		/// print.
		/// </summary>
		public M2C_DB_FRIEND_DATA[] FriendList = new M2C_DB_FRIEND_DATA[0];

		public M2C_GetFriend()
		{
			ID = ProtocolID.M2C_GetFriend;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// FriendList goes before lSystemTime on the wire and in text, even though the fields are
		/// declared in the reverse order. The PackMembers order is the one that counts.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(FriendList);
			packer.Pack_int64(lSystemTime);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			FriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
			lSystemTime = Unpacker.Get_int64();
		}

		/// <summary>
		/// lSystemTime is written in hex, so 4096 becomes "1000".
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += ArrayToString(FriendList);
			s += ",";
			s += lSystemTime.ToString("x");
			s += ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			// Being an out argument, FriendList is replaced whenever ParseArray returns;
			// lSystemTime is parsed only if the list succeeded.
			if (!ParseArray(ref p, out FriendList))
				return false;
			if (!ParseLong(ref p, ref lSystemTime))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Carries two string IDs, the sender's and the receiver's, in that order.
	/// </summary>
	public class C2M_SendEnergy : ProtocolBase
	{
		public string pSenderID;

		public string pReciverID;

		public C2M_SendEnergy() {
			ID = ProtocolID.C2M_SendEnergy;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// The sender is written before the receiver, and UnpackMembers and DefaultParse read them
		/// in the same order, so swapping one line here would swap the two IDs on the other side.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pSenderID);
			packer.Pack_string(pReciverID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pSenderID = Unpacker.Get_string();
			pReciverID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += pSenderID;
			s += ",";
			s += pReciverID;
			s += ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			if (!ParseString(ref p, ref pSenderID))
			{
				return false;
			}
			if (!ParseString(ref p, ref pReciverID))
			{
				return false;
			}
			return true;
		}

	}

	/// <summary>
	/// Carries a single invite ID string.
	/// </summary>
	public class C2M_RequestFriendInfo : ProtocolBase
	{
		public string pInviteId;

		public C2M_RequestFriendInfo() {
			ID = ProtocolID.C2M_RequestFriendInfo;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pInviteId);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pInviteId = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += pInviteId;
			s += ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			if (!ParseString(ref p, ref pInviteId))
			{
				return false;
			}
			return true;
		}

	}

	/// <summary>
	/// Carries the same invite ID as C2M_RequestFriendInfo, preceded by login_id and EndPointID.
	/// </summary>
	public class M2A_RequestFriendInfo : ProtocolBase
	{
		public long login_id;
		public ulong EndPointID;
		public string pInviteId;

		public M2A_RequestFriendInfo() {
			ID = ProtocolID.M2A_RequestFriendInfo;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// The order is login_id as int64, EndPointID as uint64, then the invite string.
		/// UnpackMembers reads the same three in the same order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_uint64(EndPointID);
			packer.Pack_string(pInviteId);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
			pInviteId = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += login_id.ToString("x");
			s += ",";
			s += EndPointID.ToString("x");
			s += ",";
			s += pInviteId;
			s += ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			if (!ParseLong(ref p, ref login_id))
			{
				return false;
			}
			if (!ParseULong(ref p, ref EndPointID))
			{
				return false;
			}
			if (!ParseString(ref p, ref pInviteId))
			{
				return false;
			}
			return true;
		}

	}
	
	/// <summary>
	/// Carries login_id, EndPointID, a found flag and two nested records.
	/// </summary>
	public class A2M_RequestFriendInfo : ProtocolBase
	{
		public long login_id;
		public ulong EndPointID;

		/// <summary>
		/// IsFind is packed before both nested records, and both records are packed and read
		/// whatever its value. A reply with IsFind false still needs both objects.
		/// </summary>
		public bool IsFind;
		public PlayerDBData foundData;
		public M2C_DB_ADVENTURER_DATA adventurerData;

		public A2M_RequestFriendInfo() {
			ID = ProtocolID.A2M_RequestFriendInfo;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// foundData and adventurerData are both packed with the flag false, the same flag their
		/// reads in UnpackMembers use.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_uint64(EndPointID);
			packer.Pack_boolean(IsFind);
			packer.PackProtocolBase(foundData, false);
			packer.PackProtocolBase(adventurerData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
			IsFind = Unpacker.Get_boolean();
			foundData = Unpacker.GetProtocolBase<PlayerDBData>(false);
			adventurerData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
		}

		/// <summary>
		/// foundData and adventurerData must both be non-null here, or their ToString call throws.
		/// Each is wrapped as "{...}," to keep its inner commas grouped.
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += login_id.ToString("x");
			s += ",";
			s += EndPointID.ToString("x");
			s += ",";
			s += IsFind == true ? "1" : "0";
			s += ",";
			s += "{" + foundData.ToString() + "},";
			s += "{" + adventurerData.ToString() + "},";
			return s;
		}

		/// <summary>
		/// Parses the fields in DefaultToString order. Both nested records are out arguments, so
		/// each is reassigned once its call returns.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			if (!ParseLong(ref p, ref login_id))
			{
				return false;
			}
			if (!ParseULong(ref p, ref EndPointID))
			{
				return false;
			}
			if (!ParseBool(ref p, ref IsFind))
			{
				return false;
			}
			if (!ParseProtocol(ref p, out foundData))
			{
				return false;
			}
			if(!ParseProtocol(ref p, out adventurerData))
			{
				return false;
			}
			return true;
		}

	}

	/// <summary>
	/// Carries a player's name, level and message plus a nested adventurer record.
	/// </summary>
	public class M2C_RequestFriendInfo : ProtocolBase
	{
		public string pPlayerName;
		public byte cPlayerLevel;
		public string pPlayerMessage;
		public M2C_DB_ADVENTURER_DATA adventurerData;

		public M2C_RequestFriendInfo() {
			ID = ProtocolID.M2C_RequestFriendInfo;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// The order is name, level byte, message, then the nested record with the flag false.
		/// UnpackMembers uses the same order and flag.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pPlayerName);
			packer.Pack_byte(cPlayerLevel);
			packer.Pack_string(pPlayerMessage);
			packer.PackProtocolBase(adventurerData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pPlayerName = Unpacker.Get_string();
			cPlayerLevel = Unpacker.Get_byte();
			pPlayerMessage = Unpacker.Get_string();
			adventurerData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
		}

		/// <summary>
		/// For example, with an empty base, name "P", level 12, message "hi" and record text "R",
		/// the result is "P,c,hi,{R},". adventurerData must be non-null.
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (!s.Equals(string.Empty))
			{
				s = "{" + s + "},";
			}
			s += pPlayerName;
			s += ",";
			s += cPlayerLevel.ToString("x");
			s += ",";
			s += pPlayerMessage;
			s += ",";
			s += "{" + adventurerData.ToString() + "},";
			return s;
		}

		/// <summary>
		/// Parses the fields in DefaultToString order and returns false at the first failure,
		/// leaving the earlier fields already set.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p.Equals(string.Empty))
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int nFindIndex = p.IndexOf("},");
				if (nFindIndex >= 0)
				{
					p = p.Substring(nFindIndex + 2);
				}
			}
			if (!ParseString(ref p, ref pPlayerName))
			{
				return false;
			}
			if (!ParseByte(ref p, ref cPlayerLevel))
			{
				return false;
			}
			if (!ParseString(ref p, ref pPlayerMessage))
			{
				return false;
			}
			if (!ParseProtocol(ref p, out adventurerData))
			{
				return false;
			}
			return true;
		}

	}
}
