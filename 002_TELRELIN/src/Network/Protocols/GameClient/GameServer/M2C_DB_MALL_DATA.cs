/*
 * Carries one mall record: its unique ID, owner, nMallID, count, buy time and end time. The binary
 * methods write and read the base members and then these six fields in declaration order. The text
 * methods print and parse the same fields as comma-terminated hex in the same order. DefaultPack
 * and DefaultUnpack can put an optional 32-bit ID in front of the members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_MALL_DATA : ProtocolBase
    {
        public Int64 lUniqID = 0;
        public Int64 lOwnerID = 0;
        public Int32 nMallID = 0;
        public Int32 nNum = 0;
        public Int64 lBuyTime = 0;
        public Int64 lEndTime = 0;

        public M2C_DB_MALL_DATA()
        {
            ID = ProtocolID.M2C_DB_MALL_DATA;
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
            // Two 64-bit values, two 32-bit values, then two 64-bit values, as declared. Changing
            // a width here without changing UnpackMembers shifts every later field for the reader.
            packer.Pack_int64( lUniqID );
            packer.Pack_int64( lOwnerID );
            packer.Pack_int32( nMallID );
            packer.Pack_int32( nNum );
            packer.Pack_int64( lBuyTime );
            packer.Pack_int64( lEndTime );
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
            // Must read the six fields in the order and widths PackMembers used.
            lUniqID = Unpacker.Get_int64();
            lOwnerID = Unpacker.Get_int64();
            nMallID = Unpacker.Get_int32();
            nNum = Unpacker.Get_int32();
            lBuyTime = Unpacker.Get_int64();
            lEndTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string szBase = base.DefaultToString();
            if ( szBase != String.Empty )
                szBase = "{" + szBase + "},";
            // For example, nNum 255 is written as "ff,", and a negative Int64 prints as 16 hex
            // digits of its two's complement.
            szBase += lUniqID.ToString("x") + ",";
            szBase += lOwnerID.ToString("x") + ",";
            szBase += nMallID.ToString("x") + ",";
            szBase += nNum.ToString("x") + ",";
            szBase += lBuyTime.ToString("x") + ",";
            szBase += lEndTime.ToString("x") + ",";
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
            // Fields are parsed in the order DefaultToString wrote them. A failed field returns
            // false without undoing the fields already set.
            if ( !ParseLong( ref p, ref lUniqID ) )
                return false;
            if ( !ParseLong( ref p, ref lOwnerID ) )
                return false;
            if ( !ParseInt( ref p, ref nMallID ) )
                return false;
            if ( !ParseInt( ref p, ref nNum ) )
                return false;
            if ( !ParseLong( ref p, ref lBuyTime ) )
                return false;
            if ( !ParseLong( ref p, ref lEndTime ) )
                return false;
            return true;
        }
    }
}
