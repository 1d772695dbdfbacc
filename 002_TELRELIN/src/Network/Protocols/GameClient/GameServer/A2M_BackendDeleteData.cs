/*
 * Holds a one-byte type code and a 64-bit parameter for a backend deletion message, and converts
 * them to and from a binary buffer and a comma-separated text form. Packing and unpacking both go
 * through the member methods, so they share one field order, and the text methods keep that order
 * too.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 后台删除
	/// </summary>
	public class A2M_BackendDeleteData : ProtocolBase
	{
		public byte cType;
		public Int64 lParam;



		public A2M_BackendDeleteData()
			: base()
		{
			ID = ProtocolID.A2M_BackendDeleteData;
		}

		/// <summary>
		/// Builds a new buffer on each call, puts the protocol ID first as a 32-bit value only when
		/// packID is true, and replaces Data with the result.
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
			packer.Pack_byte(this.cType);
			packer.Pack_int64(this.lParam);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}

			UnpackMembers(ref unpacker);

			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cType = Unpacker.Get_byte();
			lParam = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			// With no base text, cType 10 and lParam 255 give "a,ff,".
			s = s + cType.ToString("x") + "," ;
			
			s = s + lParam.ToString("x") + "," ;
			
			return s;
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
				int index = p.IndexOf("},");
				if (index >= 0)
				{
					p = p.Substring(index + 2);
				}
			}
			
			
			if (!ProtocolBase.ParseByte(ref p, ref cType))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseLong(ref p, ref lParam))
			{
				return false;
			}
			
			return true;
		}

		
	}
}
