/*
 * Defines a login request and its acknowledgement as two messages. Each one has a binary form
 * built through DefaultPack/PackMembers and read through DefaultUnpack/UnpackMembers, optionally
 * preceded by a 32-bit protocol ID. It also has a comma-separated text form produced by
 * DefaultToString and read back by DefaultParse in the same field order. The request carries a
 * one-byte value, an address string and a 16-bit port, and the reply carries a boolean and a byte.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Wire layout after the base-class part: cSvrID as one byte, pIP as a string, then wPort as an
	/// unsigned 16-bit value.
	/// </summary>
	public class M2A_Login : ProtocolBase
	{
		public byte cSvrID;

		public string pIP;

		public ushort wPort;

		public M2A_Login()
		{
			this.ID = ProtocolID.M2A_Login;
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
			// The byte, the string and the ushort must be read back in this exact order; the mixed
			// widths mean any mismatch shifts every later value.
			packer.Pack_byte(this.cSvrID);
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
			this.cSvrID = Unpacker.Get_byte();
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
			// Numbers are printed in hex: cSvrID = 10 gives "a," and wPort = 8080 gives "1f90,",
			// while pIP is inserted as plain text.
			text = text + this.cSvrID.ToString("x") + ",";
			text = text + this.pIP + ",";
			return text + this.wPort.ToString("x") + ",";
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
			// ParseByte, ParseString and ParseUShort run in the order DefaultToString writes the
			// fields; the first failure returns false.
			if (!ProtocolBase.ParseByte(ref p, ref this.cSvrID))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pIP))
			{
				return false;
			}
			if (!ProtocolBase.ParseUShort(ref p, ref this.wPort))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Reply layout after the base-class part: bAck as a boolean, then cServer as one byte.
	/// </summary>
	public class A2M_Login : ProtocolBase
	{
		public bool bAck;

		public byte cServer;

		public A2M_Login()
		{
			this.ID = ProtocolID.A2M_Login;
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
			packer.Pack_boolean(this.bAck);
			packer.Pack_byte(this.cServer);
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
			this.bAck = Unpacker.Get_boolean();
			this.cServer = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// bAck prints as "1," or "0,", and cServer follows in hex, so true with cServer = 3
			// gives "1,3,".
			text = text + ((!this.bAck) ? "0," : "1,");
			return text + this.cServer.ToString("x") + ",";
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
			// The boolean is parsed before the byte to match the text order.
			if (!ProtocolBase.ParseBool(ref p, ref this.bAck))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cServer))
			{
				return false;
			}
			return true;
		}
	}
}
