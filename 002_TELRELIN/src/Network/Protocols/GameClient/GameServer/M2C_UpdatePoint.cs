/*
 * Carries four 64-bit counters in one message and converts them between a binary buffer and a
 * comma-separated text form. DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers.
 * Those two must write and read the fields in the same order: lPoint, lTotalPoint, lFreePoint,
 * lTotalFreePoint, after whatever the base class handles. DefaultToString and DefaultParse are the
 * text pair, with any base-class text nested in braces ahead of the fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdatePoint : ProtocolBase
	{
		public long lPoint;

		public long lTotalPoint;

		public long lFreePoint;

		public long lTotalFreePoint;

		public M2C_UpdatePoint()
		{
			this.ID = ProtocolID.M2C_UpdatePoint;
		}

		/// <summary>
		/// When packID is true, the ID is written first as an unsigned 32-bit value, so the reader
		/// must unpack with unpackID set to match. The finished bytes are stored in Data.
		/// </summary>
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
			// UnpackedIndex keeps the unpacker's position after the last field was read.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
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
			// Each counter is written in hexadecimal followed by a comma; for example, lPoint =
			// 255 gives "ff,".
			text = text + this.lPoint.ToString("x") + ",";
			text = text + this.lTotalPoint.ToString("x") + ",";
			text = text + this.lFreePoint.ToString("x") + ",";
			return text + this.lTotalFreePoint.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field at its current value.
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
}
