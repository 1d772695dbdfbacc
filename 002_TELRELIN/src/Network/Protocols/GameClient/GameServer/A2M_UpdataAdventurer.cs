/*
 * Moves one M2C_DB_ADVENTURER_DATA record inside an A2M_UpdataAdventurer message. Binary packing,
 * unpacking, text output and text parsing all handle the record as a nested protocol object placed
 * after the base members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_UpdataAdventurer : ProtocolBase
	{
		public M2C_DB_ADVENTURER_DATA adventurerData;

		public A2M_UpdataAdventurer()
			: base()
		{
			ID = ProtocolID.A2M_UpdataAdventurer;
		}

		/// <summary>
		/// When packID is false, the buffer starts directly with the members, so the receiver must
		/// then unpack with unpackID false as well.
		/// </summary>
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

			packer.PackProtocolBase(adventurerData, false);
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
			adventurerData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			// The record's text is wrapped as "{...}," so that it reads as one comma-terminated
			// field.
			s = s + "{" + adventurerData.ToString() + "},";
			
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty text returns success without touching adventurerData, so the field keeps its
			// previous value.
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
			
			if (!ProtocolBase.ParseProtocol<M2C_DB_ADVENTURER_DATA>(ref p, out adventurerData))
			{
				return false;
			}
			
			return true;
		}
	}
}
