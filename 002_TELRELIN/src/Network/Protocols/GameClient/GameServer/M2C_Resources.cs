/*
 * Server message carrying two single-precision values, a recorded offline time and an energy
 * amount. Packing writes them after the base members with Pack_single, and unpacking reads them
 * back in the same order with Get_single. Unlike the integer fields in the other messages, the
 * text form uses plain ToString, not hex, and DefaultParse reads the values with ParseFloat.
 */
using System;

// **********************************************************************************
// 自动创建文件，请不要在这里实现功能！
// CreateTime:2016-10-26 15:26:32
// **********************************************************************************

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class M2C_Resources : ProtocolBase
	{
		/// <summary>
		/// This class sets no unit; the value is moved exactly as it was assigned.
		/// </summary>
		public float ResumeTime;        // 记录的离线时间
		public float Energy;            // 体力
		public M2C_Resources()
			: base()
		{
			ID = ProtocolID.M2C_Resources;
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
			packer.Pack_single(ResumeTime);
			packer.Pack_single(Energy);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			// UnpackedIndex points past the second float once both values are read.
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// basic define
			ResumeTime = Unpacker.Get_single();
			Energy = Unpacker.Get_single();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			// A ResumeTime of 30 prints as "30,", not as the hex "1e," an integer field would
			// give.
			pstring = pstring + ResumeTime.ToString() + ",";
			pstring = pstring + Energy.ToString() + ",";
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
			if (!ParseFloat(ref p, ref ResumeTime)) { return false; }
			if (!ParseFloat(ref p, ref Energy)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
