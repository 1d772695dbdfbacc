/*
 * Carries a login identifier and an array of government records, and converts them to and from a
 * byte buffer and a comma-separated text form. Packing and unpacking each handle the base members
 * first, then login_id, then governmentData, so both methods must list the fields in the same
 * order. The text methods follow that order too.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetGovernment : ProtocolBase
	{
		public long login_id;
		/// <summary>
		/// Has no initializer, so it stays null until unpacking, parsing or the caller sets it.
		/// </summary>
		public M2C_DB_GOVERNMENT_DATA[] governmentData;
		public A2M_GetGovernment()
		{
			ID = ProtocolID.A2M_GetGovernment;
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
			packer.PackArray(governmentData);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			// Keeps the reader position after the last field, which tells the caller how many
			// bytes this message used.
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			governmentData = Unpacker.GetArray_ProtocolBase<M2C_DB_GOVERNMENT_DATA>();
		}
		
		public override string DefaultToString()
		{
			string retVal = base.DefaultToString();
			if (retVal != string.Empty)
				retVal = "{" + retVal + "},";
			retVal += login_id.ToString("x") + ",";
			retVal += ProtocolBase.ArrayToString(governmentData) + ",";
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
			// Because governmentData is passed as out, ParseArray always assigns it, even when it
			// returns false.
			if (!ParseArray<M2C_DB_GOVERNMENT_DATA>(ref p, out governmentData))
				return false;
			return true;
		}
	}
}
