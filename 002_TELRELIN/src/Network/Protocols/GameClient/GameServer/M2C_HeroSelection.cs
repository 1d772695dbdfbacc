/*
 * Server message listing hero IDs as an array of 64-bit values. The array is packed with PackArray
 * after the base members and read back with GetArray_int64. Its text form uses ArrayToString and
 * ParseArray.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class M2C_HeroSelection : ProtocolBase
	{
		/// <summary>
		/// No initial value is set, so the array is null until it is assigned or unpacked.
		/// </summary>
		public long[] heroInReadyID;        // 英雄id列表
		public M2C_HeroSelection()
			: base()
		{
			ID = ProtocolID.M2C_HeroSelection;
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
			// The packer is created fresh on each call, and Data ends up holding the optional ID
			// plus the members.
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// basic define
			packer.PackArray(heroInReadyID);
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
			heroInReadyID = Unpacker.GetArray_int64();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			pstring = pstring + ArrayToString(heroInReadyID) + ",";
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
			if (!ParseArray(ref p, out heroInReadyID)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
