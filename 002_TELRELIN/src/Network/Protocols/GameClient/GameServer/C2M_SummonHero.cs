/*
 * Client request to summon a hero, carrying only a pay type byte after the base members. The byte
 * is written and read in one position, and its text form is the value in hex with a trailing
 * comma.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class C2M_SummonHero : ProtocolBase
	{
		/// <summary>
		/// FantasyMoney is 0, Credit 1 and Item 2, the same numbering as the PayType in
		/// C2M_Alchemy_Base. The type field stores one of these cast to a byte.
		/// </summary>
		public enum PayType
		{
			FantasyMoney = 0,  // 幻元
			Credit = 1,  // 元宝
			Item = 2,  // 道具
		}
		public byte type;       // 支付方式
		public C2M_SummonHero()
			: base()
		{
			ID = ProtocolID.C2M_SummonHero;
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
			packer.Pack_byte(type);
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
			type = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			// A type of 1 gives "1,", or "{...},1," when the base text is not empty.
			pstring = pstring + type.ToString("x") + ",";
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
			if (!ParseByte(ref p, ref type)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
