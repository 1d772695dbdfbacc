/*
 * Holds a DB_DRAWACTIVITY_DATA record for an A2M_UpdataDrawUp message. It converts the record
 * between binary and text in one fixed order: the base members first, then the nested record.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_UpdataDrawUp : ProtocolBase
	{
		public DB_DRAWACTIVITY_DATA drawupData;


		public A2M_UpdataDrawUp()
			: base()
		{
			ID = ProtocolID.A2M_UpdataDrawUp;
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

			packer.PackProtocolBase(drawupData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}

			// PackMembers and UnpackMembers must stay in step: the base members are read first,
			// then drawupData.
			UnpackMembers(ref unpacker);

			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			drawupData = Unpacker.GetProtocolBase<DB_DRAWACTIVITY_DATA>(false);
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			// drawupData must not be null here, because ToString is called on it directly.
			s = s + "{" + drawupData.ToString() + "},";
			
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
				// If no "}," is found, the string stays as the base parser left it before
				// drawupData is parsed.
				int index = p.IndexOf("},");
				if (index >= 0)
				{
					p = p.Substring(index + 2);
				}
			}
			
            if (!ProtocolBase.ParseProtocol<DB_DRAWACTIVITY_DATA>(ref p, out drawupData))
			{
				return false;
			}
			
			return true;
		}
	}
}
