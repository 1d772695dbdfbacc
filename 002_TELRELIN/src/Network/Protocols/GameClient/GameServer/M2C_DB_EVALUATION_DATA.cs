/*
 * Carries one evaluation record between the servers and the client: a player's score for one
 * battle, the daily score and the time. PackMembers writes the base members and then the five
 * fields in declaration order. UnpackMembers reads them back in exactly that order and width, so
 * the two lists must change together. DefaultToString prints each field as lowercase hex followed
 * by a comma, and DefaultParse reads them back in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 数据库载入评价返回
    /// </summary>
    public class M2C_DB_EVALUATION_DATA : ProtocolBase
    {
        public Int64 lPlayerID = 0;     // 玩家ID，出发者
        public Int32 nBattleID = 0;     // 关联的战场序号
        public Int32 nScore = 0;        // 得分
        public Int32 nDailyScore = 0;   // 当日得分
        public Int64 lUpdateTime = 0;   // 进行评价的时间

        public M2C_DB_EVALUATION_DATA()
        {
            ID = ProtocolID.M2C_DB_EVALUATION_DATA;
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
            // Two 64-bit and three 32-bit values follow the base members. Changing one width here
            // without changing UnpackMembers shifts every later field for the reader.
            packer.Pack_int64( lPlayerID );
            packer.Pack_int32( nBattleID );
            packer.Pack_int32( nScore );
            packer.Pack_int32( nDailyScore );
            packer.Pack_int64( lUpdateTime );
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
            // Must match PackMembers field for field, after the base members have been read.
            lPlayerID = Unpacker.Get_int64();
            nBattleID = Unpacker.Get_int32();
            nScore = Unpacker.Get_int32();
            nDailyScore = Unpacker.Get_int32();
            lUpdateTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string szBase = base.DefaultToString();
            if ( szBase != String.Empty )
                szBase = "{" + szBase + "},";
            // For example, nBattleID 26 is written as "1a,", and a non-empty base part "x" appears
            // as "{x}," ahead of the fields.
            szBase += lPlayerID.ToString("x") + ",";
            szBase += nBattleID.ToString("x") + ",";
            szBase += nScore.ToString("x") + ",";
            szBase += nDailyScore.ToString("x") + ",";
            szBase += lUpdateTime.ToString("x") + ",";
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
            // Each field is parsed in turn and the first failure returns false. Fields parsed
            // before it are not restored.
            if ( !ParseLong( ref p, ref lPlayerID ) )
                return false;
            if ( !ParseInt( ref p, ref nBattleID ) )
                return false;
            if ( !ParseInt( ref p, ref nScore ) )
                return false;
            if ( !ParseInt( ref p, ref nDailyScore ) )
                return false;
            if ( !ParseLong( ref p, ref lUpdateTime ) )
                return false;
            return true;
        }
    }
}
