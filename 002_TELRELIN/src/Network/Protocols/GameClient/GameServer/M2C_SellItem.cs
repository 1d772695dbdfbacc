/*
 * Carries an M2C_SelfData record and a 64-bit lAddCrystal value. Binary order is the base members,
 * the nested playerData object, then lAddCrystal. The text form puts playerData in its own braces
 * and the value in hex, and DefaultParse reads them back in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SellItem : ProtocolBase
	{
		/// <summary>
		/// Has no initializer, so it is null until it is unpacked, parsed or set by the caller.
		/// </summary>
		public M2C_SelfData playerData;
		public long lAddCrystal;
		public M2C_SellItem()
		{
			ID = ProtocolID.M2C_SellItem;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerData);
			packer.Pack_int64(lAddCrystal);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			playerData = Unpacker.GetProtocolBase<M2C_SelfData>();
			lAddCrystal = Unpacker.Get_int64();
		}
		
		public override string DefaultToString()
		{
			string retVal = base.DefaultToString();
			if (retVal != string.Empty)
				retVal = "{" + retVal + "},";
			retVal += "{" + playerData.ToString() + "},"; 
			// The long prints in hex, so a negative value shows as 16 hex digits, e.g. -1 as
			// ffffffffffffffff.
			retVal += lAddCrystal.ToString("x") + ",";
			return retVal;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int endIndex = p.IndexOf("},");
				if(endIndex >=0)
					p = p.Substring(endIndex +2);
			}
			if (!ParseProtocol<M2C_SelfData>(ref p, out playerData))
				return false;
			if (!ParseLong(ref p, ref lAddCrystal))
				return false;
			return true;
		}
	}
}
