/*
 * Carries a list of adventurer records after the base members. PackArray writes the list in binary
 * and GetArray_ProtocolBase rebuilds it when unpacking. ArrayToString and ParseArray convert it to
 * and from text after the base block.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdateAdventurerList : ProtocolBase
	{
		/// <summary>
		/// Starts empty rather than null, so a message built without data still carries an array
		/// with zero entries.
		/// </summary>
		public M2C_DB_ADVENTURER_DATA[] adventurerData = new M2C_DB_ADVENTURER_DATA[0];
		public M2C_UpdateAdventurerList()
		{
			ID = ProtocolID.M2C_UpdateAdventurerList;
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
			// The array read from the buffer replaces the field entirely, including the empty
			// default.
			adventurerData = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
		}
		
		public override string DefaultToString()
		{
			string retVal = base.DefaultToString();
			if (retVal != string.Empty)
				retVal = "{" + retVal + "},";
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
			// Because adventurerData is passed as out, ParseArray always assigns it, even when it
			// returns false.
			if (!ParseArray<M2C_DB_ADVENTURER_DATA>(ref p, out adventurerData))
				return false;
			return true;
		}
	}
}
