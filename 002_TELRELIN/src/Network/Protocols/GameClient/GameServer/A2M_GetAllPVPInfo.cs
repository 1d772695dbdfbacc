/*
 * Carries an array of M2C_DB_PVPINFO_DATA records and moves it between a binary buffer and a
 * comma-separated text form. DefaultPack writes an optional ID, then the base members, then the
 * array, into Data. DefaultUnpack reads them back in the same order. DefaultToString and
 * DefaultParse mirror each other, with any base text wrapped as a brace group ahead of the array.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_GetAllPVPInfo : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, so a fresh instance packs and prints a zero-length list rather
        /// than null; UnpackMembers and DefaultParse replace it.
        /// </summary>
        public M2C_DB_PVPINFO_DATA[] allPVPInfo = new M2C_DB_PVPINFO_DATA[0];

        public A2M_GetAllPVPInfo()
        {
            ID = ProtocolID.A2M_GetAllPVPInfo;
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
            // The cast is a reference conversion through array covariance, so the packer sees the
            // same element objects without a copy.
            packer.PackArray((ProtocolBase[])allPVPInfo);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex keeps the unpacker's Index as it stands after the last member was
            // read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            allPVPInfo = Unpacker.GetArray_ProtocolBase<M2C_DB_PVPINFO_DATA>();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            text = text + ProtocolBase.ArrayToString((ProtocolBase[])allPVPInfo) + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves allPVPInfo unchanged.
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                // After the base parse, p is cut just past the first remaining "}," which closes
                // the group DefaultToString wrote; if none is found, p is kept as is.
                Int32 closeBr = p.IndexOf("},");
                if (closeBr >= 0)
                {
                    p = p.Substring(closeBr + 2);
                }
            }
            if (!ParseArray<M2C_DB_PVPINFO_DATA>(ref p, out allPVPInfo)) { return false; }
            return true;
        }
    }
}
