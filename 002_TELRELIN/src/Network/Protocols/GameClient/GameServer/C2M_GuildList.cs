/*
 * Carries no fields of its own, so the binary and text forms hold only the protocol ID, when
 * requested, and the base members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GuildList : ProtocolBase
	{
		
		public C2M_GuildList()
		{
			// DefaultPack writes this ID when packID is true, and DefaultUnpack overwrites it when
			// unpackID is true.
			ID = ProtocolID.C2M_GuildList;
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
		}
		
		public override string DefaultToString()
		{
			string retVal = base.DefaultToString();
			if (retVal != string.Empty)
				retVal = "{" + retVal + "},";
			return retVal;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if(p[0] == '{')
			{
				p = p.Substring(1);
				// A failed base parse makes the whole parse return false; the skip to "}," runs
				// only after success.
				if (!base.DefaultParse(ref p))
					return false;
				int endIndex = p.IndexOf("},");
				if(endIndex >=0)
					p = p.Substring(endIndex +2);
			}
			return true;
		}
	}
}
