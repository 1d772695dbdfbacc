/*
 * Carries a single item record as a nested protocol object after the base members, both in binary
 * and in brace-wrapped text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_DeleteItem : ProtocolBase
	{
		/// <summary>
		/// Has no initializer, so it stays null until unpacking, parsing or the caller sets it.
		/// </summary>
		public DB_ITEM_DATA dbItemData;
		public M2A_DeleteItem()
		{
			ID = ProtocolID.M2A_DeleteItem;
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
			// Replaces the field with a new DB_ITEM_DATA read from the buffer.
			dbItemData = Unpacker.GetProtocolBase<DB_ITEM_DATA>();
		}
		
		public override string DefaultToString()
		{
			string retVal = base.DefaultToString();
			if (retVal != string.Empty)
				retVal = "{" + retVal + "},";
			retVal += "{" + dbItemData.ToString() + "},"; 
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
			// As an out argument, dbItemData is assigned by ParseProtocol even when the call
			// returns false.
			if (!ParseProtocol<DB_ITEM_DATA>(ref p, out dbItemData))
				return false;
			return true;
		}
	}
}
