/*
 * Holds a login identifier, a 64-bit endpoint identifier and a list of adventurer records, with
 * binary packing and a hex text form for them. Bytes go out in the order base members, login_id,
 * EndPointID, adventurerData, and UnpackMembers reads them back in that same order. Moving a field
 * in only one of the two methods shifts every field after it.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_PlayerAdventurer : ProtocolBase
	{
		public long login_id;
		public ulong EndPointID;
		/// <summary>
		/// Starts as an empty array rather than null, so a freshly built message holds zero
		/// adventurers until it is set.
		/// </summary>
		public M2C_DB_ADVENTURER_DATA[] adventurerData = new M2C_DB_ADVENTURER_DATA[0];
		public A2M_PlayerAdventurer()
		{
			ID = ProtocolID.A2M_PlayerAdventurer;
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
			packer.Pack_int64(login_id);
			packer.Pack_uint64(EndPointID);
			packer.PackArray(adventurerData);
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
			login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
			adventurerData = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
		}
		
		public override string DefaultToString()
		{
			string retVal = base.DefaultToString();
			if (retVal != string.Empty)
				retVal = "{" + retVal + "},";
			retVal += login_id.ToString("x") + ",";
			// Written in hex, so an EndPointID of 4096 appears as 1000.
			retVal += EndPointID.ToString("x") + ",";
			retVal += ProtocolBase.ArrayToString(adventurerData) + ",";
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
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseULong(ref p, ref EndPointID))
				return false;
			if (!ParseArray<M2C_DB_ADVENTURER_DATA>(ref p, out adventurerData))
				return false;
			return true;
		}
	}
}
