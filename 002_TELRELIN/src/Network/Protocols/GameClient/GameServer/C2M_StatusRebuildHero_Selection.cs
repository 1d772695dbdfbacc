/*
 * Client message carrying one selection byte after the base members. The pack, unpack, text and
 * parse methods each handle that single byte in that position, after the base class's part.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class C2M_StatusRebuildHero_Selection : ProtocolBase
	{
		/// <summary>
		/// It is stored as a byte rather than a bool, so any value from 0 to 255 packs and parses,
		/// and the text form shows it in hex.
		/// </summary>
		public byte cSelection;       // 玩家的选择（True 保留，False 不保留）
		public C2M_StatusRebuildHero_Selection()
			: base()
		{
			ID = ProtocolID.C2M_StatusRebuildHero_Selection;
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
			// Data holds only the bytes from this call: the optional ID, then the members.
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// basic define
			packer.Pack_byte(cSelection);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			// UnpackedIndex records the unpacker's position after the byte, which is how far into
			// UnpackData this message reached.
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// basic define
			cSelection = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			pstring = pstring + cSelection.ToString("x") + ",";
			return pstring;
		}
		public override bool DefaultParse(ref string p)
		{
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
			if (!ParseByte(ref p, ref cSelection)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
