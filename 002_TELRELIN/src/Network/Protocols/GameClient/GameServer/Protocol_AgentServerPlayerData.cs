/*
 * Defines four messages sent with the M2A_ prefix. Three of them embed a PlayerDBData record, and
 * one carries a territory score change. Each message serializes through DefaultPack/PackMembers
 * and reads back through DefaultUnpack/UnpackMembers in the same field order, optionally prefixed
 * by a 32-bit protocol ID. The embedded record is packed and unpacked through
 * PackProtocolBase/GetProtocolBase with the same false argument on both sides. It is printed and
 * parsed as a brace-wrapped group inside the comma-separated text form. M2A_PlayerDBData and
 * M2A_PlayerDBDataCache share an identical layout and differ only in the ID each constructor sets.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Wraps one PlayerDBData record; nothing follows it on the wire or in text.
	/// </summary>
	public class M2A_PlayerDBData : ProtocolBase
	{
		public PlayerDBData playerDBData;

		public M2A_PlayerDBData()
		{
			this.ID = ProtocolID.M2A_PlayerDBData;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The false argument is matched by GetProtocolBase(false) in UnpackMembers; both sides
			// must pass the same value for the nested layout to line up.
			packer.PackProtocolBase(this.playerDBData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Replaces playerDBData with the instance GetProtocolBase returns instead of filling
			// the existing one.
			this.playerDBData = Unpacker.GetProtocolBase<PlayerDBData>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// The nested record's own text is wrapped in braces so its commas stay grouped.
			// Calling this while playerDBData is null throws NullReferenceException.
			return text + "{" + this.playerDBData.ToString() + "},";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// ParseProtocol writes playerDBData through an out parameter, so the field is assigned
			// by this call even if parsing fails.
			if (!ProtocolBase.ParseProtocol<PlayerDBData>(ref p, out this.playerDBData))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Byte layout, text layout and parsing are identical to M2A_PlayerDBData; only the protocol ID
	/// set in the constructor differs.
	/// </summary>
	public class M2A_PlayerDBDataCache : ProtocolBase
	{
		public PlayerDBData playerDBData;

		public M2A_PlayerDBDataCache()
		{
			this.ID = ProtocolID.M2A_PlayerDBDataCache;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.playerDBData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.playerDBData = Unpacker.GetProtocolBase<PlayerDBData>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			return text + "{" + this.playerDBData.ToString() + "},";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseProtocol<PlayerDBData>(ref p, out this.playerDBData))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Wire layout after the base-class part: login_id as a signed 64-bit value, the nested
	/// PlayerDBData, then EndPointID as an unsigned 64-bit value.
	/// </summary>
	public class M2A_DisconnectClient : ProtocolBase
	{
		public long login_id;

		public PlayerDBData playerDBData;

		public ulong EndPointID;

		public M2A_DisconnectClient()
		{
			this.ID = ProtocolID.M2A_DisconnectClient;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			// The nested record sits between the two 64-bit values, so UnpackMembers must read it
			// in the same place or EndPointID would be read from the record's bytes.
			packer.PackProtocolBase(this.playerDBData, false);
			packer.Pack_uint64(this.EndPointID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.playerDBData = Unpacker.GetProtocolBase<PlayerDBData>(false);
			this.EndPointID = Unpacker.Get_uint64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.login_id.ToString("x") + ",";
			// The record's text is brace-wrapped between the hex login_id and the hex EndPointID.
			// A null playerDBData throws NullReferenceException here.
			text = text + "{" + this.playerDBData.ToString() + "},";
			return text + this.EndPointID.ToString("x") + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			// login_id is parsed first, then the nested record, then EndPointID, mirroring the
			// DefaultToString order.
			if (!ProtocolBase.ParseProtocol<PlayerDBData>(ref p, out this.playerDBData))
			{
				return false;
			}
			if (!ProtocolBase.ParseULong(ref p, ref this.EndPointID))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Wire layout: login_id (signed 64-bit), pInviteID (string), uPoint (unsigned 32-bit),
	/// bAddScore (boolean), each after the base-class part.
	/// </summary>
	public class M2A_TerritoryScore : ProtocolBase
	{
		public long login_id;

		/// <summary>
		/// Starts as an empty string rather than null, so a new instance has a defined value before
		/// it is packed or printed.
		/// </summary>
		public string pInviteID = string.Empty;

		public uint uPoint;

		public bool bAddScore;

		public M2A_TerritoryScore()
		{
			this.ID = ProtocolID.M2A_TerritoryScore;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			packer.Pack_string(this.pInviteID);
			// uPoint is packed as an unsigned 32-bit value, narrower than the 64-bit login_id
			// before it; UnpackMembers must use Get_uint32 at the same position.
			packer.Pack_uint32(this.uPoint);
			packer.Pack_boolean(this.bAddScore);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.pInviteID = Unpacker.Get_string();
			this.uPoint = Unpacker.Get_uint32();
			this.bAddScore = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.login_id.ToString("x") + ",";
			text = text + this.pInviteID + ",";
			text = text + this.uPoint.ToString("x") + ",";
			// Example: login_id = 1, pInviteID "x", uPoint = 10, bAddScore true and empty base
			// text produce "1,x,a,1,".
			return text + ((!this.bAddScore) ? "0," : "1,");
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pInviteID))
			{
				return false;
			}
			// The four parses run in the DefaultToString order. A failure on any of them returns
			// false with the earlier fields already overwritten.
			if (!ProtocolBase.ParseUInt(ref p, ref this.uPoint))
			{
				return false;
			}
			if (!ProtocolBase.ParseBool(ref p, ref this.bAddScore))
			{
				return false;
			}
			return true;
		}
	}
}
