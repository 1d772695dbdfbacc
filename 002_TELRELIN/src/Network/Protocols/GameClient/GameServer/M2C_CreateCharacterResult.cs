/*
 * Carries a single result byte for a character creation request, after the base members. The pack
 * and unpack methods write and read that byte in one slot, and the text form shows it in hex
 * followed by a comma.
 */
using System;

// **********************************************************************************
// 自动创建文件，请不要在这里实现功能！
// CreateTime:2016-08-17 15:54:49
// **********************************************************************************

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class M2C_CreateCharacterResult : ProtocolBase
	{
		/// <summary>
		/// The class declares no enum for its values, and any byte from 0 to 255 packs and parses.
		/// </summary>
		public byte cAct;       // 结果
		public M2C_CreateCharacterResult()
			: base()
		{
			ID = ProtocolID.M2C_CreateCharacterResult;
		}
		// *** Protocol Implementation Methods. Begin ***
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			// Data is reassigned on every call, so repacking after changing cAct gives the new
			// bytes.
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// basic define
			packer.Pack_byte(cAct);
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
			// basic define
			cAct = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			// A result of 0 prints as "0,", and 255 as "ff,".
			pstring = pstring + cAct.ToString("x") + ",";
			return pstring;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty input counts as success and leaves cAct unchanged.
			if (p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
				p = p.Substring(1);
				//TransType: psudo ProtocolBase
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int pEnd = p.IndexOf("}" + ",");
				if (pEnd >= 0)
				{
					// +2: "}" and ","
					p = p.Substring(pEnd + 2);
				}
			}
			// Basic 'p' Transform
			if (!ParseByte(ref p, ref cAct)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
