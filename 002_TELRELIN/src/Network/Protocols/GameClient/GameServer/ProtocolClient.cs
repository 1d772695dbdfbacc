/*
 * Defines message types that each turn a set of public fields into a byte buffer and back, and
 * into a comma-separated text form and back. Every class follows the same shape. The constructor
 * fixes ID. DefaultPack can write that ID as an unsigned 32-bit value, then calls PackMembers and
 * keeps the result in Data. DefaultUnpack mirrors this through UnpackMembers and records in
 * UnpackedIndex where reading stopped. PackMembers and UnpackMembers run the base class first, so
 * inherited fields come before a class's own fields on the wire. The text path wraps base output
 * in braces and writes numbers as lowercase hex, and DefaultParse consumes that layout from the
 * front of a string passed by reference.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Adds a 64-bit login_id to the ProtocolBase fields. A2M_SendMail derives from this class, so
	/// any change to these members also shifts that subclass's byte and text layout.
	/// </summary>
	public class ProtocolToClient : ProtocolBase
	{
		public long login_id;
		public ProtocolToClient()
		{
			// A subclass constructor runs after this one and overwrites ID, so an A2M_SendMail
			// instance packs its own ID rather than this one.
			this.ID = ProtocolID.ProtocolToClient;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			// With packID false the buffer starts directly with the members, so the reader must
			// also pass unpackID false or it will take the first member bytes as the ID.
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			// Data is assigned here, so packing again after a field change replaces the earlier
			// buffer instead of adding to it.
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base fields go first and UnpackMembers reads them in the same order; changing the
			// order on only one side misaligns every field after that point.
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				// Casting to ProtocolID does not check the value, so a number outside the enum is
				// stored as is and ID may no longer match this class.
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// UnpackedIndex keeps the unpacker's Index after the last member, which is the
			// position in UnpackData just past this message.
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			// The base text is wrapped only when it is non-empty. For example, base text "x,"
			// becomes "{x,},", so DefaultParse can find the end of the base part by the "}," that
			// closes it.
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// Format "x" writes lowercase hex with no prefix, so a login_id of 255 appears as
			// "ff," and -1 appears as sixteen f digits.
			text = text + this.login_id.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves login_id unchanged, so parsing "" never
			// resets any field.
			if (p == string.Empty)
			{
				return true;
			}
			// Only a leading '{' marks a base section; without it, the whole string is read as
			// this class's own fields.
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// After the base parse, IndexOf finds the first "}," left in p, and everything up
				// to and including it is dropped. If none is found, p stays where the base parse
				// stopped.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// p is passed by reference, so a caller parsing a longer string continues after this
			// value. The parse result is this method's result.
			return ProtocolBase.ParseLong(ref p, ref this.login_id);
		}
	}
	/// <summary>
	/// Adds one nested M2C_DB_MAIL_DATA after the inherited login_id. The wire order is
	/// ProtocolBase fields, then login_id, then the nested message.
	/// </summary>
	public class A2M_SendMail : ProtocolToClient
	{
		public M2C_DB_MAIL_DATA playerMailDBData;
		public A2M_SendMail()
		{
			this.ID = ProtocolID.A2M_SendMail;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The nested message is packed with false here and read back with false in
			// UnpackMembers; both flags must stay equal for the bytes to line up.
			packer.PackProtocolBase(this.playerMailDBData, false);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			// UnpackMembers resolves to this class's override, which first calls
			// ProtocolToClient's version, so login_id is read before the mail data.
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.playerMailDBData = Unpacker.GetProtocolBase<M2C_DB_MAIL_DATA>(false);
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// Suppose ProtocolBase adds no text and login_id is 255. The base call returns "ff,",
			// which becomes "{ff,},", and the mail data follows in its own braces, giving
			// "{ff,},{...},".
			text = text + "{" + this.playerMailDBData.ToString() + "},";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				// The base here is ProtocolToClient, whose DefaultParse reads login_id, so the
				// login_id text must come first inside the braces.
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// playerMailDBData is an out argument, so this call assigns it even when the parse
			// returns false, replacing any earlier object.
			return ProtocolBase.ParseProtocol<M2C_DB_MAIL_DATA>(ref p, out this.playerMailDBData);
		}
	}
	/// <summary>
	/// Carries an array of M2C_DB_MAIL_DATA. The array is written by PackArray and read by
	/// GetArray_ProtocolBase, and those two must agree on how the count and the elements are laid
	/// out.
	/// </summary>
	public class M2C_PlayerMail : ProtocolBase
	{
		public M2C_DB_MAIL_DATA[] playerMailDBData;
		public M2C_PlayerMail()
		{
			this.ID = ProtocolID.M2C_PlayerMail;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// No ID flag is passed for the elements here, unlike the single nested message in
			// A2M_SendMail, so the element format is whatever PackArray chooses for each item.
			packer.PackArray(this.playerMailDBData);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The array is replaced as a whole, so its length comes from the incoming data, not
			// from any earlier array.
			this.playerMailDBData = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// ArrayToString turns the whole array into one text item, followed by a single comma
			// like a scalar field.
			text = text + ProtocolBase.ArrayToString(this.playerMailDBData) + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Because of the out parameter, a failed parse still overwrites the previous array
			// reference.
			return ProtocolBase.ParseArray<M2C_DB_MAIL_DATA>(ref p, out this.playerMailDBData);
		}
	}
	/// <summary>
	/// Carries one 64-bit value, lUniqID. Its layout matches ProtocolToClient's login_id, but this
	/// class derives from ProtocolBase directly, so the two differ only by ID.
	/// </summary>
	public class C2M_ReadMail : ProtocolBase
	{
		public long lUniqID;
		public C2M_ReadMail()
		{
			this.ID = ProtocolID.C2M_ReadMail;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lUniqID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.lUniqID = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// An lUniqID of 4096 is written as "1000,".
			text = text + this.lUniqID.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			return ProtocolBase.ParseLong(ref p, ref this.lUniqID);
		}
	}
	/// <summary>
	/// Carries a single signed 16-bit nCount.
	/// </summary>
	public class M2C_ReadMail : ProtocolBase
	{
		public short nCount;
		public M2C_ReadMail()
		{
			this.ID = ProtocolID.M2C_ReadMail;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Pack_int16 and Get_int16 must stay paired so that both sides agree on the width of
			// this field.
			packer.Pack_int16(this.nCount);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.nCount = Unpacker.Get_int16();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// Hex formatting of a negative short uses its 16-bit two's-complement form, so -1
			// prints as "ffff" and 10 prints as "a".
			text = text + this.nCount.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// ParseShort reads nCount back from the text in the same hex form that DefaultToString
			// wrote.
			return ProtocolBase.ParseShort(ref p, ref this.nCount);
		}
	}
	/// <summary>
	/// Has no fields of its own, so its bytes are only the optional ID plus whatever ProtocolBase
	/// packs.
	/// </summary>
	public class CMD_Disconnect : ProtocolBase
	{
		public CMD_Disconnect()
		{
			this.ID = ProtocolID.CMD_Disconnect;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Still calls the base so that any fields ProtocolBase defines keep being written.
			base.PackMembers(ref packer);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// With no members of its own, UnpackedIndex ends just after the ID (if read) and the
			// base fields.
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// With empty base text the result is the empty string, and DefaultParse accepts that
			// as success.
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// No fields of its own remain to read, so success depends only on the base parse.
			return true;
		}
	}
	/// <summary>
	/// Has the same empty layout as CMD_Disconnect and differs only in the ID it sets, so the two
	/// can be told apart only when the ID is packed.
	/// </summary>
	public class PRT_Disconnect : ProtocolBase
	{
		public PRT_Disconnect()
		{
			this.ID = ProtocolID.PRT_Disconnect;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			// The base call is the only content, matching CMD_Disconnect byte for byte.
			base.PackMembers(ref packer);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			return true;
		}
	}
	/// <summary>
	/// Carries one text field, command, written with Pack_string.
	/// </summary>
	public class C2M_GMCommand : ProtocolBase
	{
		/// <summary>
		/// command has no initializer, so it is null until set. String concatenation in
		/// DefaultToString turns null into no text.
		/// </summary>
		public string command;
		public C2M_GMCommand()
		{
			this.ID = ProtocolID.C2M_GMCommand;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(this.command);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Get_string replaces command with the text read from the buffer.
			this.command = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// command is appended exactly as stored, with no escaping added here; how a comma
			// inside it reads back depends on ParseString.
			text = text + this.command + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// ParseString fills command from the front of p, after any base section has been
			// skipped.
			return ProtocolBase.ParseString(ref p, ref this.command);
		}
	}
	/// <summary>
	/// Carries an account string followed by an unsigned 32-bit uVersion. The string comes first on
	/// the wire and in text, so the reader must take the string before the number.
	/// </summary>
	public class C2A_Login : ProtocolBase
	{
		/// <summary>
		/// pAccount starts as string.Empty rather than null, so a new instance has text to pack and
		/// print.
		/// </summary>
		public string pAccount = string.Empty;
		public uint uVersion;
		public C2A_Login()
		{
			this.ID = ProtocolID.C2A_Login;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(this.pAccount);
			// uVersion is packed after pAccount, so its position in the buffer depends on the
			// length of the packed string.
			packer.Pack_uint32(this.uVersion);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.pAccount = Unpacker.Get_string();
			this.uVersion = Unpacker.Get_uint32();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.pAccount + ",";
			// A uVersion of 256 prints as "100,".
			text = text + this.uVersion.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// The && stops at the first failure, so if the account text fails to parse, uVersion
			// keeps its previous value.
			return ProtocolBase.ParseString(ref p, ref this.pAccount) && ProtocolBase.ParseUInt(ref p, ref this.uVersion);
		}
	}
	/// <summary>
	/// Carries two strings, account first and then pTicket, in that order on the wire and in text.
	/// </summary>
	public class C2A_LoginHangame : ProtocolBase
	{
		public string pAccount = string.Empty;
		/// <summary>
		/// pTicket also starts as string.Empty so that both fields have text before they are set.
		/// </summary>
		public string pTicket = string.Empty;
		public C2A_LoginHangame()
		{
			this.ID = ProtocolID.C2A_LoginHangame;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(this.pAccount);
			// The second string follows straight after the first, so the reader needs Get_string
			// to find where the first one ends.
			packer.Pack_string(this.pTicket);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.pAccount = Unpacker.Get_string();
			this.pTicket = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.pAccount + ",";
			text = text + this.pTicket + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// pTicket is parsed only if pAccount parsed successfully.
			return ProtocolBase.ParseString(ref p, ref this.pAccount) && ProtocolBase.ParseString(ref p, ref this.pTicket);
		}
	}
	/// <summary>
	/// Has the same two-string layout as the class above, with pPwd as the second string. The bytes
	/// alone cannot tell the two apart; only the packed ID can.
	/// </summary>
	public class C2A_RequestLoginOld : ProtocolBase
	{
		public string pAccount = string.Empty;
		public string pPwd = string.Empty;
		public C2A_RequestLoginOld()
		{
			this.ID = ProtocolID.C2A_RequestLoginOld;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(this.pAccount);
			// pPwd follows pAccount here, and UnpackMembers reads them in the same order.
			packer.Pack_string(this.pPwd);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.pAccount = Unpacker.Get_string();
			this.pPwd = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.pAccount + ",";
			text = text + this.pPwd + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// As in the other two-string class, the second field is left unchanged when the first
			// one fails.
			return ProtocolBase.ParseString(ref p, ref this.pAccount) && ProtocolBase.ParseString(ref p, ref this.pPwd);
		}
	}
	/// <summary>
	/// Carries uAccountID, uAct and an array of unsigned values, in that order.
	/// </summary>
	public class A2C_Login : ProtocolBase
	{
		public uint uAccountID;
		public uint uAct;
		/// <summary>
		/// uEntryServers has no initializer, so it is null until it is set or unpacked.
		/// </summary>
		public uint[] uEntryServers;
		public A2C_Login()
		{
			this.ID = ProtocolID.A2C_Login;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(this.uAccountID);
			packer.Pack_uint32(this.uAct);
			// The array is packed last, so the two fixed-size numbers before it sit at fixed
			// offsets after the base fields.
			packer.PackArray(this.uEntryServers);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.uAccountID = Unpacker.Get_uint32();
			this.uAct = Unpacker.Get_uint32();
			// The array's length comes from the data being read, not from any array held before.
			this.uEntryServers = Unpacker.GetArray_uint32();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.uAccountID.ToString("x") + ",";
			text = text + this.uAct.ToString("x") + ",";
			// A uAccountID of 16 and a uAct of 1 give "10,1," before the array text.
			text = text + ProtocolBase.ArrayToString(this.uEntryServers) + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Parsing ends at the first field that fails; uEntryServers is assigned only if both
			// numbers parse.
			return ProtocolBase.ParseUInt(ref p, ref this.uAccountID) && ProtocolBase.ParseUInt(ref p, ref this.uAct) && ProtocolBase.ParseArray(ref p, out this.uEntryServers);
		}
	}
	/// <summary>
	/// Has the same fields, order and formats as A2C_Login; only ID separates the two.
	/// </summary>
	public class A2C_ResponseLogin : ProtocolBase
	{
		public uint uAccountID;
		public uint uAct;
		public uint[] uEntryServers;
		public A2C_ResponseLogin()
		{
			this.ID = ProtocolID.A2C_ResponseLogin;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(this.uAccountID);
			packer.Pack_uint32(this.uAct);
			packer.PackArray(this.uEntryServers);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.uAccountID = Unpacker.Get_uint32();
			this.uAct = Unpacker.Get_uint32();
			// The read order matches PackMembers exactly, as it does in A2C_Login.
			this.uEntryServers = Unpacker.GetArray_uint32();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.uAccountID.ToString("x") + ",";
			text = text + this.uAct.ToString("x") + ",";
			text = text + ProtocolBase.ArrayToString(this.uEntryServers) + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// This is the same chain as in A2C_Login: the array is parsed only after both numbers
			// succeed.
			return ProtocolBase.ParseUInt(ref p, ref this.uAccountID) && ProtocolBase.ParseUInt(ref p, ref this.uAct) && ProtocolBase.ParseArray(ref p, out this.uEntryServers);
		}
	}
	/// <summary>
	/// Carries only uAccountID, an unsigned 32-bit value.
	/// </summary>
	public class A2E_DisconnectClient : ProtocolBase
	{
		public uint uAccountID;
		public A2E_DisconnectClient()
		{
			this.ID = ProtocolID.A2E_DisconnectClient;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(this.uAccountID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// With unpackID false, this value is read starting right after the base fields.
			this.uAccountID = Unpacker.Get_uint32();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// An account ID of 1000 prints as "3e8,".
			text = text + this.uAccountID.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// ParseUInt reads the hex text back into uAccountID.
			return ProtocolBase.ParseUInt(ref p, ref this.uAccountID);
		}
	}
	/// <summary>
	/// Carries uAccountID followed by one byte, cServerID.
	/// </summary>
	public class C2A_RequestEntryWorld : ProtocolBase
	{
		public uint uAccountID;
		/// <summary>
		/// As a byte, cServerID can only hold 0 to 255.
		/// </summary>
		public byte cServerID;
		public C2A_RequestEntryWorld()
		{
			this.ID = ProtocolID.C2A_RequestEntryWorld;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(this.uAccountID);
			// The byte comes after the 32-bit account value; UnpackMembers must read them in the
			// same order.
			packer.Pack_byte(this.cServerID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.uAccountID = Unpacker.Get_uint32();
			this.cServerID = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.uAccountID.ToString("x") + ",";
			// A cServerID of 10 prints as "a,".
			text = text + this.cServerID.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// cServerID is parsed only after uAccountID succeeds.
			return ProtocolBase.ParseUInt(ref p, ref this.uAccountID) && ProtocolBase.ParseByte(ref p, ref this.cServerID);
		}
	}
	/// <summary>
	/// Carries uAccountID, the string pIP and the ushort wPort, in that order.
	/// </summary>
	public class A2C_ResponseEntryWorld : ProtocolBase
	{
		public uint uAccountID;
		/// <summary>
		/// pIP has no initializer, so it is null until set, and DefaultToString then adds no text
		/// for it.
		/// </summary>
		public string pIP;
		public ushort wPort;
		public A2C_ResponseEntryWorld()
		{
			this.ID = ProtocolID.A2C_ResponseEntryWorld;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(this.uAccountID);
			packer.Pack_string(this.pIP);
			// wPort is packed after the variable-length string, so its offset depends on the
			// length of pIP.
			packer.Pack_uint16(this.wPort);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.uAccountID = Unpacker.Get_uint32();
			this.pIP = Unpacker.Get_string();
			this.wPort = Unpacker.Get_uint16();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.uAccountID.ToString("x") + ",";
			text = text + this.pIP + ",";
			// A wPort of 8080 prints as "1f90," because the text form uses hex, like every other
			// number here.
			text = text + this.wPort.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Each later field is parsed only if every earlier one succeeded, and fields after a
			// failure keep their old values.
			return ProtocolBase.ParseUInt(ref p, ref this.uAccountID) && ProtocolBase.ParseString(ref p, ref this.pIP) && ProtocolBase.ParseUShort(ref p, ref this.wPort);
		}
	}
	/// <summary>
	/// Has the same fields as A2C_ResponseEntryWorld, except that the first is a 64-bit login_id
	/// instead of a 32-bit uAccountID. Apart from the ID, the two are therefore not
	/// byte-compatible.
	/// </summary>
	public class A2C_EntryWorld : ProtocolBase
	{
		public long login_id;
		public string pIP;
		public ushort wPort;
		public A2C_EntryWorld()
		{
			this.ID = ProtocolID.A2C_EntryWorld;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The 64-bit login_id comes first, so pIP and wPort start later in the buffer than in
			// A2C_ResponseEntryWorld.
			packer.Pack_int64(this.login_id);
			packer.Pack_string(this.pIP);
			packer.Pack_uint16(this.wPort);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.pIP = Unpacker.Get_string();
			this.wPort = Unpacker.Get_uint16();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// A login_id of 255 prints as "ff,", followed by pIP as is and wPort in hex.
			text = text + this.login_id.ToString("x") + ",";
			text = text + this.pIP + ",";
			text = text + this.wPort.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// The chain reads login_id, then pIP, then wPort, and stops at the first field that
			// fails.
			return ProtocolBase.ParseLong(ref p, ref this.login_id) && ProtocolBase.ParseString(ref p, ref this.pIP) && ProtocolBase.ParseUShort(ref p, ref this.wPort);
		}
	}
}
