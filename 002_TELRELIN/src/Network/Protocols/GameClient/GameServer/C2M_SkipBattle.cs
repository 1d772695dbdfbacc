/*
 * Defines two messages with no fields of their own, one sent from client to server and one sent
 * back, which differ only in the ID each constructor assigns. DefaultPack writes an optional
 * 32-bit ID and then the base members into Data. DefaultUnpack reverses this and records how far
 * it read. DefaultToString and DefaultParse convert the base members to a text form and back.
 * Since neither class adds fields, the binary payload and the text are whatever ProtocolBase
 * produces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SkipBattle : ProtocolBase
    {
        public C2M_SkipBattle()
        {
            // DefaultPack writes this ID when packID is true.
            ID = ProtocolID.C2M_SkipBattle;
        }

        public override void DefaultPack( Boolean packID )
        {
            BinaryPacker packer = new BinaryPacker();
            if ( packID )
                packer.PackU32( (UInt32)ID );
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
        }

        public override void DefaultUnpack( Byte[] UnpackData, Boolean unpackID )
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker( UnpackData );
            // When unpackID is true, the first value read replaces ID, so the object takes on
            // whatever ID the data carries.
            if ( unpackID )
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers( ref Unpacker );
            // Stores where the unpacker stopped, which is how far into UnpackData this message
            // reached.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
        }

        public override string DefaultToString()
        {
            string szBase = base.DefaultToString();
            // An empty base string is returned as is. Otherwise it is wrapped as "{...}," so
            // DefaultParse can find where it ends.
            if ( szBase != String.Empty )
                szBase = "{" + szBase + "},";
            return szBase;
        }

        public override Boolean DefaultParse( ref string p )
        {
            // An empty input counts as success and leaves the object unchanged.
            if ( p == String.Empty )
                return true;
            if ( p[0] == '{' )
            {
                p = p.Substring( 1 );
                if ( !base.DefaultParse( ref p ) )
                    return false;
                // After the base parse, everything up to and including the first "}," is dropped,
                // which skips the close of the wrapped base text. If none is found, p is kept as
                // it is.
                int i = p.IndexOf( "}," );
                if ( i >= 0 )
                    p = p.Substring( i + 2 );
            }
            return true;
        }
    }

    public class M2C_SkipBattle : ProtocolBase
    {
        public M2C_SkipBattle()
        {
            // Only this ID differs from C2M_SkipBattle, so packing and parsing behave the same
            // way.
            ID = ProtocolID.M2C_SkipBattle;
        }

        public override void DefaultPack( Boolean packID )
        {
            BinaryPacker packer = new BinaryPacker();
            if ( packID )
                packer.PackU32( (UInt32)ID );
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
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
        }

        public override string DefaultToString()
        {
            string szBase = base.DefaultToString();
            if ( szBase != String.Empty )
                szBase = "{" + szBase + "},";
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
            return true;
        }
    }
}
