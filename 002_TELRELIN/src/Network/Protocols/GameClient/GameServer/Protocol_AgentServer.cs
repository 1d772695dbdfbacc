/*
 * Defines two messages that follow the same pack, unpack and text pattern. One carries a login ID
 * plus four 64-bit counters, and the other carries only a login ID. In each, DefaultPack
 * optionally writes the protocol ID and then calls PackMembers, and DefaultUnpack mirrors that
 * before UnpackMembers, so the ID flag and the field order must agree on both ends. The text form
 * wraps any base-class text in braces and then lists the fields in hex, each ending in a comma, in
 * the same order DefaultParse reads them back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Wire layout after the base-class part is five signed 64-bit values: lLoginID first, then the
	/// four counters.
	/// </summary>
	public class A2M_UpdatePoint : ProtocolBase
	{
		public long lLoginID;

		public long lPoint;

		public long lTotalPoint;

		public long lFreePoint;

		public long lTotalFreePoint;

		public A2M_UpdatePoint()
		{
			this.ID = ProtocolID.A2M_UpdatePoint;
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
			// lLoginID goes before the counters, and UnpackMembers reads it first too; changing
			// the order on only one side shifts every following field.
			packer.Pack_int64(this.lLoginID);
			packer.Pack_int64(this.lPoint);
			packer.Pack_int64(this.lTotalPoint);
			packer.Pack_int64(this.lFreePoint);
			packer.Pack_int64(this.lTotalFreePoint);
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
			this.lLoginID = Unpacker.Get_int64();
			this.lPoint = Unpacker.Get_int64();
			this.lTotalPoint = Unpacker.Get_int64();
			this.lFreePoint = Unpacker.Get_int64();
			this.lTotalFreePoint = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// Example: lLoginID = 16 with all counters zero and empty base text yields
			// "10,0,0,0,0,".
			text = text + this.lLoginID.ToString("x") + ",";
			text = text + this.lPoint.ToString("x") + ",";
			text = text + this.lTotalPoint.ToString("x") + ",";
			text = text + this.lFreePoint.ToString("x") + ",";
			return text + this.lTotalFreePoint.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// A leading brace marks nested base-class text. The brace is dropped, the base class
			// parses its part, and then everything up to and including the next "}," is skipped;
			// if no "}," remains, p is left as the base parse left it.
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
			// Fields are parsed in the order DefaultToString emits them. The first failure returns
			// false, and any fields parsed before it have already been overwritten.
			if (!ProtocolBase.ParseLong(ref p, ref this.lLoginID))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lPoint))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lTotalPoint))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lFreePoint))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lTotalFreePoint))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Carries only a login ID; both its binary and text forms hold that single value after the
	/// base-class part.
	/// </summary>
	public class C2M_RequestPoint : ProtocolBase
	{
		public long lLoginID;

		public C2M_RequestPoint()
		{
			this.ID = ProtocolID.C2M_RequestPoint;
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
			this.lLoginID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			return text + this.lLoginID.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty input is accepted and lLoginID keeps its current value.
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
			if (!ProtocolBase.ParseLong(ref p, ref this.lLoginID))
			{
				return false;
			}
			return true;
		}
	}
}
