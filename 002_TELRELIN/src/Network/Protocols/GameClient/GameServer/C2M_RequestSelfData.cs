/*
 * Client request with no fields of its own, so its packed form is the optional 32-bit ID followed
 * by whatever the base members write. Every override passes straight through to the base class,
 * which keeps the same call shape as the other protocols.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class C2M_RequestSelfData : ProtocolBase
	{
		public C2M_RequestSelfData()
			: base()
		{
			ID = ProtocolID.C2M_RequestSelfData;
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
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			return pstring;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves the object as it was.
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
			// Without a base text block there is nothing left to read, so the result is true even
			// if p still holds text.
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
