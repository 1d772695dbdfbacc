/*
 * Sends a single DB_ACTIVITYAWARD_DATA record as one protocol message. The base members go first
 * and the record follows as a nested protocol object; unpacking reads them back in that same
 * order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_UpdataActivityAward : ProtocolBase
	{
		public DB_ACTIVITYAWARD_DATA activityAwardData;
	
		public A2M_UpdataActivityAward()
			: base()
		{
			ID = ProtocolID.A2M_UpdataActivityAward;
		}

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

			packer.PackProtocolBase(activityAwardData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}

			UnpackMembers(ref unpacker);

			// UnpackedIndex keeps the unpacker's position after the last field was read.
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			activityAwardData = Unpacker.GetProtocolBase<DB_ACTIVITYAWARD_DATA>(false);
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			s = s + "{" + activityAwardData.ToString() + "},";
			
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			
			// A leading brace marks the base part written by DefaultToString. Once the base has
			// parsed it, the text up to the first "}," is skipped.
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int index = p.IndexOf("},");
				if (index >= 0)
				{
					p = p.Substring(index + 2);
				}
			}
			
            // ParseProtocol fills activityAwardData through its out parameter. A false result ends
            // parsing at once and is passed up to the caller.
            if (!ProtocolBase.ParseProtocol<DB_ACTIVITYAWARD_DATA>(ref p, out activityAwardData))
			{
				return false;
			}
			
			return true;
		}
	}
}
