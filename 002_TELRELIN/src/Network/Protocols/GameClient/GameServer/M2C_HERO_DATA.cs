/*
 * Extends the stored hero record with combat values — max HP, attack, defense, range, speed, magic
 * values, and near, far and fly defense — plus four equipment item IDs. Each method calls the
 * M2C_DB_HERO_DATA version first and then handles its own fields. In binary, the full hero record
 * therefore comes first and these fields follow it. The text form nests the same way, with the
 * base text wrapped in "{...}," ahead of these values. The base class's CopyHeroData accepts an
 * instance of this class but copies only the base fields.
 */
using System;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_HERO_DATA : M2C_DB_HERO_DATA
    {
        /// <summary>
        /// The underlying values are explicit, so reordering the names does not change the number
        /// each one stands for.
        /// </summary>
        public enum Type : int
        {
            NONE = 0,
            DAILY = 1,
            ADV = 2,
            BATTLE = 3,
            MALL = 4,
        };

        /// <summary>
        /// Sets the default length of lEquipItem. Unpacking or parsing replaces the array with one
        /// of whatever length the source has.
        /// </summary>
        public const byte EQUIP_NUM = 4;

        public Int32 nMaxHP = 0;         // 最大血量值
        public Int16 nAtk = 0;           // 攻击
        public Int16 nDef = 0;           // 防御
        public Int16 nAtkRange = 0;      // 攻击范围
        public Int16 nAtkSpeed = 0;      // 攻击速度
        public Int16 nUsedFantacy = 0;   // 已经使用的魔法值
        public Int16 nFantacy = 0;       // 总魔法值
        public Int16 nNear = 0;          // 近战防御值
        public Int16 nFar = 0;           // 远程防御值
        public Int16 nFly = 0;           // 飞行防御值
        public long[] lEquipItem = new long[EQUIP_NUM]; // 下面装备栏中全放ItemID

        public M2C_HERO_DATA()
        {
            // Runs after the base constructor and replaces the M2C_DB_HERO_DATA ID with this
            // message's own.
            ID = ProtocolID.M2C_HERO_DATA;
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
            // The whole M2C_DB_HERO_DATA layout is written first, so
            // M2C_DB_HERO_DATA.UnpackMembers alone consumes only that prefix of this payload.
            base.PackMembers( ref packer );
            packer.Pack_int32( nMaxHP );
            packer.Pack_int16( nAtk );
            packer.Pack_int16( nDef );
            packer.Pack_int16( nAtkRange );
            packer.Pack_int16( nAtkSpeed );
            packer.Pack_int16( nUsedFantacy );
            packer.Pack_int16( nFantacy );
            packer.Pack_int16( nNear );
            packer.Pack_int16( nFar );
            packer.Pack_int16( nFly );
            packer.PackArray( lEquipItem );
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
            // Must mirror PackMembers: base fields first, then these fields in the same order and
            // widths.
            base.UnpackMembers( ref Unpacker );
            nMaxHP = Unpacker.Get_int32();
            nAtk = Unpacker.Get_int16();
            nDef = Unpacker.Get_int16();
            nAtkRange = Unpacker.Get_int16();
            nAtkSpeed = Unpacker.Get_int16();
            nUsedFantacy = Unpacker.Get_int16();
            nFantacy = Unpacker.Get_int16();
            nNear = Unpacker.Get_int16();
            nFar = Unpacker.Get_int16();
            nFly = Unpacker.Get_int16();
            lEquipItem = Unpacker.GetArray_int64();
        }

        public override string DefaultToString()
        {
            string szBase = base.DefaultToString();
            // The base text here is the full M2C_DB_HERO_DATA string, which always contains at
            // least its commas. It is therefore always wrapped, as in "{...},7d0," for nMaxHP
            // 2000.
            if ( szBase != String.Empty )
                szBase = "{" + szBase + "},";
            szBase += nMaxHP.ToString( "x" ) + ",";
            szBase += nAtk.ToString( "x" ) + ",";
            szBase += nDef.ToString( "x" ) + ",";
            szBase += nAtkRange.ToString( "x" ) + ",";
            szBase += nAtkSpeed.ToString( "x" ) + ",";
            szBase += nUsedFantacy.ToString( "x" ) + ",";
            szBase += nFantacy.ToString( "x" ) + ",";
            szBase += nNear.ToString( "x" ) + ",";
            szBase += nFar.ToString( "x" ) + ",";
            szBase += nFly.ToString( "x" ) + ",";
            szBase += ArrayToString( lEquipItem ) + ",";
            return szBase;
        }

        public override Boolean DefaultParse( ref System.String p )
        {
            if ( p == String.Empty )
                return true;
            if ( p[0] == '{' )
            {
                p = p.Substring( 1 );
                if ( !base.DefaultParse( ref p ) )
                    return false;
                // Drops everything up to and including the first "}," after the base parse, which
                // is where the wrapped base text closes.
                int i = p.IndexOf( "}," );
                if ( i >= 0 )
                    p = p.Substring( i + 2 );
            }
            if ( !ParseInt( ref p, ref nMaxHP ) )
                return false;
            if ( !ParseShort( ref p, ref nAtk ) )
                return false;
            if ( !ParseShort( ref p, ref nDef ) )
                return false;
            if ( !ParseShort( ref p, ref nAtkRange ) )
                return false;
            if ( !ParseShort( ref p, ref nAtkSpeed ) )
                return false;
            if ( !ParseShort( ref p, ref nUsedFantacy ) )
                return false;
            if ( !ParseShort( ref p, ref nFantacy ) )
                return false;
            if ( !ParseShort( ref p, ref nNear ) )
                return false;
            if ( !ParseShort( ref p, ref nFar ) )
                return false;
            if ( !ParseShort( ref p, ref nFly ) )
                return false;
            // Because the parameter is out, lEquipItem is replaced even when ParseArray reports
            // false.
            if ( !ParseArray( ref p, out lEquipItem ) )
                return false;
            return true;
        }
    }

}
