/*
 * Defines two messages that each carry one M2C_DB_TEAMBOSS record; A2M_CallBoss also puts a
 * login_id in front of it. Both classes convert their fields to bytes through BinaryPacker and
 * back through BinaryUnpacker, and to text through DefaultToString and back through DefaultParse.
 * All four paths handle the base members first and then this class's own fields in one fixed
 * order. The receiver must use that same order, and an unpackID choice that matches the sender's
 * packID, or each later field is read from the wrong place.
 */
using System;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_CallBoss : ProtocolBase
    {
        public long login_id;
        /// <summary>
        /// Created up front so that a newly built message has a record to pack or print;
        /// UnpackMembers and DefaultParse replace this reference rather than filling in the
        /// existing object.
        /// </summary>
        public M2C_DB_TEAMBOSS Boss = new M2C_DB_TEAMBOSS();

        public A2M_CallBoss()
        {
            ID = ProtocolID.A2M_CallBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // With packID set, a 32-bit ID is written before the members, so DefaultUnpack must
            // get a matching unpackID or those ID bytes would be read as login_id.
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);packer.Pack_int64(login_id);packer.PackProtocolBase(Boss, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);login_id = Unpacker.Get_int64();Boss = Unpacker.GetProtocolBase<M2C_DB_TEAMBOSS>(false);
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            // Longs are printed as lowercase hex, so a login_id of 255 gives "ff,"; the nested
            // record is wrapped in braces so its own commas stay grouped inside one field.
            ret += login_id.ToString("x") + ",";
            ret += "{" + Boss.ToString() + "},";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                // After the base section parses, everything up to and including the first "}," is
                // dropped; if there is none, p stays where the base parser left it.
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseLong(ref p, ref login_id)) return false;
            if(!ParseProtocol<M2C_DB_TEAMBOSS>(ref p, out Boss)) return false;
            return true;
        }
    }

    ///<summary>
    ///公会内呼唤公会Boss
    ///</summary>
    public class M2C_CallBoss : ProtocolBase
    {
        /// <summary>
        /// This class has the same layout as A2M_CallBoss without login_id, so its body is the base
        /// members followed directly by the record.
        /// </summary>
        public M2C_DB_TEAMBOSS Boss = new M2C_DB_TEAMBOSS();

        public M2C_CallBoss()
        {
            ID = ProtocolID.M2C_CallBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);packer.PackProtocolBase(Boss, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);Boss = Unpacker.GetProtocolBase<M2C_DB_TEAMBOSS>(false);
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += "{" + Boss.ToString() + "},";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseProtocol<M2C_DB_TEAMBOSS>(ref p, out Boss)) return false;
            return true;
        }
    }
}
