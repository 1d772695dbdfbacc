/*
 * Defines four account-lock messages, each of which packs, unpacks, prints and parses its fields
 * in one fixed order after the base members. C2M_AccountLock holds a lock type and a lock ID.
 * M2A_AccountLock carries the same two fields, preceded by a 64-bit lLoginID. A2M_AccountLock
 * pairs lLoginID and the lock type with a result string, and M2C_AccountLock carries the lock type
 * and the result without the login ID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 帐号锁定
	/// </summary>
	public class C2M_AccountLock : ProtocolBase
	{
		public byte cLockType;
		/// <summary>
		/// This string is appended raw in the text form, so a null value prints as an empty field.
		/// </summary>
		public string pLockID;



		public C2M_AccountLock()
			: base()
		{
			ID = ProtocolID.C2M_AccountLock;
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
		/// Writes cLockType and then pLockID. UnpackMembers and DefaultParse read them in this same
		/// order, so any new field must be added in all three places.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(this.cLockType);
			packer.Pack_string(this.pLockID);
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
			cLockType = Unpacker.Get_byte();
			pLockID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			// For example, cLockType 2 and pLockID "abc" with no base text produce "2,abc,".
			s = s + cLockType.ToString("x") + "," ;
			
			s = s + pLockID + "," ;
			
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty input counts as success and leaves cLockType and pLockID unchanged.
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
			
			
			if (!ProtocolBase.ParseByte(ref p, ref cLockType))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseString(ref p, ref pLockID))
			{
				return false;
			}
			
			return true;
		}

		
	}


	/// <summary>
	/// 帐号锁定
	/// </summary>
	public class M2A_AccountLock : ProtocolBase
	{
		/// <summary>
		/// lLoginID leads the packed layout, so it is the first value read after the base members.
		/// </summary>
		public Int64 lLoginID;
		public byte cLockType;
		public string pLockID;



		public M2A_AccountLock()
			: base()
		{
			ID = ProtocolID.M2A_AccountLock;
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
		/// Layout after the base members: a 64-bit lLoginID, one byte for cLockType, then pLockID
		/// as written by Pack_string.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lLoginID);
			packer.Pack_byte(this.cLockType);
			packer.Pack_string(this.pLockID);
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
			cLockType = Unpacker.Get_byte();
			pLockID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			// lLoginID 300 prints as "12c", because ToString("x") gives lowercase hex; a negative
			// value prints in two's-complement form, so -1 becomes "ffffffffffffffff".
			s = s + lLoginID.ToString("x") + "," ;
			
			s = s + cLockType.ToString("x") + "," ;
			
			s = s + pLockID + "," ;
			
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			
			// The base part is parsed first, then the text up to and including the first "}," is
			// dropped, so the field parsers start at lLoginID.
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
			
			
			// Each parser consumes its field from p. Any failure stops parsing, and the later
			// fields keep their earlier values.
			if (!ProtocolBase.ParseLong(ref p, ref lLoginID))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseByte(ref p, ref cLockType))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseString(ref p, ref pLockID))
			{
				return false;
			}
			
			return true;
		}

		
	}


	/// <summary>
	/// 帐号锁定
	/// </summary>
	public class A2M_AccountLock : ProtocolBase
	{
		public Int64 lLoginID;
		public byte cLockType;
		/// <summary>
		/// pResult sits where pLockID sits in M2A_AccountLock, right after cLockType.
		/// </summary>
		public string pResult;



		public A2M_AccountLock()
			: base()
		{
			ID = ProtocolID.A2M_AccountLock;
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
		/// The order here is lLoginID, cLockType, pResult. UnpackMembers reads in the same order,
		/// and a mismatch would shift every field that follows.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lLoginID);
			packer.Pack_byte(this.cLockType);
			packer.Pack_string(this.pResult);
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
			cLockType = Unpacker.Get_byte();
			pResult = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			s = s + lLoginID.ToString("x") + "," ;
			
			s = s + cLockType.ToString("x") + "," ;
			
			s = s + pResult + "," ;
			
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
			
			
			// Fields are parsed in the order DefaultToString writes them: login ID, lock type,
			// then result.
			if (!ProtocolBase.ParseLong(ref p, ref lLoginID))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseByte(ref p, ref cLockType))
			{
				return false;
			}
			
			
			if (!ProtocolBase.ParseString(ref p, ref pResult))
			{
				return false;
			}
			
			return true;
		}

		
	}


	/// <summary>
	/// 帐号锁定
	/// </summary>
	public class M2C_AccountLock : ProtocolBase
	{
		/// <summary>
		/// cLockType matches the one in A2M_AccountLock, but this message has no lLoginID before
		/// it.
		/// </summary>
		public byte cLockType;
		public string pResult;



		public M2C_AccountLock()
			: base()
		{
			ID = ProtocolID.M2C_AccountLock;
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
		/// After the base members the layout is one byte for cLockType followed by pResult. Because
		/// lLoginID is absent, this layout differs from A2M_AccountLock, and bytes from one cannot
		/// be unpacked as the other.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(this.cLockType);
			packer.Pack_string(this.pResult);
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
			cLockType = Unpacker.Get_byte();
			pResult = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "}," ;
			}
			
			// cLockType 15 prints as "f"; with an empty base string and pResult "ok", the whole
			// text is "f,ok,".
			s = s + cLockType.ToString("x") + "," ;
			
			s = s + pResult + "," ;
			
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
			
			
			if (!ProtocolBase.ParseByte(ref p, ref cLockType))
			{
				return false;
			}
			
			
			// pResult is the last field, so success here means the whole message parsed.
			if (!ProtocolBase.ParseString(ref p, ref pResult))
			{
				return false;
			}
			
			return true;
		}

		
	}
}
