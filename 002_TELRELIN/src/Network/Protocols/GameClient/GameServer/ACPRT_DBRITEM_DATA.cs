/*
 * Describes the result of an item action together with an owner ID, proto, count, binder ID, flag
 * word, reinforcement value, enchant slots and an endpoint identifier. The fields travel in one
 * fixed sequence through PackMembers, UnpackMembers, DefaultToString and DefaultParse, each after
 * the base members. The nested enum and the slot constant belong to this message, while cActResult
 * itself is stored as a single byte.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class ACPRT_DBRITEM_DATA : ProtocolBase
	{
		/// <summary>
		/// Sets the length of the default Enchant array only; unpacking and parsing replace that
		/// array, so its length is not checked afterwards.
		/// </summary>
		public const byte MAX_ENCHANT_SLOTS = 5;
		/// <summary>
		/// Members take the default values 0, 1 and 2 in order, all of which fit in the byte
		/// cActResult.
		/// </summary>
		public enum ACTRESULT
		{
			RACK_OK,
			RACK_ERROR,
			RACK_NO_ITEM
		}
		
		public byte cActResult;
		public uint uOwnerID;
		public uint proto;
		public int count;
		public uint binderID;
		public uint dbflag;
		public int reinforcement;
		public uint[] Enchant = new uint[MAX_ENCHANT_SLOTS];
		/// <summary>
		/// Packed as a 32-bit value here, while A2M_PlayerAdventurer packs its EndPointID as 64
		/// bits.
		/// </summary>
		public uint EndPointID;
		
		public ACPRT_DBRITEM_DATA()
		{
			ID = ProtocolID.ACPRT_DBRITEM_DATA;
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
			packer.Pack_byte(cActResult);
			packer.Pack_uint32(uOwnerID);
			packer.Pack_uint32(proto);
			packer.Pack_int32(count);
			packer.Pack_uint32(binderID);
			packer.Pack_uint32(dbflag);
			packer.Pack_int32(reinforcement);
			packer.PackArray(Enchant);
			packer.Pack_uint32(EndPointID);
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
			cActResult = Unpacker.Get_byte();
			uOwnerID = Unpacker.Get_uint32();
			proto = Unpacker.Get_uint32();
			count = Unpacker.Get_int32();
			binderID = Unpacker.Get_uint32();
			dbflag = Unpacker.Get_uint32();
			reinforcement = Unpacker.Get_int32();
			// The unpacked array replaces the five-slot default, so Enchant ends up with whatever
			// length GetArray_uint32 returns.
			Enchant = Unpacker.GetArray_uint32();
			EndPointID = Unpacker.Get_uint32();
		}
		
		public override string DefaultToString()
		{
			string retVal = base.DefaultToString();
			if (retVal != string.Empty)
				retVal = "{" + retVal + "},";
			retVal += cActResult.ToString("x") + ",";
			retVal += uOwnerID.ToString("x") + ",";
			retVal += proto.ToString("x") + ",";
			// Signed values also print in hex, so a count of -1 prints as ffffffff.
			retVal += count.ToString("x") + ",";
			retVal += binderID.ToString("x") + ",";
			retVal += dbflag.ToString("x") + ",";
			retVal += reinforcement.ToString("x") + ",";
			retVal += ProtocolBase.ArrayToString(Enchant) + ",";
			retVal += EndPointID.ToString("x") + ",";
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
			if (!ParseByte(ref p, ref cActResult))
				return false;
			if (!ParseUInt(ref p, ref uOwnerID))
				return false;
			if (!ParseUInt(ref p, ref proto))
				return false;
			if (!ParseInt(ref p, ref count))
				return false;
			if (!ParseUInt(ref p, ref binderID))
				return false;
			if (!ParseUInt(ref p, ref dbflag))
				return false;
			if (!ParseInt(ref p, ref reinforcement))
				return false;
			// ParseArray is called without a type argument and takes uint from Enchant; being an
			// out argument, Enchant is assigned even when the call returns false.
			if (!ParseArray(ref p, out Enchant))
				return false;
			if (!ParseUInt(ref p, ref EndPointID))
				return false;
			return true;
		}
	}
}
