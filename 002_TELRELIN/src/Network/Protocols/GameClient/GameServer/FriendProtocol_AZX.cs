/*
 * Friend-search, friend-request and friend-record messages, each a ProtocolBase subclass that
 * holds its fields as public members and converts them to and from two forms. DefaultPack builds
 * the binary form: it can put the ProtocolID first as a 32-bit value, then calls PackMembers.
 * DefaultUnpack and UnpackMembers read that form back in the same field order. DefaultToString
 * writes a comma-terminated text list, with hex for integers, 1 or 0 for booleans and braces
 * around nested messages, and DefaultParse reads it back field by field. Base members come first
 * in every form, so a new field needs matching edits in all four member methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries one search string, pInviteId. In the binary body it comes right after the base
    /// members.
    /// </summary>
    public class C2M_FriendIDSearch : ProtocolBase
    {
        /// <summary>
        /// Written as it is in the text form, followed by a comma.
        /// </summary>
        public string pInviteId;

        public C2M_FriendIDSearch()
        {
            // Set at construction so that DefaultPack(true) has a value to write. DefaultUnpack
            // with unpackID true overwrites it with whatever the buffer holds.
            ID = ProtocolID.C2M_FriendIDSearch;
        }

        /// <summary>
        /// Serializes into a fresh BinaryPacker and replaces Data with its buffer. packID decides
        /// whether a 32-bit ID comes before the body or the body starts directly with the base
        /// members.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            // PackMembers is virtual, so this call also writes the members of any subclass that
            // overrides it.
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// This order is the wire contract: base members, then pInviteId. UnpackMembers must read
        /// in the same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pInviteId);
        }

        /// <summary>
        /// Builds a BinaryUnpacker over UnpackData. unpackID must match the packID used when the
        /// buffer was written, otherwise ID and member bytes are read in the wrong places.
        /// </summary>
        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Records the unpacker's Index after the last member, so a caller can tell how much of
            // UnpackData this message used.
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Mirror of PackMembers: base members first, then the string.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pInviteId = Unpacker.Get_string();
        }

        /// <summary>
        /// Example: with empty base text and pInviteId "abc" the result is "abc,". With base text B
        /// it is "{B},abc,".
        /// </summary>
        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            // Base text is wrapped as {…}, only when it is non-empty, so a message with no base
            // text starts straight with its own fields.
            if (str != String.Empty) str = '{' + str + "},";
            str = str + pInviteId + ','; 
            return str;
        }

        /// <summary>
        /// p is passed by reference to each Parse helper, so the remaining text carries from one
        /// field to the next. The method returns false at the first field that fails, and fields
        /// read before it keep their new values.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            // Empty input succeeds without touching any field, so the object keeps its current
            // values.
            if (p == String.Empty) return true;
            // A leading brace marks base-class text in the form DefaultToString writes. The brace
            // is dropped before base.DefaultParse reads that text.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // Skips past the first "}," that follows. For "{B},abc," the text left is "abc,".
                // If no "}," is found, p stays as base.DefaultParse left it.
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // Reads pInviteId from whatever text remains.
            if (!ParseString(ref p, ref pInviteId)) return false;
            return true;
        }
    }

    /// <summary>
    /// Search result: IsFind, then a nested PlayerDBData message, both after the base members.
    /// </summary>
    public class M2C_FriendIDSearch : ProtocolBase
    {
        public Boolean IsFind;
        /// <summary>
        /// Nested message written inside this message's body by PackProtocolBase and rebuilt by
        /// GetProtocolBase.
        /// </summary>
        public PlayerDBData foundData;

        public M2C_FriendIDSearch()
        {
            ID = ProtocolID.M2C_FriendIDSearch;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            // Only PackMembers differs between the classes; this packing path is the same
            // everywhere.
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_boolean(IsFind);
            // Packs foundData with false as the flag, the same value UnpackMembers passes to
            // GetProtocolBase. Keep the two flags equal.
            packer.PackProtocolBase(foundData, false);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            IsFind = Unpacker.Get_boolean();
            // Read after IsFind, matching PackMembers. GetProtocolBase<PlayerDBData> creates the
            // nested record.
            foundData = Unpacker.GetProtocolBase<PlayerDBData>(false);
        }

        /// <summary>
        /// Example: with empty base text, IsFind true and foundData printing as D, the result is
        /// "1,{D},".
        /// </summary>
        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            str = str + (IsFind ? "1," : "0,");
            // The nested record's own ToString output is wrapped as {…}, in the same way as
            // base-class text.
            str = str + '{' + foundData.ToString() + "},";
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // ParseBool reads the field that DefaultToString wrote as 1 or 0.
            if (!ParseBool(ref p, ref IsFind)) return false;
            // ParseProtocol assigns foundData through an out parameter, so the field is replaced
            // even when this call returns false.
            if (!ParseProtocol(ref p, out foundData)) return false;
            return true;
        }
    }

    /// <summary>
    /// Same search string as C2M_FriendIDSearch, preceded by login_id and EndPointID. Binary order
    /// is login_id, EndPointID, pInviteId.
    /// </summary>
    public class M2A_FriendIDSearch : ProtocolBase
    {
        /// <summary>
        /// login_id is signed and EndPointID is unsigned, and each uses its matching 64-bit helper.
        /// Changing either type also means changing Pack_int64 or Pack_uint64, Get_int64 or
        /// Get_uint64, and ParseLong or ParseULong.
        /// </summary>
        public Int64 login_id;
        public UInt64 EndPointID;
        public String pInviteId;

        public M2A_FriendIDSearch()
        {
            ID = ProtocolID.M2A_FriendIDSearch;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.Pack_string(pInviteId);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the two 64-bit identifiers before the string, in pack order.
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            pInviteId = Unpacker.Get_string();
        }

        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            // Lowercase hex with no prefix: login_id 255 becomes "ff,". A negative value prints as
            // its 64-bit two's-complement hex, so -1 becomes "ffffffffffffffff,".
            str = str + (login_id).ToString("x") + ',';
            // Same hex format: EndPointID 4096 gives "1000,".
            str = str + (EndPointID).ToString("x") + ','; 
            str = str + pInviteId + ','; 
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // Text fields are read in the order DefaultToString wrote them: login_id, EndPointID,
            // then pInviteId.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseULong(ref p, ref EndPointID)) return false;
            if (!ParseString(ref p, ref pInviteId)) return false;
            return true;
        }
    }

    /// <summary>
    /// Combines the two identifiers of M2A_FriendIDSearch with the result fields IsFind and
    /// foundData of M2C_FriendIDSearch.
    /// </summary>
    public class A2M_FriendIDSearch : ProtocolBase
    {
        public Int64 login_id;
        public UInt64 EndPointID;
        public Boolean IsFind;
        public PlayerDBData foundData;

        public A2M_FriendIDSearch()
        {
            ID = ProtocolID.A2M_FriendIDSearch;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Binary order is base, login_id, EndPointID, IsFind, foundData, and UnpackMembers
            // reads the same sequence.
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.Pack_boolean(IsFind);
            // The false flag here matches the one passed to GetProtocolBase when unpacking.
            packer.PackProtocolBase(foundData, false);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            IsFind = Unpacker.Get_boolean();
            // Read last, so the unpacker's Index after this call is what DefaultUnpack stores in
            // UnpackedIndex.
            foundData = Unpacker.GetProtocolBase<PlayerDBData>(false);
        }

        /// <summary>
        /// Example: with empty base text, login_id 10, EndPointID 2, IsFind false and foundData
        /// printing as D, the result is "a,2,0,{D},".
        /// </summary>
        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            str = str + (login_id).ToString("x") + ',';
            str = str + (EndPointID).ToString("x") + ','; 
            str = str + (IsFind ? "1," : "0,");
            str = str + '{' + foundData.ToString() + "},";
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // The sequence follows DefaultToString, and it stops at the first field that fails.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseULong(ref p, ref EndPointID)) return false;
            if (!ParseBool(ref p, ref IsFind)) return false;
            // foundData is replaced through the out parameter even if parsing it fails.
            if (!ParseProtocol(ref p, out foundData)) return false;
            return true;
        }
    }

    /// <summary>
    /// Friend request holding three strings, a byte level and invite_leader as a plain Int64.
    /// A2M_AddFriendApply carries a nested Leader message in that position instead.
    /// </summary>
    public class C2M_AddFriendApply : ProtocolBase
    {
        public String invite_id;
        public String invitee_id;
        public String invite_name;
        /// <summary>
        /// A byte, so only 0 to 255 fit. An int needs a cast to byte before assignment.
        /// </summary>
        public byte invite_level;
        public Int64 invite_leader;

        public C2M_AddFriendApply()
        {
            ID = ProtocolID.C2M_AddFriendApply;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Binary order is invite_id, invitee_id, invite_name, invite_level, invite_leader, after
        /// the base members.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(invite_id);
            packer.Pack_string(invitee_id);
            packer.Pack_string(invite_name);
            // One byte on the wire through Pack_byte, read back with Get_byte at the same
            // position.
            packer.Pack_byte(invite_level);
            packer.Pack_int64(invite_leader);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            invite_id = Unpacker.Get_string();
            invitee_id = Unpacker.Get_string();
            invite_name = Unpacker.Get_string();
            invite_level = Unpacker.Get_byte();
            invite_leader = Unpacker.Get_int64();
        }

        /// <summary>
        /// Example: with empty base text, strings "a", "b", "n", level 20 and invite_leader 300,
        /// the result is "a,b,n,14,12c,".
        /// </summary>
        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            str = str + invite_id + ','; 
            str = str + invitee_id + ','; 
            str = str + invite_name + ','; 
            // The byte is written in hex, so level 20 appears as "14", not "20".
            str = str + (invite_level).ToString("x") + ',';
            str = str + (invite_leader).ToString("x") + ',';
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // Parse order matches the text order above, three strings first.
            if (!ParseString(ref p, ref invite_id)) return false;
            if (!ParseString(ref p, ref invitee_id)) return false;
            if (!ParseString(ref p, ref invite_name)) return false;
            // ParseByte reads the text that (invite_level).ToString("x") produced.
            if (!ParseByte(ref p, ref invite_level)) return false;
            if (!ParseLong(ref p, ref invite_leader)) return false;
            return true;
        }
    }

    /// <summary>
    /// Reply to a friend request: a success flag, then a message string.
    /// </summary>
    public class M2C_AddFriendApply : ProtocolBase
    {
        public Boolean IsSucced;
        public String pMsg;

        public M2C_AddFriendApply()
        {
            ID = ProtocolID.M2C_AddFriendApply;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // IsSucced is packed before pMsg, and UnpackMembers reads them in that order.
            packer.Pack_boolean(IsSucced);
            packer.Pack_string(pMsg);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            IsSucced = Unpacker.Get_boolean();
            pMsg = Unpacker.Get_string();
        }

        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            // Example: with empty base text, IsSucced false and pMsg "full", the result is
            // "0,full,".
            str = str + (IsSucced ? "1," : "0,");
            str = str + pMsg + ','; 
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // Boolean first, then the string, matching DefaultToString.
            if (!ParseBool(ref p, ref IsSucced)) return false;
            if (!ParseString(ref p, ref pMsg)) return false;
            return true;
        }
    }

    /// <summary>
    /// The fields of C2M_AddFriendApply with login_id and EndPointID in front and invite_loginTime
    /// at the end.
    /// </summary>
    public class M2A_AddFriendApply : ProtocolBase
    {
        public Int64 login_id;
        public UInt64 EndPointID;
        public String invite_id;
        public String invitee_id;
        public String invite_name;
        public byte invite_level;
        public Int64 invite_leader;
        /// <summary>
        /// Last field in every form, so it is handled after invite_leader in all four member
        /// methods.
        /// </summary>
        public Int64 invite_loginTime;

        public M2A_AddFriendApply()
        {
            ID = ProtocolID.M2A_AddFriendApply;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Eight fields after the base members, in declaration order. UnpackMembers,
        /// DefaultToString and DefaultParse use the same sequence.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.Pack_string(invite_id);
            packer.Pack_string(invitee_id);
            packer.Pack_string(invite_name);
            packer.Pack_byte(invite_level);
            packer.Pack_int64(invite_leader);
            packer.Pack_int64(invite_loginTime);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            invite_id = Unpacker.Get_string();
            invitee_id = Unpacker.Get_string();
            invite_name = Unpacker.Get_string();
            invite_level = Unpacker.Get_byte();
            invite_leader = Unpacker.Get_int64();
            // Read last, matching PackMembers. DefaultUnpack stores the position just after it in
            // UnpackedIndex.
            invite_loginTime = Unpacker.Get_int64();
        }

        /// <summary>
        /// Example: login_id 1, EndPointID 2, strings "a", "b", "n", level 10, invite_leader 16 and
        /// invite_loginTime 17 give "1,2,a,b,n,a,10,11," with empty base text.
        /// </summary>
        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            str = str + (login_id).ToString("x") + ',';
            str = str + (EndPointID).ToString("x") + ','; 
            str = str + invite_id + ','; 
            str = str + invitee_id + ','; 
            str = str + invite_name + ','; 
            str = str + (invite_level).ToString("x") + ',';
            str = str + (invite_leader).ToString("x") + ',';
            str = str + (invite_loginTime).ToString("x") + ',';
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // Identifiers first, then the request fields, then the login time, each read with the
            // helper matching its type.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseULong(ref p, ref EndPointID)) return false;
            if (!ParseString(ref p, ref invite_id)) return false;
            if (!ParseString(ref p, ref invitee_id)) return false;
            if (!ParseString(ref p, ref invite_name)) return false;
            if (!ParseByte(ref p, ref invite_level)) return false;
            if (!ParseLong(ref p, ref invite_leader)) return false;
            if (!ParseLong(ref p, ref invite_loginTime)) return false;
            return true;
        }
    }

    /// <summary>
    /// Request result carrying the identifiers, IsSucced, the request strings and level, a nested
    /// Leader message in place of the Int64 invite_leader, invite_loginTime and pMsg.
    /// </summary>
    public class A2M_AddFriendApply : ProtocolBase
    {
        public Int64 login_id;
        public UInt64 EndPointID;
        public Boolean IsSucced;
        public String invite_id;
        public String invitee_id;
        public String invite_name;
        public byte invite_level;
        /// <summary>
        /// Leader sits between invite_level and invite_loginTime in both the binary and text forms.
        /// Moving it in one method means moving it in the other three.
        /// </summary>
        public M2C_DB_ADVENTURER_DATA Leader;
        public Int64 invite_loginTime;
        public String pMsg;

        public A2M_AddFriendApply()
        {
            ID = ProtocolID.A2M_AddFriendApply;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.Pack_boolean(IsSucced);
            packer.Pack_string(invite_id);
            packer.Pack_string(invitee_id);
            packer.Pack_string(invite_name);
            packer.Pack_byte(invite_level);
            // The false flag matches the one passed to GetProtocolBase<M2C_DB_ADVENTURER_DATA> in
            // UnpackMembers.
            packer.PackProtocolBase(Leader, false);
            packer.Pack_int64(invite_loginTime);
            packer.Pack_string(pMsg);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            IsSucced = Unpacker.Get_boolean();
            invite_id = Unpacker.Get_string();
            invitee_id = Unpacker.Get_string();
            invite_name = Unpacker.Get_string();
            invite_level = Unpacker.Get_byte();
            // Rebuilds the nested Leader before the remaining Int64 and string are read.
            Leader = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
            invite_loginTime = Unpacker.Get_int64();
            pMsg = Unpacker.Get_string();
        }

        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            str = str + (login_id).ToString("x") + ',';
            str = str + (EndPointID).ToString("x") + ','; 
            str = str + (IsSucced ? "1," : "0,");
            str = str + invite_id + ','; 
            str = str + invitee_id + ','; 
            str = str + invite_name + ','; 
            str = str + (invite_level).ToString("x") + ',';
            // Leader's text appears as {…}, between the hex level and the hex login time.
            str = str + '{' + Leader.ToString() + "},";
            str = str + (invite_loginTime).ToString("x") + ',';
            str = str + pMsg + ','; 
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseULong(ref p, ref EndPointID)) return false;
            if (!ParseBool(ref p, ref IsSucced)) return false;
            if (!ParseString(ref p, ref invite_id)) return false;
            if (!ParseString(ref p, ref invitee_id)) return false;
            if (!ParseString(ref p, ref invite_name)) return false;
            if (!ParseByte(ref p, ref invite_level)) return false;
            // ParseProtocol sets Leader through out, so a failure here still replaces Leader while
            // invite_loginTime and pMsg keep their earlier values.
            if (!ParseProtocol(ref p, out Leader)) return false;
            if (!ParseLong(ref p, ref invite_loginTime)) return false;
            if (!ParseString(ref p, ref pMsg)) return false;
            return true;
        }
    }

    /// <summary>
    /// One friend record: unique id, user and friend names and ids, a level, a nested Leader, a
    /// login time and four further Int64 values. All are packed after the base members in
    /// declaration order.
    /// </summary>
    public class M2C_DB_FRIEND_DATA : ProtocolBase
    {
        public Int64 lUniqueID;
        public String pUserName;
        public String pUserID;
        public String pFriendName;
        public String pFriendID;
        public byte cLevel;
        public M2C_DB_ADVENTURER_DATA Leader;
        public Int64 lLoginTime;
        /// <summary>
        /// These four Int64 values go in the order lUserSendTime, lFriendRecieveTime,
        /// lFriendSendTime, lUserRecieveTime in every form.
        /// </summary>
        public Int64 lUserSendTime;
        public Int64 lFriendRecieveTime;
        public Int64 lFriendSendTime;
        public Int64 lUserRecieveTime;

        /// <summary>
        /// Returns a new instance on every access, with the four strings set to String.Empty and
        /// Leader set to M2C_DB_ADVENTURER_DATA.Empty. The numeric fields keep their default 0.
        /// Assigning fields on the returned object does not change what the next call returns.
        /// </summary>
        public static M2C_DB_FRIEND_DATA Empty
        {
            get
            {
                var data = new M2C_DB_FRIEND_DATA();
                data.pUserName = String.Empty;
                data.pUserID = String.Empty;
                data.pFriendName = String.Empty;
                data.pFriendID = String.Empty;
                data.Leader = M2C_DB_ADVENTURER_DATA.Empty;
                return data;
            }
        }

        public M2C_DB_FRIEND_DATA()
        {
            ID = ProtocolID.M2C_DB_FRIEND_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Twelve fields follow the base members. The nested Leader is the seventh, between
            // cLevel and lLoginTime.
            packer.Pack_int64(lUniqueID);
            packer.Pack_string(pUserName);
            packer.Pack_string(pUserID);
            packer.Pack_string(pFriendName);
            packer.Pack_string(pFriendID);
            packer.Pack_byte(cLevel);
            packer.PackProtocolBase(Leader, false);
            packer.Pack_int64(lLoginTime);
            packer.Pack_int64(lUserSendTime);
            packer.Pack_int64(lFriendRecieveTime);
            packer.Pack_int64(lFriendSendTime);
            packer.Pack_int64(lUserRecieveTime);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lUniqueID = Unpacker.Get_int64();
            pUserName = Unpacker.Get_string();
            pUserID = Unpacker.Get_string();
            pFriendName = Unpacker.Get_string();
            pFriendID = Unpacker.Get_string();
            cLevel = Unpacker.Get_byte();
            // The nested Leader is read at the same position PackMembers wrote it, using the same
            // false flag.
            Leader = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
            lLoginTime = Unpacker.Get_int64();
            lUserSendTime = Unpacker.Get_int64();
            lFriendRecieveTime = Unpacker.Get_int64();
            lFriendSendTime = Unpacker.Get_int64();
            lUserRecieveTime = Unpacker.Get_int64();
        }

        /// <summary>
        /// Example: with empty base text, lUniqueID 1, strings "u", "U", "f", "F", cLevel 5, Leader
        /// printing as L and all times 0, the result is "1,u,U,f,F,5,{L},0,0,0,0,0,".
        /// </summary>
        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            str = str + (lUniqueID).ToString("x") + ',';
            str = str + pUserName + ','; 
            str = str + pUserID + ','; 
            str = str + pFriendName + ','; 
            str = str + pFriendID + ','; 
            str = str + (cLevel).ToString("x") + ',';
            str = str + '{' + Leader.ToString() + "},";
            str = str + (lLoginTime).ToString("x") + ',';
            str = str + (lUserSendTime).ToString("x") + ',';
            str = str + (lFriendRecieveTime).ToString("x") + ',';
            str = str + (lFriendSendTime).ToString("x") + ',';
            str = str + (lUserRecieveTime).ToString("x") + ',';
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // The text is read in DefaultToString order, and it stops at the first field that
            // fails.
            if (!ParseLong(ref p, ref lUniqueID)) return false;
            if (!ParseString(ref p, ref pUserName)) return false;
            if (!ParseString(ref p, ref pUserID)) return false;
            if (!ParseString(ref p, ref pFriendName)) return false;
            if (!ParseString(ref p, ref pFriendID)) return false;
            if (!ParseByte(ref p, ref cLevel)) return false;
            // Leader is replaced through the out parameter, even if parsing fails here.
            if (!ParseProtocol(ref p, out Leader)) return false;
            if (!ParseLong(ref p, ref lLoginTime)) return false;
            if (!ParseLong(ref p, ref lUserSendTime)) return false;
            if (!ParseLong(ref p, ref lFriendRecieveTime)) return false;
            if (!ParseLong(ref p, ref lFriendSendTime)) return false;
            if (!ParseLong(ref p, ref lUserRecieveTime)) return false;
            return true;
        }
    }

    /// <summary>
    /// Invite record holding pInviteID, pInviteeID, pInviteName, cInviteLevel, lInviteLoginTime and
    /// a nested InviteLeader. Unlike M2C_DB_FRIEND_DATA, it has no Empty property and ends with the
    /// nested message.
    /// </summary>
    public class M2C_DB_CHECKFRIEND_DATA : ProtocolBase
    {
        public String pInviteID;
        public String pInviteeID;
        public String pInviteName;
        public byte cInviteLevel;
        public Int64 lInviteLoginTime;
        public M2C_DB_ADVENTURER_DATA InviteLeader;

        public M2C_DB_CHECKFRIEND_DATA()
        {
            ID = ProtocolID.M2C_DB_CHECKFRIEND_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pInviteID);
            packer.Pack_string(pInviteeID);
            packer.Pack_string(pInviteName);
            packer.Pack_byte(cInviteLevel);
            packer.Pack_int64(lInviteLoginTime);
            // InviteLeader comes last here, after lInviteLoginTime, whereas A2M_AddFriendApply
            // puts Leader before its login time. Each class keeps its own order.
            packer.PackProtocolBase(InviteLeader, false);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pInviteID = Unpacker.Get_string();
            pInviteeID = Unpacker.Get_string();
            pInviteName = Unpacker.Get_string();
            cInviteLevel = Unpacker.Get_byte();
            lInviteLoginTime = Unpacker.Get_int64();
            // Read last, matching PackMembers, so UnpackedIndex ends up after the nested message.
            InviteLeader = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
        }

        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            str = str + pInviteID + ','; 
            str = str + pInviteeID + ','; 
            str = str + pInviteName + ','; 
            str = str + (cInviteLevel).ToString("x") + ',';
            str = str + (lInviteLoginTime).ToString("x") + ',';
            // The nested text is closed by "}," at the very end of this message's text.
            str = str + '{' + InviteLeader.ToString() + "},";
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            if (!ParseString(ref p, ref pInviteID)) return false;
            if (!ParseString(ref p, ref pInviteeID)) return false;
            if (!ParseString(ref p, ref pInviteName)) return false;
            if (!ParseByte(ref p, ref cInviteLevel)) return false;
            if (!ParseLong(ref p, ref lInviteLoginTime)) return false;
            // The nested message is parsed last and assigned through out.
            if (!ParseProtocol(ref p, out InviteLeader)) return false;
            return true;
        }
    }

    /// <summary>
    /// A message with no fields of its own. Its binary body and text hold only what the base class
    /// produces, plus the ID when it is requested.
    /// </summary>
    public class C2M_GetCheckFriend : ProtocolBase
    {

        public C2M_GetCheckFriend()
        {
            ID = ProtocolID.C2M_GetCheckFriend;
        }

        public override void DefaultPack(bool packID)
        {
            // With packID true and no base members written, Data holds only the 32-bit ID.
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            this.PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override String DefaultToString()
        {
            var str = base.DefaultToString();
            if (str != String.Empty) str = '{' + str + "},";
            // Returns an empty string when the base text is empty, otherwise "{B},".
            return str;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIdx = p.IndexOf("},");
                if (nIdx >= 0) p = p.Substring(nIdx + 2);
            }
            // Succeeds once the base block is skipped. Any text after the first "}," stays in p
            // unread.
            return true;
        }
    }
}
