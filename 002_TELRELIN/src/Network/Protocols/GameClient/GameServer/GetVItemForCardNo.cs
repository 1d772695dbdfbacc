/*
 * Defines four messages built around a card number string, each of which packs, unpacks, prints
 * and parses its fields in one fixed order after the base members. C2M_GetVItemForCardNo holds
 * only pCardno, and M2A_GetVItemForCardNo adds a 64-bit lLoginID in front of it.
 * A2M_GetVItemForCardNo returns lLoginID, a result byte, six 32-bit amounts and a rank byte.
 * M2C_GetVItemForCardNo keeps the result and the first five amounts, but in place of uCard and
 * cRank it has a nested M2C_DB_ADVENTURER_DATA record.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 获取发放第三方帐号道具
	/// </summary>
	public class C2M_GetVItemForCardNo : ProtocolBase
	{
		/// <summary>
		/// pCardno is the only member after the base. It is packed with Pack_string and printed as
		/// raw text, so a null value prints as an empty field.
		/// </summary>
		public string pCardno;



		public C2M_GetVItemForCardNo()
			: base()
		{
			ID = ProtocolID.C2M_GetVItemForCardNo;
		}

		/// <summary>
		/// With packID true, the buffer starts with the protocol ID as a 32-bit value and then
		/// pCardno; DefaultUnpack must be called with a matching unpackID.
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
			packer.Pack_string(this.pCardno);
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
			pCardno = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			s = s + pCardno + "," ;
			
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty text leaves pCardno unchanged and reports success.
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
			
			
			// pCardno is the whole payload, so this single parse decides the result.
			if (!ProtocolBase.ParseString(ref p, ref pCardno))
			{
				return false;
			}
			
			return true;
		}

		
	}


	/// <summary>
	/// 获取发放第三方帐号道具
	/// </summary>
	public class M2A_GetVItemForCardNo : ProtocolBase
	{
		/// <summary>
		/// lLoginID is placed before pCardno in both the binary and the text layouts.
		/// </summary>
		public Int64 lLoginID;
		public string pCardno;



		public M2A_GetVItemForCardNo()
			: base()
		{
			ID = ProtocolID.M2A_GetVItemForCardNo;
		}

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
			packer.Pack_int64(this.lLoginID);
			packer.Pack_string(this.pCardno);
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
			lLoginID = Unpacker.Get_int64();
			pCardno = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			// For example, lLoginID 4096 and pCardno "X1" give "1000,X1," when the base string is
			// empty.
			s = s + lLoginID.ToString("x") + "," ;
			
			s = s + pCardno + "," ;
			
			return s;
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
				int index = p.IndexOf("},");
				if (index >= 0)
				{
					p = p.Substring(index + 2);
				}
			}
			
			
			// Parsing follows the packing order, lLoginID first and then pCardno; if lLoginID
			// fails, pCardno keeps its old value.
			if (!ProtocolBase.ParseLong(ref p, ref lLoginID))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseString(ref p, ref pCardno))
			{
				return false;
			}
			
			return true;
		}

		
	}


	/// <summary>
	/// 获取发放第三方帐号道具
	/// </summary>
	public class A2M_GetVItemForCardNo : ProtocolBase
	{
		public Int64 lLoginID;
		/// <summary>
		/// cResult is packed as a single byte right after lLoginID and printed in hex.
		/// </summary>
		public byte cResult;
		/// <summary>
		/// The six amounts from uReputation to uCard are each packed as 32-bit unsigned values, in
		/// declaration order.
		/// </summary>
		public UInt32 uReputation;
		public UInt32 uCrystal;
		public UInt32 uEnergy;
		public UInt32 uExp;
		public UInt32 uPoint;
		public UInt32 uCard;
		/// <summary>
		/// cRank is the last field in every layout and has no counterpart in M2C_GetVItemForCardNo.
		/// </summary>
		public byte cRank;



		public A2M_GetVItemForCardNo()
			: base()
		{
			ID = ProtocolID.A2M_GetVItemForCardNo;
		}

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
		/// <summary>
		/// Writes the 64-bit lLoginID, the byte cResult, the six 32-bit amounts, then the byte
		/// cRank. UnpackMembers and DefaultParse must keep this exact order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lLoginID);
			packer.Pack_byte(this.cResult);
			packer.Pack_uint32(this.uReputation);
			packer.Pack_uint32(this.uCrystal);
			packer.Pack_uint32(this.uEnergy);
			packer.Pack_uint32(this.uExp);
			packer.Pack_uint32(this.uPoint);
			packer.Pack_uint32(this.uCard);
			packer.Pack_byte(this.cRank);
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
			lLoginID = Unpacker.Get_int64();
			cResult = Unpacker.Get_byte();
			uReputation = Unpacker.Get_uint32();
			uCrystal = Unpacker.Get_uint32();
			uEnergy = Unpacker.Get_uint32();
			uExp = Unpacker.Get_uint32();
			uPoint = Unpacker.Get_uint32();
			uCard = Unpacker.Get_uint32();
			cRank = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			s = s + lLoginID.ToString("x") + "," ;
			
			// Each value is written as lowercase hex with a trailing comma; for example, uCrystal
			// 1000 gives "3e8,".
			s = s + cResult.ToString("x") + "," ;
			
			s = s + uReputation.ToString("x") + "," ;
			
			s = s + uCrystal.ToString("x") + "," ;
			
			s = s + uEnergy.ToString("x") + "," ;
			
			s = s + uExp.ToString("x") + "," ;
			
			s = s + uPoint.ToString("x") + "," ;
			
			s = s + uCard.ToString("x") + "," ;
			
			s = s + cRank.ToString("x") + "," ;
			
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			
			// The base section is consumed first, so the field parsers begin at lLoginID.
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
			
			
			if (!ProtocolBase.ParseLong(ref p, ref lLoginID))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseByte(ref p, ref cResult))
			{
				return false;
			}
			
			
			// The 32-bit amounts are parsed with ParseUInt in the order they were printed. The
			// first failure returns false and leaves the remaining fields untouched.
			if (!ProtocolBase.ParseUInt(ref p, ref uReputation))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uCrystal))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uEnergy))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uExp))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uPoint))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uCard))
			{
				return false;
			}
			
			
			// cRank closes the sequence, so reaching it means all nine fields parsed.
			if (!ProtocolBase.ParseByte(ref p, ref cRank))
			{
				return false;
			}
			
			return true;
		}

		
	}


	/// <summary>
	/// 获取发放第三方帐号道具
	/// </summary>
	public class M2C_GetVItemForCardNo : ProtocolBase
	{
		public byte cResult;
		public UInt32 uReputation;
		public UInt32 uCrystal;
		public UInt32 uEnergy;
		public UInt32 uExp;
		public UInt32 uPoint;
		/// <summary>
		/// Card replaces the uCard and cRank fields of A2M_GetVItemForCardNo with a full record,
		/// packed as a nested protocol object at the end of the message.
		/// </summary>
		public M2C_DB_ADVENTURER_DATA Card;



		public M2C_GetVItemForCardNo()
			: base()
		{
			ID = ProtocolID.M2C_GetVItemForCardNo;
		}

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
		/// <summary>
		/// Writes cResult, the five 32-bit amounts, then Card through PackProtocolBase with false,
		/// which UnpackMembers mirrors with GetProtocolBase(false).
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(this.cResult);
			packer.Pack_uint32(this.uReputation);
			packer.Pack_uint32(this.uCrystal);
			packer.Pack_uint32(this.uEnergy);
			packer.Pack_uint32(this.uExp);
			packer.Pack_uint32(this.uPoint);
			packer.PackProtocolBase(this.Card, false);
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
			cResult = Unpacker.Get_byte();
			uReputation = Unpacker.Get_uint32();
			uCrystal = Unpacker.Get_uint32();
			uEnergy = Unpacker.Get_uint32();
			uExp = Unpacker.Get_uint32();
			uPoint = Unpacker.Get_uint32();
			// Card is reassigned on every unpack with the record read after the five amounts.
			Card = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			s = s + cResult.ToString("x") + "," ;
			
			s = s + uReputation.ToString("x") + "," ;
			
			s = s + uCrystal.ToString("x") + "," ;
			
			s = s + uEnergy.ToString("x") + "," ;
			
			s = s + uExp.ToString("x") + "," ;
			
			s = s + uPoint.ToString("x") + "," ;
			
			// Card must be non-null here, because ToString is called on it directly; its text is
			// wrapped as "{...},".
			s = s + "{" + Card.ToString() + "},";
			
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			
			// A leading brace means base text is present. After base.DefaultParse, the text
			// through the first "}," is skipped; if none is found, p is left as the base parser
			// returned it.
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
			
			
			// Fields are read back in the order DefaultToString writes them: cResult first, then
			// the amounts.
			if (!ProtocolBase.ParseByte(ref p, ref cResult))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uReputation))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uCrystal))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uEnergy))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uExp))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseUInt(ref p, ref uPoint))
			{
				return false;
			}
			
            // The nested record is parsed last. ParseProtocol assigns Card through its out
            // parameter whenever it returns, whether it succeeds or fails.
            if (!ProtocolBase.ParseProtocol<M2C_DB_ADVENTURER_DATA>(ref p, out Card))
			{
				return false;
			}
			
			return true;
		}

		
	}
}
