/*
 * Wraps one quest record as a protocol message: a 64-bit key, a 32-bit quest number, two 64-bit
 * time values and a variable-length array of 32-bit goal values. The message packs to and unpacks
 * from a binary buffer and converts to and from comma-separated text. In every form the array
 * comes last, after the fixed-width fields, and each method visits the fields in the same order.
 */
using System;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_QUEST_DATA : ProtocolBase
	{
		public System.Int64 login_id; // 게임 아이디 (PK)
		public System.UInt32 uQuestID; // 퀘스트 id
		public System.Int64 lStartTime; // 시작 시간
		public System.Int64 lFinishTime; // 종료 시간
		/// <summary>
		/// The array's length is handled by PackArray and GetArray_int32 rather than by a separate
		/// field. Unpacking replaces this reference with whatever GetArray_int32 returns.
		/// </summary>
		public System.Int32[] nGoalParam; // 목표 파라메터

		public DB_QUEST_DATA()
		{
			ID = ProtocolID.DB_QUEST_DATA;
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
			packer.Pack_int64(this.login_id);
			packer.Pack_uint32(this.uQuestID);
			packer.Pack_int64(this.lStartTime);
			packer.Pack_int64(this.lFinishTime);
			// The variable-length array is written last, so every fixed-width field sits at a
			// position that does not depend on the array's length.
			packer.PackArray(this.nGoalParam);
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
			this.login_id = Unpacker.Get_int64();
			this.uQuestID = Unpacker.Get_uint32();
			this.lStartTime = Unpacker.Get_int64();
			this.lFinishTime = Unpacker.Get_int64();
			this.nGoalParam = Unpacker.GetArray_int32();
		}

		public override string DefaultToString()
		{
			string Ret = base.DefaultToString();

			if (Ret != string.Empty) Ret = "{" + Ret + "},";

			Ret += this.login_id.ToString("x") + ",";
			Ret += this.uQuestID.ToString("x") + ",";
			Ret += this.lStartTime.ToString("x") + ",";
			Ret += this.lFinishTime.ToString("x") + ",";
			// The array's text is produced by ArrayToString and read back by ParseArray, so its
			// format is set by those base helpers, not here.
			Ret += ArrayToString(this.nGoalParam) + ",";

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

			if (ParseLong(ref p, ref this.login_id) == false) return false;
			if (ParseUInt(ref p, ref this.uQuestID) == false) return false;
			if (ParseLong(ref p, ref this.lStartTime) == false) return false;
			if (ParseLong(ref p, ref this.lFinishTime) == false) return false;
			// ParseArray assigns nGoalParam through an out parameter, so the previous array is
			// replaced even when it returns false.
			if (ParseArray(ref p, out this.nGoalParam) == false) return false;

			return true;
		}
	}
}
