/*
 * Carries a chat request with a 64-bit login ID, a channel type, a target name, the message text
 * and a GM flag. After the base members the packed layout is an int64, an int32, two strings and a
 * boolean, and UnpackMembers reads the same sequence. The text form writes the numbers in hex, the
 * strings as they are and the flag as 1 or 0. DefaultParse reads the five values back in this
 * order.
 */
using System;

// **********************************************************************************
// 自动创建文件，请不要在这里实现功能！
// CreateTime:2016-09-05 10:54:57
// **********************************************************************************

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class M2A_RequestChannelSpeak : ProtocolBase
	{
		/// <summary>
		/// Compared with C2M_RequestChannelSpeak, this message adds the login ID in front and the
		/// GM flag at the end, so the two layouts are not interchangeable.
		/// </summary>
		public long lLoginID;
		public int nChannelType;
		public string pTalkToName;
		public string pMsgContext;
		public bool bIsGM;
		public M2A_RequestChannelSpeak()
			: base()
		{
			ID = ProtocolID.M2A_RequestChannelSpeak;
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
			packer.Pack_int64(lLoginID);
			packer.Pack_int32(nChannelType);
			packer.Pack_string(pTalkToName);
			packer.Pack_string(pMsgContext);
			packer.Pack_boolean(bIsGM);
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
			lLoginID = Unpacker.Get_int64();
			nChannelType = Unpacker.Get_int32();
			pTalkToName = Unpacker.Get_string();
			pMsgContext = Unpacker.Get_string();
			bIsGM = Unpacker.Get_boolean();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			pstring = pstring + lLoginID.ToString("x") + ",";
			pstring = pstring + nChannelType.ToString("x") + ",";
			pstring = pstring + pTalkToName + ",";
			pstring = pstring + pMsgContext + ",";
			// The flag becomes "1," when true and "0," when false. A login ID of 16, channel 2 and
			// GM true give text that starts "10,2," and ends "1,".
			pstring += bIsGM ? "1," : "0,";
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
			if (!ParseLong(ref p, ref lLoginID)) { return false; }
			if (!ParseInt(ref p, ref nChannelType)) { return false; }
			if (!ParseString(ref p, ref pTalkToName)) { return false; }
			if (!ParseString(ref p, ref pMsgContext)) { return false; }
			// The flag is parsed last, so a false from ParseBool fails the whole parse after the
			// four earlier fields have been parsed.
			if (!ParseBool(ref p, ref bIsGM)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
