/*
 * Wraps one DB_ACTIVITY_DATA record in a protocol message. Packing writes the base members and
 * then the record as a nested protocol object, and unpacking rebuilds it in the same order. The
 * text form puts the record's own string inside braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_UpdataActivity : ProtocolBase
	{
		public DB_ACTIVITY_DATA activityData;



		public A2M_UpdataActivity()
			: base()
		{
			ID = ProtocolID.A2M_UpdataActivity;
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

			// Keep this false flag matched with the one passed to GetProtocolBase in
			// UnpackMembers, so that both sides agree on the nested layout.
			packer.PackProtocolBase(activityData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}

			UnpackMembers(ref unpacker);

			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			activityData = Unpacker.GetProtocolBase<DB_ACTIVITY_DATA>(false);
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			// activityData must be set before this runs, because its ToString is called without a
			// null check.
			s = s + "{" + activityData.ToString() + "},";
			
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			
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
			
            if (!ProtocolBase.ParseProtocol<DB_ACTIVITY_DATA>(ref p, out activityData))
			{
				return false;
			}
			
			return true;
		}

		
	}
}
