/*
 * Server reply to a hero status rebuild, holding an array of M2C_HERO_DATA results, one earlier
 * M2C_HERO_DATA record and two 64-bit values. After the base members the packed layout is the
 * array, then the nested record, then the two longs. UnpackMembers reads them back in the same
 * order using the generic array and protocol readers. The text form nests the record in braces
 * between the array text and the hex longs.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class M2C_StatusRebuildHero : ProtocolBase
	{
		/// <summary>
		/// It starts as an empty array rather than null, so the array has a value before any heroes
		/// are assigned.
		/// </summary>
		public M2C_HERO_DATA[] rebuildHeros = new M2C_HERO_DATA[0];       //重置后的英雄状态
		public M2C_HERO_DATA oldHeroDbData;     //重置之前的英雄信息
		public long lUpdateSummonTime;      //更新时间重置消费
		public long lUpdateStatusTime;      //更新状态消费
		public M2C_StatusRebuildHero()
			: base()
		{
			ID = ProtocolID.M2C_StatusRebuildHero;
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
			// basic define
			packer.PackArray(rebuildHeros);
			// The false flag is passed both here and to GetProtocolBase in UnpackMembers, so the
			// nested record is written and read the same way.
			packer.PackProtocolBase(oldHeroDbData, false);
			packer.Pack_int64(lUpdateSummonTime);
			packer.Pack_int64(lUpdateStatusTime);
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
			rebuildHeros = Unpacker.GetArray_ProtocolBase<M2C_HERO_DATA>();
			oldHeroDbData = (M2C_HERO_DATA)Unpacker.GetProtocolBase<M2C_HERO_DATA>(false);
			lUpdateSummonTime = Unpacker.Get_int64();
			lUpdateStatusTime = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			pstring = pstring + ArrayToString(rebuildHeros) + ",";
			// The record's own ToString output is wrapped in braces to set it off from the
			// comma-separated fields around it.
			pstring = pstring + "{" + oldHeroDbData.ToString() + "}" + ",";
			pstring = pstring + lUpdateSummonTime.ToString("x") + ",";
			pstring = pstring + lUpdateStatusTime.ToString("x") + ",";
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
			if (!ParseArray<M2C_HERO_DATA>(ref p, out rebuildHeros)) { return false; }
			if (!ParseProtocol<M2C_HERO_DATA>(ref p, out oldHeroDbData)) { return false; }
			if (!ParseLong(ref p, ref lUpdateSummonTime)) { return false; }
			if (!ParseLong(ref p, ref lUpdateStatusTime)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
