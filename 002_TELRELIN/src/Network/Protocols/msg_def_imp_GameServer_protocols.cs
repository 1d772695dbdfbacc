/*
 * Defines the messages passed between the game client and the game server. Each is a ProtocolBase
 * subclass whose constructor fixes its ProtocolID. Each class converts its public fields to bytes
 * with BinaryPacker and back with BinaryUnpacker, and also to and from a comma-separated text
 * form. In both forms the base-class members come first and the class's own fields follow in a
 * fixed order, which the read side has to mirror exactly. DefaultPack fills Data from the fields;
 * DefaultUnpack fills the fields and UnpackedIndex from a byte array.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			// id: ProtocolID.C2M_UpdateHeroFeeling
			public class C2M_UpdateHeroFeeling : ProtocolBase
			{
				/// <summary>
				/// These fields are the message payload. PackMembers writes them and UnpackMembers
				/// reads them in declaration order, so reordering or inserting a field means
				/// editing both methods together. It also breaks exchange with any peer still using
				/// the old layout.
				/// </summary>
				public long lHeroUniqueID;
				public ushort wHeroFeeling;
				public long lUpdateTime;
				public byte cType;
				public ushort wAddPoint;

				/// <summary>
				/// Stamps the protocol ID so that DefaultPack has it to prefix when packID is true.
				/// </summary>
				public C2M_UpdateHeroFeeling()
				{
					ID = ProtocolID.C2M_UpdateHeroFeeling;
				}

				/// <summary>
				/// Builds a fresh packer on every call, so Data reflects only the current field
				/// values. When packID is true the 32-bit ID goes first, and the receiver must then
				/// unpack with unpackID true to stay aligned.
				/// </summary>
				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					// Data is replaced, not appended to. After changing a field, call DefaultPack
					// again before the bytes are used.
					this.Data = Packer.GetBuffer();
				}

                /// <summary>
                /// Base members are written first so that a subclass payload always follows
                /// whatever the base class packs. By the widths in the method names, this adds 8 +
                /// 2 + 8 + 2 + 2 = 22 bytes after the base part (a byte goes out as 2).
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    packer.Pack_int64(lHeroUniqueID);
                    packer.Pack_uint16(wHeroFeeling);
                    packer.Pack_int64(lUpdateTime);
                    packer.Pack_byte(cType);
                    packer.Pack_uint16(wAddPoint);
                }

				/// <summary>
				/// The unpackID flag must match how the bytes were packed. Reading an ID that isn't
				/// there, or skipping one that is, shifts every later field by the ID's four bytes.
				/// When the flag is true, the ID read here overwrites the one set by the
				/// constructor.
				/// </summary>
				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					// UnpackedIndex keeps the reader position after the last field, so a caller
					// can tell how much of UnpackData this message consumed.
					UnpackedIndex = Unpacker.Index;
				}
				
				/// <summary>
				/// Reads the base members first, then the 64-bit id, 16-bit feeling, 64-bit time,
				/// byte and 16-bit points, the same sequence PackMembers writes.
				/// </summary>
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					lHeroUniqueID = Unpacker.Get_int64();
					wHeroFeeling = Unpacker.Get_uint16();
					lUpdateTime = Unpacker.Get_int64();
					cType = Unpacker.Get_byte();
					wAddPoint = Unpacker.Get_uint16();
				}

				/// <summary>
				/// Builds a text form: the base part wrapped as {base}, only when it is non-empty,
				/// then each field in lowercase hex with a trailing comma. Example with an empty
				/// base: id 255, feeling 10, time 0, type 1, points 16 gives ff,a,0,1,10,.
				/// </summary>
				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// A negative long prints as its 16-digit two's-complement hex, so -1 becomes
					// ffffffffffffffff.
					ret += lHeroUniqueID.ToString("x");
					ret += ",";
					ret += wHeroFeeling.ToString("x");
					ret += ",";
					ret += lUpdateTime.ToString("x");
					ret += ",";
					ret += cType.ToString("x");
					ret += ",";
					ret += wAddPoint.ToString("x");
					ret += ",";
					return ret;				
				}
				
				/// <summary>
				/// Reads the DefaultToString form back, consuming p from the front through ref. An
				/// empty string returns true without touching any field, so the fields keep
				/// whatever values they held before.
				/// </summary>
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					// A leading brace marks the base part. The brace is dropped, the base class
					// parses its own fields from p, and then everything through the first "}," is
					// cut away.
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						// If no "}," remains, p is left where the base parse stopped, and this
						// class's fields are parsed from there.
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// Each helper consumes one value from p. The first failure returns false at
					// once, but fields parsed before it have already been overwritten.
					if (!ParseLong(ref p, ref lHeroUniqueID)) {
						return false;
					}
					
					if (!ParseUShort(ref p, ref wHeroFeeling)) {
						return false;
					}
					
					if (!ParseLong(ref p, ref lUpdateTime)) {
						return false;
					}
					
					if (!ParseByte(ref p, ref cType)) {
						return false;
					}
					
					if (!ParseUShort(ref p, ref wAddPoint)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_UpdateHeroFeeling

			// id: ProtocolID.C2M_SendMail
			public class C2M_SendMail : ProtocolBase
			{
				/// <summary>
				/// Receiver and content travel as two strings in this order. Both start null until
				/// assigned or unpacked.
				/// </summary>
				public string pReceiver;
				public string pContent;

				public C2M_SendMail()
				{
					ID = ProtocolID.C2M_SendMail;
				}

				/// <summary>
				/// Same packing flow as every class here: optional 32-bit ID, then base members,
				/// then the two strings.
				/// </summary>
				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    packer.Pack_string(pReceiver);
                    packer.Pack_string(pContent);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				/// <summary>
				/// The receiver is read before the content. Get_string must consume exactly what
				/// Pack_string wrote, or the content is read from the wrong place.
				/// </summary>
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					pReceiver = Unpacker.Get_string();
					pContent = Unpacker.Get_string();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// Strings go into the text form verbatim rather than in hex. Receiver "a" and
					// content "b" with an empty base print as a,b,.
					ret += pReceiver;
					ret += ",";
					ret += pContent;
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// ParseString takes the receiver first and the content second, the order
					// DefaultToString writes them.
					if (!ParseString(ref p, ref pReceiver)) {
						return false;
					}
					
					if (!ParseString(ref p, ref pContent)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_SendMail

			// id: ProtocolID.C2M_UpdateMail
			public class C2M_UpdateMail : ProtocolBase
			{
				/// <summary>
				/// Names a mail by a 64-bit id, with a 32-bit flag word and a one-byte type. On the
				/// wire the order is id, flag, type.
				/// </summary>
				public long lUniqID;
				public uint uFlag;
				public byte cType;

				public C2M_UpdateMail()
				{
					ID = ProtocolID.C2M_UpdateMail;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                /// <summary>
                /// Writes 64-bit, then 32-bit, then byte values after the base members.
                /// UnpackMembers reads the same widths in the same order.
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    packer.Pack_int64(lUniqID);
                    packer.Pack_uint32(uFlag);
                    packer.Pack_byte(cType);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					lUniqID = Unpacker.Get_int64();
					uFlag = Unpacker.Get_uint32();
					cType = Unpacker.Get_byte();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// Example with an empty base: id 4096, flag 3, type 0 prints as 1000,3,0,.
					ret += lUniqID.ToString("x");
					ret += ",";
					ret += uFlag.ToString("x");
					ret += ",";
					ret += cType.ToString("x");
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// Parses in the write order. If the id fails, the flag and type are left
					// untouched.
					if (!ParseLong(ref p, ref lUniqID)) {
						return false;
					}
					
					if (!ParseUInt(ref p, ref uFlag)) {
						return false;
					}
					
					if (!ParseByte(ref p, ref cType)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_UpdateMail

			// id: ProtocolID.C2M_DeleteCheckMail
			public class C2M_DeleteCheckMail : ProtocolBase
			{
				/// <summary>
				/// An array of 64-bit ids with no initializer, so it stays null until assigned or
				/// unpacked.
				/// </summary>
				public long[] lUniqID;

				public C2M_DeleteCheckMail()
				{
					ID = ProtocolID.C2M_DeleteCheckMail;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // The whole array is packed as one member. Its length and element encoding are
                    // up to BinaryPacker, and GetArray_int64 has to read it back from the same
                    // position.
                    packer.PackArray(lUniqID);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					// The field takes whatever GetArray_int64 returns, replacing any earlier array
					// reference.
					lUniqID = Unpacker.GetArray_int64();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// ArrayToString renders the entire array as one item before the single
					// trailing comma.
					ret += ArrayToString(lUniqID);
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// ParseArray takes the field as out, so C# requires it to assign lUniqID
					// before returning, whatever result it reports.
					if (!ParseArray(ref p, out lUniqID)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_DeleteCheckMail

			// id: ProtocolID.C2M_CheckReceiver
			public class C2M_CheckReceiver : ProtocolBase
			{
				/// <summary>
				/// A single string, the only payload after the base members.
				/// </summary>
				public string pReceiver;

				public C2M_CheckReceiver()
				{
					ID = ProtocolID.C2M_CheckReceiver;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // The lone string follows the base members, so the message's length depends
                    // only on the base part and this name.
                    packer.Pack_string(pReceiver);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					pReceiver = Unpacker.Get_string();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// The name is appended as-is, so "abc" with an empty base prints as abc,.
					ret += pReceiver;
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// A failure here returns false, but the base part may already have been parsed
					// into the base fields.
					if (!ParseString(ref p, ref pReceiver)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_CheckReceiver

			// id: ProtocolID.M2C_CheckReceiver
			public class M2C_CheckReceiver : ProtocolBase
			{
				/// <summary>
				/// A single boolean, written with Pack_boolean and read back with Get_boolean.
				/// </summary>
				public bool bExist;

				public M2C_CheckReceiver()
				{
					ID = ProtocolID.M2C_CheckReceiver;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // Writes the boolean after the base members. Its width on the wire is up to
                    // BinaryPacker.
                    packer.Pack_boolean(bExist);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					bExist = Unpacker.Get_boolean();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// The text form writes 1 or 0 rather than True or False, so true with an empty
					// base prints as 1,.
					ret += (bExist == true ? "1" : "0");
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// ParseBool reads the value back from the text form. If it fails, bExist keeps
					// its earlier value unless the helper assigned it.
					if (!ParseBool(ref p, ref bExist)) {
						return false;
					}
					
					return true;
				}
			} // end of M2C_CheckReceiver

			// id: ProtocolID.C2M_CheckReceiverEx
			public class C2M_CheckReceiverEx : ProtocolBase
			{
				/// <summary>
				/// A single name string, the only field this class adds.
				/// </summary>
				public string pTalkToName;

				public C2M_CheckReceiverEx()
				{
					ID = ProtocolID.C2M_CheckReceiverEx;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // Packed with Pack_string, and read back in the same position by Get_string.
                    packer.Pack_string(pTalkToName);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					pTalkToName = Unpacker.Get_string();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// Appended without formatting, followed by the field separator.
					ret += pTalkToName;
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// The only field to parse once any base part has been cut away.
					if (!ParseString(ref p, ref pTalkToName)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_CheckReceiverEx

			// id: ProtocolID.M2C_CheckReceiverEx
			public class M2C_CheckReceiverEx : ProtocolBase
			{
				/// <summary>
				/// A single boolean, printed in the text form as 1 or 0.
				/// </summary>
				public bool bOnline;

				public M2C_CheckReceiverEx()
				{
					ID = ProtocolID.M2C_CheckReceiverEx;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // Written after the base members, exactly like bExist in M2C_CheckReceiver.
                    packer.Pack_boolean(bOnline);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					bOnline = Unpacker.Get_boolean();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// false with an empty base prints as 0,.
					ret += (bOnline == true ? "1" : "0");
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// ParseBool consumes one value. Anything after it in p stays for the caller.
					if (!ParseBool(ref p, ref bOnline)) {
						return false;
					}
					
					return true;
				}
			} // end of M2C_CheckReceiverEx

			// id: ProtocolID.C2M_ModifyFlag
			public class C2M_ModifyFlag : ProtocolBase
			{
				/// <summary>
				/// Ten single-bit masks from 0x0001 to 0x0200, each a distinct power of two, so any
				/// set of them can be combined with | into one uint without overlap.
				/// </summary>
				public const uint FLAG_INVITE = (uint)0x0001;
				public const uint FLAG_TUTORIAL_SUMMARY = (uint)0x0002;
				public const uint FLAG_TUTORIAL_EXPLORE = (uint)0x0004;
				public const uint FLAG_TUTORIAL_PECUCHANGE = (uint)0x0008;
				public const uint FLAG_TUTORIAL_SKILLCOMBINE = (uint)0x0010;
				public const uint FLAG_TUTORIAL_PVP = (uint)0x0020;
				public const uint FLAG_TUTORIAL_SAVE1 = (uint)0x0040;
				public const uint FLAG_TUTORIAL_SAVE2 = (uint)0x0080;
				public const uint FLAG_TUTORIAL_SAVE3 = (uint)0x0100;
				public const uint FLAG_TUTORIAL_SAVE4 = (uint)0x0200;
				/// <summary>
				/// add and del are plain uint bit masks, for example built from the constants
				/// above. This class carries them as they are and does not check which bits are
				/// set.
				/// </summary>
				public uint add;
				public uint del;

				public C2M_ModifyFlag()
				{
					ID = ProtocolID.C2M_ModifyFlag;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // add is written before del, and UnpackMembers reads them in that order.
                    // Swapping one side would silently swap the two masks.
                    packer.Pack_uint32(add);
                    packer.Pack_uint32(del);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					add = Unpacker.Get_uint32();
					del = Unpacker.Get_uint32();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// Example with an empty base: add = FLAG_INVITE | FLAG_TUTORIAL_PVP = 0x21
					// prints as 21, and del = FLAG_TUTORIAL_SAVE4 = 0x200 prints as 200, giving
					// 21,200,.
					ret += add.ToString("x");
					ret += ",";
					ret += del.ToString("x");
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// add is parsed first to match the text order. If it fails, del is not
					// touched.
					if (!ParseUInt(ref p, ref add)) {
						return false;
					}
					
					if (!ParseUInt(ref p, ref del)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_ModifyFlag

			// id: ProtocolID.M2C_ModifyFlag
			public class M2C_ModifyFlag : ProtocolBase
			{
				/// <summary>
				/// A single 32-bit flag word, written and read after the base members.
				/// </summary>
				public uint flag;

				public M2C_ModifyFlag()
				{
					ID = ProtocolID.M2C_ModifyFlag;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    packer.Pack_uint32(flag);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					flag = Unpacker.Get_uint32();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// Printed in lowercase hex, so 0x3F becomes 3f.
					ret += flag.ToString("x");
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// The only field here. An empty p returns true earlier without reaching it.
					if (!ParseUInt(ref p, ref flag)) {
						return false;
					}
					
					return true;
				}
			} // end of M2C_ModifyFlag

			// id: ProtocolID.C2M_HeroSelToAdv
			public class C2M_HeroSelToAdv : ProtocolBase
			{
				/// <summary>
				/// A map id plus an array of 64-bit ids. uniqID has no initializer and is null
				/// until assigned or unpacked.
				/// </summary>
				public uint uMapID;
				public long[] uniqID;

				public C2M_HeroSelToAdv()
				{
					ID = ProtocolID.C2M_HeroSelToAdv;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // The fixed-width map id is written before the array, and UnpackMembers reads
                    // them in that order.
                    packer.Pack_uint32(uMapID);
                    packer.PackArray(uniqID);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					uMapID = Unpacker.Get_uint32();
					uniqID = Unpacker.GetArray_int64();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// Map id 12 with an empty base starts the string as c, and the array follows
					// as a single item.
					ret += uMapID.ToString("x");
					ret += ",";
					ret += ArrayToString(uniqID);
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// The map id is parsed before the array, mirroring DefaultToString.
					if (!ParseUInt(ref p, ref uMapID)) {
						return false;
					}
					
					// The out parameter forces ParseArray to assign uniqID before returning,
					// whatever result it reports.
					if (!ParseArray(ref p, out uniqID)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_HeroSelToAdv

			// id: ProtocolID.M2C_HeroSelToAdv
			public class M2C_HeroSelToAdv : ProtocolBase
			{
				/// <summary>
				/// Here the array comes first and the two fixed-width fields follow it, the reverse
				/// of the request's layout. Reading ladvBackTime and uMapID correctly depends on
				/// GetArray_int64 consuming exactly what PackArray wrote.
				/// </summary>
				public long[] heroInAdvID;
				public long ladvBackTime;
				public uint uMapID;

				public M2C_HeroSelToAdv()
				{
					ID = ProtocolID.M2C_HeroSelToAdv;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // Write order: the array, then the 64-bit time, then the 32-bit map id. The
                    // read side repeats it.
                    packer.PackArray(heroInAdvID);
                    packer.Pack_int64(ladvBackTime);
                    packer.Pack_uint32(uMapID);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					// If the array read goes wrong, the time and map id are taken from misaligned
					// bytes.
					heroInAdvID = Unpacker.GetArray_int64();
					ladvBackTime = Unpacker.Get_int64();
					uMapID = Unpacker.Get_uint32();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// The array prints first, then the time and map id in hex, each with a
					// trailing comma.
					ret += ArrayToString(heroInAdvID);
					ret += ",";
					ret += ladvBackTime.ToString("x");
					ret += ",";
					ret += uMapID.ToString("x");
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// The array parses first, so a failure there leaves ladvBackTime and uMapID
					// untouched.
					if (!ParseArray(ref p, out heroInAdvID)) {
						return false;
					}
					
					if (!ParseLong(ref p, ref ladvBackTime)) {
						return false;
					}
					
					if (!ParseUInt(ref p, ref uMapID)) {
						return false;
					}
					
					return true;
				}
			} // end of M2C_HeroSelToAdv

			// id: ProtocolID.C2M_AdvQuickFinish
			public class C2M_AdvQuickFinish : ProtocolBase
			{
				public const uint MALLITEM = (uint)0x0000;
				/// <summary>
				/// A single 64-bit id packed with Pack_int64 after the base members.
				/// </summary>
				public long lheroInAdvID;

				public C2M_AdvQuickFinish()
				{
					ID = ProtocolID.C2M_AdvQuickFinish;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // Only one field, so the payload is the base members plus this one 64-bit
                    // value.
                    packer.Pack_int64(lheroInAdvID);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					lheroInAdvID = Unpacker.Get_int64();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// A negative id prints in two's complement, so -1 gives ffffffffffffffff.
					ret += lheroInAdvID.ToString("x");
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// ParseLong consumes the single id from whatever remains of p.
					if (!ParseLong(ref p, ref lheroInAdvID)) {
						return false;
					}
					
					return true;
				}
			} // end of C2M_AdvQuickFinish

			// id: ProtocolID.M2C_AdvFinish
			public class M2C_AdvFinish : ProtocolBase
			{
				/// <summary>
				/// A single 64-bit id, with the same layout as C2M_AdvQuickFinish's lheroInAdvID.
				/// </summary>
				public long heroInAdvID;

				public M2C_AdvFinish()
				{
					ID = ProtocolID.M2C_AdvFinish;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // Written after the base members. Get_int64 reads it back from the same
                    // position.
                    packer.Pack_int64(heroInAdvID);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					heroInAdvID = Unpacker.Get_int64();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// An id of 256 with an empty base prints as 100,.
					ret += heroInAdvID.ToString("x");
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// Returns false if ParseLong cannot take a value from p.
					if (!ParseLong(ref p, ref heroInAdvID)) {
						return false;
					}
					
					return true;
				}
			} // end of M2C_AdvFinish

			// id: ProtocolID.C2M_InAppBilling
			public class C2M_InAppBilling : ProtocolBase
			{
				#region Member fields
				/// <summary>
				/// Both arrays start empty rather than null, so a fresh instance already has arrays
				/// to pack and print. Their lengths are independent of each other.
				/// </summary>
				public string[] pJson = new string[0];
				public string[] pSignature = new string[0];
				#endregion Member fields

				#region Methods
				public C2M_InAppBilling()
				{
					ID = ProtocolID.C2M_InAppBilling;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // pJson is written before pSignature. The two are separate arrays, each
                    // encoded by PackArray.
                    packer.PackArray(pJson);
                    packer.PackArray(pSignature);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					// Unpacking replaces the initial empty arrays with whatever GetArray_string
					// returns, in the write order.
					pJson = Unpacker.GetArray_string();
					pSignature = Unpacker.GetArray_string();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// Each array is rendered by ArrayToString as a single item, followed by a
					// comma.
					ret += ArrayToString(pJson);
					ret += ",";
					ret += ArrayToString(pSignature);
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// ParseArray assigns through out, so pJson is overwritten even when it returns
					// false. pSignature is then not reached.
					if (!ParseArray(ref p, out pJson)) {
						return false;
					}
					
					if (!ParseArray(ref p, out pSignature)) {
						return false;
					}
					
					return true;
				}
				#endregion Methods
			} // end of C2M_InAppBilling

			// id: ProtocolID.M2C_InAppBilling
			public class M2C_InAppBilling : ProtocolBase
			{
				#region Member fields
				/// <summary>
				/// Starts as an empty array, so packing a new instance writes an empty array.
				/// </summary>
				public string[] pToken = new string[0];
				#endregion Member fields

				#region Methods
				public M2C_InAppBilling()
				{
					ID = ProtocolID.M2C_InAppBilling;
				}

				public override void DefaultPack(bool packID)
				{
					var Packer = new BinaryPacker();
					if (packID)
						Packer.PackU32((uint)ID);
					PackMembers(ref Packer);
					this.Data = Packer.GetBuffer();
				}

                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // The only field added after the base members.
                    packer.PackArray(pToken);
                }

				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					var Unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
						ID = (ProtocolID)Unpacker.GetU32();
					UnpackMembers(ref Unpacker);
					UnpackedIndex = Unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					// Replaces the initial empty array with the unpacked one.
					pToken = Unpacker.GetArray_string();
				}

				public override string DefaultToString()
				{
					string ret = base.DefaultToString();
					if (ret != string.Empty) {
						ret = "{" + ret + "},";
					}

					// A single array item followed by the field separator.
					ret += ArrayToString(pToken);
					ret += ",";
					return ret;				
				}
				
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty) {
						return true;					
					}
					
					if (p[0] == '{') {
						p = p.Substring(1);
						if (!base.DefaultParse(ref p)) {
							return false;
						}
						int Index = p.IndexOf("},");
						if (Index >= 0) {
							p = p.Substring(Index + 2);						
						}
					}
					
					// The out parameter means pToken is assigned on every path that reaches this
					// call.
					if (!ParseArray(ref p, out pToken)) {
						return false;
					}
					
					return true;
				}
				#endregion Methods
			} // end of M2C_InAppBilling
		} // end of namespace GameServer
	} // end of namespace GameClient
} // end of namespace Protocols
