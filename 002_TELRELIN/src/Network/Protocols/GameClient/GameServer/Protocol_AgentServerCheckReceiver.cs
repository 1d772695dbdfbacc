/*
 * Defines three messages that ask about or answer about a named recipient. Each one serializes to
 * bytes through DefaultPack/PackMembers, reads back through DefaultUnpack/UnpackMembers, and
 * round-trips through a comma-separated text form via DefaultToString/DefaultParse. The two
 * request types carry a string followed by a 64-bit login ID, and the reply carries a single
 * boolean. The reply derives from ProtocolToClient rather than ProtocolBase, so its base-class
 * fields come from that type.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Wire layout after the base-class part: the pReceiver string, then lLoginID as a signed
	/// 64-bit value.
	/// </summary>
	public class M2A_CheckReceiver : ProtocolBase
	{
		public string pReceiver;

		public long lLoginID;

		public M2A_CheckReceiver()
		{
			this.ID = ProtocolID.M2A_CheckReceiver;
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
			// The string is packed before the ID, and UnpackMembers reads in the same order;
			// reversing only one side would read string bytes as the ID.
			packer.Pack_string(this.pReceiver);
			packer.Pack_int64(this.lLoginID);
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
			this.pReceiver = Unpacker.Get_string();
			this.lLoginID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// pReceiver is written as is, with no quoting or escaping, followed by a comma; a null
			// string contributes nothing but the comma.
			text = text + this.pReceiver + ",";
			return text + this.lLoginID.ToString("x") + ",";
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
			// The string must be parsed before the login ID to match the text layout
			// DefaultToString produces.
			if (!ProtocolBase.ParseString(ref p, ref this.pReceiver))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lLoginID))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Reply carrying a single boolean. Whatever ProtocolToClient's PackMembers writes comes before
	/// bExist on the wire.
	/// </summary>
	public class A2M_CheckReceiver : ProtocolToClient
	{
		public bool bExist;

		public A2M_CheckReceiver()
		{
			this.ID = ProtocolID.A2M_CheckReceiver;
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
			// bExist follows the ProtocolToClient fields; UnpackMembers reads it at the same
			// position.
			packer.Pack_boolean(this.bExist);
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
			this.bExist = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// Booleans appear in text as "1," for true and "0," for false, not as "True"/"False".
			return text + ((!this.bExist) ? "0," : "1,");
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
			// Empty input returns true before this point and leaves bExist unchanged.
			if (!ProtocolBase.ParseBool(ref p, ref this.bExist))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Same layout as the plain receiver check, a string then a 64-bit login ID, but with its own
	/// protocol ID and with pTalkToName as the string.
	/// </summary>
	public class M2A_CheckReceiverEx : ProtocolBase
	{
		public string pTalkToName;

		public long lLoginID;

		public M2A_CheckReceiverEx()
		{
			this.ID = ProtocolID.M2A_CheckReceiverEx;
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
			// pTalkToName is packed before lLoginID; UnpackMembers depends on this order.
			packer.Pack_string(this.pTalkToName);
			packer.Pack_int64(this.lLoginID);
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
			this.pTalkToName = Unpacker.Get_string();
			this.lLoginID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// For example, pTalkToName "abc" with lLoginID = 26 and empty base text gives
			// "abc,1a,".
			text = text + this.pTalkToName + ",";
			return text + this.lLoginID.ToString("x") + ",";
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
			if (!ProtocolBase.ParseString(ref p, ref this.pTalkToName))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lLoginID))
			{
				return false;
			}
			return true;
		}
	}
}
