/*
 * Defines three protocol messages for items: a flat record of an item's numeric fields, a single
 * record tagged with a one-byte update kind, and a batch of records. Each type packs its parent's
 * members and then its own fields into a binary buffer, and unpacks them in the same order. The
 * two wrapper messages embed DB_ITEM_DATA records through the packer's nested-protocol and array
 * helpers, so the record's layout also defines theirs. Every type also writes comma-separated hex
 * text and parses it back, with nested records set off in braces.
 */
using System;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_ITEM_DATA : ProtocolBase
	{
		/// <summary>
		/// The field order here is the order used on the wire and in the text form by all four
		/// serialisation methods.
		/// </summary>
		public System.Int64 lUniqueID;
		public System.Int64 lPLayerID;			// 소유자
		public System.UInt32 uProto;			// 아이템 종류
		public System.Byte cType;
		public System.UInt32 uCount;
		public System.Int32 nExp;				// 용병의 경험치
		public System.Int64 lAdventurer;		// 동료
		public System.Byte cReinforce;			// 아이템 강화횟수
		public System.Int32 nHP;
		public System.Int32 nAtk;
		public System.Int32 nResume;			// 영입비용
		public System.Int32 nDef;
		public System.Int32 nHit;
		public System.Int32 nDodge;
		public System.Int32 nCritical;
		public System.Int32 nResistance;

		public DB_ITEM_DATA()
		{
			ID = ProtocolID.DB_ITEM_DATA;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((System.UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Widths differ per field: cType and cReinforce take two bytes each, the 64-bit IDs take
		/// eight, and the rest take four, so a type change here must be mirrored in UnpackMembers,
		/// DefaultToString and DefaultParse.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lUniqueID);
			packer.Pack_int64(this.lPLayerID);
			packer.Pack_uint32(this.uProto);
			// cType and cReinforce are Byte fields, packed with Pack_byte and read with Get_byte,
			// so they hold only 0 to 255.
			packer.Pack_byte(this.cType);
			packer.Pack_uint32(this.uCount);
			packer.Pack_int32(this.nExp);
			packer.Pack_int64(this.lAdventurer);
			packer.Pack_byte(this.cReinforce);
			packer.Pack_int32(this.nHP);
			packer.Pack_int32(this.nAtk);
			packer.Pack_int32(this.nResume);
			packer.Pack_int32(this.nDef);
			packer.Pack_int32(this.nHit);
			packer.Pack_int32(this.nDodge);
			packer.Pack_int32(this.nCritical);
			packer.Pack_int32(this.nResistance);
		}

		/// <summary>
		/// With unpackID false, UnpackData must begin directly with the parent's members.
		/// UnpackedIndex then records where this record's bytes end.
		/// </summary>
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
			this.lUniqueID = Unpacker.Get_int64();
			this.lPLayerID = Unpacker.Get_int64();
			this.uProto = Unpacker.Get_uint32();
			this.cType = Unpacker.Get_byte();
			this.uCount = Unpacker.Get_uint32();
			this.nExp = Unpacker.Get_int32();
			this.lAdventurer = Unpacker.Get_int64();
			this.cReinforce = Unpacker.Get_byte();
			this.nHP = Unpacker.Get_int32();
			this.nAtk = Unpacker.Get_int32();
			this.nResume = Unpacker.Get_int32();
			this.nDef = Unpacker.Get_int32();
			this.nHit = Unpacker.Get_int32();
			this.nDodge = Unpacker.Get_int32();
			this.nCritical = Unpacker.Get_int32();
			this.nResistance = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string Ret = base.DefaultToString();

			if (Ret != string.Empty) Ret = "{" + Ret + "},";

			Ret += this.lUniqueID.ToString("x") + ",";
			Ret += this.lPLayerID.ToString("x") + ",";
			Ret += this.uProto.ToString("x") + ",";
			// Bytes also print in hex, so cType = 10 appears as "a,".
			Ret += this.cType.ToString("x") + ",";
			Ret += this.uCount.ToString("x") + ",";
			Ret += this.nExp.ToString("x") + ",";
			Ret += this.lAdventurer.ToString("x") + ",";
			Ret += this.cReinforce.ToString("x") + ",";
			Ret += this.nHP.ToString("x") + ",";
			Ret += this.nAtk.ToString("x") + ",";
			Ret += this.nResume.ToString("x") + ",";
			Ret += this.nDef.ToString("x") + ",";
			Ret += this.nHit.ToString("x") + ",";
			Ret += this.nDodge.ToString("x") + ",";
			Ret += this.nCritical.ToString("x") + ",";
			Ret += this.nResistance.ToString("x") + ",";
			return Ret;
		}

		/// <summary>
		/// Parses in the same order DefaultToString writes. An empty p returns true with no field
		/// changed, and the first failing helper returns false, leaving earlier fields already
		/// updated.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (base.DefaultParse(ref p) == false) return false;

				int Offset = p.IndexOf("},");

				if (Offset >= 0) p = p.Substring(Offset + 2);
			}

			if (ParseLong(ref p, ref this.lUniqueID) == false) return false;
			if (ParseLong(ref p, ref this.lPLayerID) == false) return false;
			if (ParseUInt(ref p, ref this.uProto) == false) return false;
			// ParseByte matches the one-byte width of cType, as ParseByte below does for
			// cReinforce.
			if (ParseByte(ref p, ref this.cType) == false) return false;
			if (ParseUInt(ref p, ref this.uCount) == false) return false;
			if (ParseInt(ref p, ref this.nExp) == false) return false;
			if (ParseLong(ref p, ref this.lAdventurer) == false) return false;
			if (ParseByte(ref p, ref this.cReinforce) == false) return false;
			if (ParseInt(ref p, ref this.nHP) == false) return false;
			if (ParseInt(ref p, ref this.nAtk) == false) return false;
			if (ParseInt(ref p, ref this.nResume) == false) return false;
			if (ParseInt(ref p, ref this.nDef) == false) return false;
			if (ParseInt(ref p, ref this.nHit) == false) return false;
			if (ParseInt(ref p, ref this.nDodge) == false) return false;
			if (ParseInt(ref p, ref this.nCritical) == false) return false;
			if (ParseInt(ref p, ref this.nResistance) == false) return false;
			return true;
		}
	}

	public class M2C_Item : ProtocolBase
	{
		/// <summary>
		/// The values run 0 through 6, so each one fits the Byte field cUpdateType. Because the
		/// field is typed Byte, nothing here restricts it to these values.
		/// </summary>
		public enum UPDATETYPE
		{
			DEFAULT = 0,
			DB_UPDATE = 1,
			CLIENT_UPDATE = 2,
			ALL_UPDATE = 3,
			DB_DELETE = 4,
			CLIENT_DELETE = 5,
			ALL_DELETE = 6,
		};

		/// <summary>
		/// Stored as a raw Byte rather than as UPDATETYPE, so a cast is needed to compare it with
		/// the enum's values.
		/// </summary>
		public System.Byte cUpdateType;
		public DB_ITEM_DATA dbItemData;

		public M2C_Item()
		{
			ID = ProtocolID.M2C_Item;
		}

        public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((System.UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(this.cUpdateType);
			// The nested record is written with false, so its own ID is left out.
			// GetProtocolBase<DB_ITEM_DATA>(false) in UnpackMembers reads it the same way, and
			// changing one flag without the other would shift every byte that follows.
			packer.PackProtocolBase(this.dbItemData, false);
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
			this.cUpdateType = Unpacker.Get_byte();
			this.dbItemData = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
		}

		public override string DefaultToString()
		{
			string Ret = base.DefaultToString();

			if (Ret != string.Empty) Ret = "{" + Ret + "},";

			Ret += this.cUpdateType.ToString("x") + ",";
			// The nested record's text is wrapped in its own braces. ToString is called directly,
			// so a null dbItemData throws NullReferenceException here.
			Ret += "{" + this.dbItemData.ToString() + "},";
			return Ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (base.DefaultParse(ref p) == false) return false;

				// IndexOf finds the first "}," in p, which ends the parent's section, before the
				// nested record's braces that follow cUpdateType.
				int Offset = p.IndexOf("},");

				if (Offset >= 0) p = p.Substring(Offset + 2);
			}

			if (ParseByte(ref p, ref this.cUpdateType) == false) return false;
			// ParseProtocol assigns dbItemData through an out parameter, so the previous record is
			// replaced even if parsing fails.
			if (ParseProtocol<DB_ITEM_DATA>(ref p, out this.dbItemData) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Batch form: an array of item records with no other fields of its own.
	/// </summary>
	public class M2C_Items : ProtocolBase
	{
		public DB_ITEM_DATA[] dbItemDatas;

		public M2C_Items()
		{
			ID = ProtocolID.M2C_Items;
		}

        public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((System.UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The whole array goes through PackArray, and UnpackMembers reads it back with
			// GetArray_ProtocolBase<DB_ITEM_DATA>, so those two helpers must agree on how the
			// array is framed.
			packer.PackArray(this.dbItemDatas);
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
			this.dbItemDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}

		public override string DefaultToString()
		{
			string Ret = base.DefaultToString();

			if (Ret != string.Empty) Ret = "{" + Ret + "},";

			// The array's text comes from ArrayToString and is read back by
			// ParseArray<DB_ITEM_DATA>.
			Ret += ArrayToString(this.dbItemDatas) + ",";
			return Ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (base.DefaultParse(ref p) == false) return false;

				int Offset = p.IndexOf("},");

				if (Offset >= 0) p = p.Substring(Offset + 2);
			}

			// dbItemDatas is an out argument, so it is replaced even when ParseArray returns
			// false.
			if (ParseArray<DB_ITEM_DATA>(ref p, out this.dbItemDatas) == false) return false;
			return true;
		}
	}
}
