/*
 * Client request to speak on a chat channel, holding a channel type, a target name for private
 * chat and the message text. After the base members the layout is a 32-bit channel type and then
 * two strings, and UnpackMembers must read them in that same order. The text form puts the channel
 * type in hex and the two strings as they are, each ending with a comma.
 */
using System;

// **********************************************************************************
// 自动创建文件，请不要在这里实现功能！
// CreateTime:2016-09-05 10:54:57
// **********************************************************************************

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//------------------------------------------------------------------------
	public class C2M_RequestChannelSpeak : ProtocolBase
	{
		/// <summary>
		/// Members after the first take the next integers, so WORLD is 0, ALIGN 1, PRIVATE 2 and
		/// GUILD 3. nChannelType is a plain int, so one of these is stored by casting.
		/// </summary>
		public enum CHANNELTYPE
		{
			CHANNEL_TYPE_WORLD=0,  // 世界
			CHANNEL_TYPE_ALIGN,  // 阵营
			CHANNEL_TYPE_PRIVATE,  // 私聊
			CHANNEL_TYPE_GUILD,  // 周目
		};
		public const int CHATDATA_MAXCOUNT = 250;
		public int nChannelType;        //聊天目标的频道
		public string pTalkToName;      //密聊目标的角色名
		public string pMsgContext;      //聊天的内容
		public C2M_RequestChannelSpeak()
			: base()
		{
			ID = ProtocolID.C2M_RequestChannelSpeak;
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
			packer.Pack_string(pTalkToName);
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
			pTalkToName = Unpacker.Get_string();
			pMsgContext = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string pstring = base.DefaultToString();
			if (pstring != string.Empty)
			{
				pstring = "{" + pstring + "}" + ",";
			}
			pstring = pstring + nChannelType.ToString("x") + ",";
			pstring = pstring + pTalkToName + ",";
			pstring = pstring + pMsgContext + ",";
			return pstring;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// A leading brace marks base-class text written by DefaultToString. The brace is
			// stripped and the base parses its part, then everything up to and including the first
			// "}," is skipped. If no "}," is found, p is left where the base parse stopped.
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
			if (!ParseString(ref p, ref pTalkToName)) { return false; }
			if (!ParseString(ref p, ref pMsgContext)) { return false; }
			return true;
		}
		// *** Protocol Implementation Methods. End ***
	}
}
