/*
 * Carries one mail record: a unique ID, a numeric head value, and sender, receiver and content
 * strings. PackMembers writes the base members, then the two numbers, then the three strings, and
 * UnpackMembers must read them back in the same order. DefaultToString and DefaultParse provide
 * the matching text form, with hex for the numbers and the strings as they stand.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_MAIL_DATA : ProtocolBase
    {
        public Int64 lUniqID = 0;
        public UInt32 uHead = 0;
        public String pSender = String.Empty;
        public String pReceiver = String.Empty;
        public String pContent = String.Empty;

        public M2C_DB_MAIL_DATA()
        {
            ID = ProtocolID.M2C_DB_MAIL_DATA;
        }

        public override void DefaultPack( Boolean packID )
        {
            BinaryPacker packer = new BinaryPacker();
            if ( packID )
                packer.PackU32( (UInt32)ID );
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            packer.Pack_int64( lUniqID );
            packer.Pack_uint32( uHead );
            // The strings follow the two fixed-width numbers, and UnpackMembers reads them in the
            // same sequence. Reordering them on one side only would swap sender, receiver and
            // content for the reader.
            packer.Pack_string( pSender );
            packer.Pack_string( pReceiver );
            packer.Pack_string( pContent );
        }

        public override void DefaultUnpack( Byte[] UnpackData, Boolean unpackID )
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker( UnpackData );
            if ( unpackID )
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers( ref Unpacker );
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            // Mirrors PackMembers: the 64-bit ID, the 32-bit head value, then the three strings.
            lUniqID = Unpacker.Get_int64();
            uHead = Unpacker.Get_uint32();
            pSender = Unpacker.Get_string();
            pReceiver = Unpacker.Get_string();
            pContent = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string szBase = base.DefaultToString();
            if ( szBase != String.Empty )
                szBase = "{" + szBase + "},";
            szBase += lUniqID.ToString("x") + ",";
            szBase += uHead.ToString("x") + ",";
            // Strings are appended without quoting or escaping, so a comma inside one looks the
            // same as the separator commas in the text.
            szBase += pSender + ",";
            szBase += pReceiver + ",";
            szBase += pContent + ",";
            return szBase;
        }

        public override Boolean DefaultParse( ref string p )
        {
            if ( p == String.Empty )
                return true;
            if ( p[0] == '{' )
            {
                p = p.Substring( 1 );
                if ( !base.DefaultParse( ref p ) )
                    return false;
                int i = p.IndexOf( "}," );
                if ( i >= 0 )
                    p = p.Substring( i + 2 );
            }
            // Read order matches DefaultToString: two numbers, then the three strings. The first
            // failure returns false without restoring fields already parsed.
            if ( !ParseLong( ref p, ref lUniqID ) )
                return false;
            if ( !ParseUInt( ref p, ref uHead ) )
                return false;
            if ( !ParseString( ref p, ref pSender ) )
                return false;
            if ( !ParseString( ref p, ref pReceiver ) )
                return false;
            if ( !ParseString( ref p, ref pContent ) )
                return false;
            return true;
        }
    }
}
