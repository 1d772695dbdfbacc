/*
 * Client request carrying an array of hero unique IDs as 64-bit values. PackArray and
 * GetArray_int64 move the whole array after the base members. ArrayToString and ParseArray give
 * its text form, so each pair must be changed together to keep its layout symmetric.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class C2M_HeroSelection : ProtocolBase
	{
		public long[] uniqID;       // 角色的唯一id
		public C2M_HeroSelection()
			: base()
		{
			ID = ProtocolID.C2M_HeroSelection;
		}
		// *** Protocol Implementation Methods. Begin ***
		public override void DefaultPack(bool packID)
		{
			// A new packer is made on each call, so no bytes from an earlier pack carry over into
			// Data.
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
			packer.PackArray(uniqID);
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
			uniqID = Unpacker.GetArray_int64();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			pstring = pstring + ArrayToString(uniqID) + ",";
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
			if (!ParseArray(ref p, out uniqID)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
