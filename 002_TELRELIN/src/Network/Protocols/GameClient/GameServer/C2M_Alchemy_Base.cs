/*
 * Client request holding two hero unique IDs, a selection index and a pay type byte. Packing
 * writes the base members, then the two 64-bit IDs, then the two bytes, and unpacking reads them
 * back in that same order, so a change to one method needs the same change in the other. The text
 * form lists the fields in hex, each followed by a comma.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class C2M_Alchemy_Base : ProtocolBase
	{
		/// <summary>
		/// cPayType is a byte, so these values are cast when stored. This numbering starts at 0,
		/// unlike the PayType in C2M_StatusRebuildHero, where 0 is none.
		/// </summary>
		public enum PayType
		{
			FantasyMoney = 0,  // 幻元
			Credit = 1,  // 元宝
			Item = 2,  // 道具
		}
		public long lHeroUpgradeID;       // 被升级英雄uniqID
		public long lHeroSacrificeID;       // 被消耗英雄uniqID
		public byte cSelectionIndex;        // 玩家选择的index
		public byte cPayType;               // 玩家选择的支付方式
		public C2M_Alchemy_Base()
			: base()
		{
			ID = ProtocolID.C2M_Alchemy_Base;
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
			// Data is replaced with a fresh buffer on each call. With packID false it holds only
			// the members.
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// basic define
			packer.Pack_int64(lHeroUpgradeID);
			packer.Pack_int64(lHeroSacrificeID);
			packer.Pack_byte(cSelectionIndex);
			packer.Pack_byte(cPayType);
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
			lHeroUpgradeID = Unpacker.Get_int64();
			lHeroSacrificeID = Unpacker.Get_int64();
			cSelectionIndex = Unpacker.Get_byte();
			cPayType = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			// Longs print in lowercase hex, so an ID of 255 gives "ff,". DefaultParse reads the
			// fields back with ParseLong and ParseByte in this same order.
			pstring = pstring + lHeroUpgradeID.ToString("x") + ",";
			pstring = pstring + lHeroSacrificeID.ToString("x") + ",";
			pstring = pstring + cSelectionIndex.ToString("x") + ",";
			pstring = pstring + cPayType.ToString("x") + ",";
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
			if (!ParseLong(ref p, ref lHeroUpgradeID)) { return false; }
			if (!ParseLong(ref p, ref lHeroSacrificeID)) { return false; }
			if (!ParseByte(ref p, ref cSelectionIndex)) { return false; }
			if (!ParseByte(ref p, ref cPayType)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
