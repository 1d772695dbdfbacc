/*
 * Client request naming one hero by its 64-bit unique ID, together with a pay type byte. Packing
 * writes the base members, then the ID, then the byte, and unpacking reads them back in that
 * order. The text form writes both in hex, each with a trailing comma, and DefaultParse reads them
 * back in the same order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class C2M_StatusRebuildHero : ProtocolBase
	{
		/// <summary>
		/// Values here start at none = 0 and end with num = 4, one past Item. This differs from the
		/// PayType in C2M_Alchemy_Base and C2M_SummonHero, which start at 0 with FantasyMoney.
		/// </summary>
		public enum PayType
		{
			none = 0,  // 未选择消费类型
			FantasyMoney = 1,  // 幻元
			Credit = 2,  // 元宝
			Item = 3,  // 道具
			num = 4,  // 选择消费类型
		}
		public long lHeroUniqID;       // 被选中的英雄id
		public byte cPayType;           // 重置方式
		public C2M_StatusRebuildHero()
			: base()
		{
			ID = ProtocolID.C2M_StatusRebuildHero;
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
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// basic define
			packer.Pack_int64(lHeroUniqID);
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
			lHeroUniqID = Unpacker.Get_int64();
			cPayType = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			pstring = pstring + lHeroUniqID.ToString("x") + ",";
			// A pay type of 2 prints as "2,". The byte field holds the enum value after a cast.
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
			if (!ParseLong(ref p, ref lHeroUniqID)) { return false; }
			if (!ParseByte(ref p, ref cPayType)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
