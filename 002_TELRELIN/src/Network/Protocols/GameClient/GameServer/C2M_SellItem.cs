/*
 * Sends an item record and a count together. The item is packed as a nested protocol object after
 * the base members, followed by nCount as a 32-bit signed value. UnpackMembers builds a new
 * DB_ITEM_DATA from the buffer rather than filling the one created at construction.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SellItem : ProtocolBase
	{
		/// <summary>
		/// Created up front so that packing and printing a new message have an item object to work
		/// on.
		/// </summary>
		public DB_ITEM_DATA dbItemData = new DB_ITEM_DATA();
		public int nCount;
		public C2M_SellItem()
		{
			ID = ProtocolID.C2M_SellItem;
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
			packer.PackProtocolBase(dbItemData);
			packer.Pack_int32(nCount);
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
			dbItemData = Unpacker.GetProtocolBase<DB_ITEM_DATA>();
			nCount = Unpacker.Get_int32();
		}
		
		public override string DefaultToString()
		{
			string retVal = base.DefaultToString();
			if (retVal != string.Empty)
				retVal = "{" + retVal + "},";
			// The nested item text is wrapped in its own braces and followed by the count, e.g.
			// {item text},5, for an nCount of 5.
			retVal += "{" + dbItemData.ToString() + "},"; 
			retVal += nCount.ToString("x") + ",";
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
			if (!ParseProtocol<DB_ITEM_DATA>(ref p, out dbItemData))
				return false;
			if (!ParseInt(ref p, ref nCount))
				return false;
			return true;
		}
	}
}
