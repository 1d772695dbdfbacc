/*
 * Carries a chat message to a client as a channel type, a speaker name and the message text, and
 * derives from ProtocolToClient rather than ProtocolBase. DefaultPack and DefaultUnpack wrap
 * PackMembers and UnpackMembers. Those write and read the base members first and then these three
 * fields in one fixed order, so both sides must keep that order. DefaultToString and DefaultParse
 * give a comma-separated text form in the same order, with any base text nested in braces at the
 * front.
 */
using System;

// **********************************************************************************
// 自动创建文件，请不要在这里实现功能！
// CreateTime:2016-09-05 10:54:57
// **********************************************************************************

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class A2M_RequestChannelSpeak : ProtocolToClient
	{
		public int nChannelType;        //聊天目标的频道
		public string pSpeakerName;     //说话人的名字
		public string pMsgContext;      //聊天的内容
		public A2M_RequestChannelSpeak()
			: base()
		{
			// Setting the ID here means DefaultPack with packID true writes it first, as an
			// unsigned 32-bit value.
			ID = ProtocolID.A2M_RequestChannelSpeak;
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
			packer.Pack_int32(nChannelType);
			packer.Pack_string(pSpeakerName);
			packer.Pack_string(pMsgContext);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			// UnpackedIndex keeps the unpacker's position after the last field, so it shows how
			// far into UnpackData this message reached.
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// basic define
			nChannelType = Unpacker.Get_int32();
			pSpeakerName = Unpacker.Get_string();
			pMsgContext = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			// The channel type is written in hex with no prefix, so channel 10 becomes "a,". The
			// two string fields follow as raw text.
			pstring = pstring + nChannelType.ToString("x") + ",";
			pstring = pstring + pSpeakerName + ",";
			pstring = pstring + pMsgContext + ",";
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
			if (!ParseInt(ref p, ref nChannelType)) { return false; }
			if (!ParseString(ref p, ref pSpeakerName)) { return false; }
			if (!ParseString(ref p, ref pMsgContext)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
