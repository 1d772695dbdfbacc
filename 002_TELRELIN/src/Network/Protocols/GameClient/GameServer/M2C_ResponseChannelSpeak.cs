/*
 * Server message delivering a chat line, holding the channel type, the speaker's name and the
 * text. It has the same fields and order as A2M_RequestChannelSpeak but derives from ProtocolBase
 * instead of ProtocolToClient. After the base members come a 32-bit channel type and two strings,
 * which UnpackMembers and DefaultParse read back in that order.
 */
using System;

// **********************************************************************************
// 自动创建文件，请不要在这里实现功能！
// CreateTime:2016-09-05 10:54:57
// **********************************************************************************

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class M2C_ResponseChannelSpeak : ProtocolBase
	{
		/// <summary>
		/// This is kept as a plain int, so the C2M_RequestChannelSpeak.CHANNELTYPE values, such as
		/// PRIVATE = 2, can be stored here by cast.
		/// </summary>
		public int nChannelType;        //聊天目标的频道
		public string pSpeakerName;     //说话人的名字
		public string pMsgContext;      //聊天的内容
		public M2C_ResponseChannelSpeak()
			: base()
		{
			ID = ProtocolID.M2C_ResponseChannelSpeak;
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
			// Data is replaced on each call with the packer's buffer.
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
			// Channel 3 gives "3,", followed by the speaker name and text as given. With empty
			// base text a full line reads like "3,name,text,".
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
				// Only the first "}," is sought, and adding two to its index skips both
				// characters.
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
