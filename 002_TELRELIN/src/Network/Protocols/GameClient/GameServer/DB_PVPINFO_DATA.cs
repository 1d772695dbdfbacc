/*
 * Defines two record messages, one with a player's PVP figures and one with a PVP battle log
 * entry, each converting to and from a binary buffer and a comma-separated text form. In each
 * class, PackMembers, UnpackMembers, DefaultToString and DefaultParse walk the fields in one fixed
 * order after the base members, so adding or moving a field means changing all four together.
 * Numbers are printed in lowercase hex and strings are printed as they are. M2C_DB_PVPINFO_DATA is
 * the element type that A2M_GetAllPVPInfo packs as an array.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_PVPINFO_DATA : ProtocolBase
    {
        public uint uID;
        public System.Int64 lPlayerID;
        /// <summary>
        /// Starts as an empty string rather than null, so packing or printing a new record has a
        /// value to write.
        /// </summary>
        public string pName = string.Empty;
        public uint uScore;
        public uint uNowRank;
        public System.Int64 lEnemyID;
        public uint uAllBattle;
        public uint uWin;
        public uint uLose;
        public uint uBestScore;
        public uint uBestRank;
        /// <summary>
        /// Each byte field in this group is followed on the wire and in text by an int64 with the
        /// matching name, written right after it.
        /// </summary>
        public byte cPVPTimes;
        public System.Int64 lPVPTimesTime;
        public byte cPVPResume;
        public System.Int64 lPVPResumeTime;
        public byte cPVPRefresh;
        public System.Int64 lPVPRefreshTime;
        /// <summary>
        /// The remaining fields alternate between uint32 and int64 values, and their wire order is
        /// the declaration order.
        /// </summary>
        public uint uOldScore;
        public uint uOldRank;
        public uint uDailyPVPBattle;
        public System.Int64 lDailyPVPBattleTime;
        public uint uDailyPVPWin;
        public System.Int64 lDailyPVPWinTime;

        public M2C_DB_PVPINFO_DATA()
        {
            ID = ProtocolID.M2C_DB_PVPINFO_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Written only when packID is true; a record packed inside an array or another
                // message may be written with a different flag, so the reader must use the same
                // choice.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The write order here defines the binary layout: uint32, int64, string, then the
            // remaining numbers as declared. UnpackMembers reads in exactly this order.
            packer.Pack_uint32(uID);
            packer.Pack_int64(lPlayerID);
            packer.Pack_string(pName);
            packer.Pack_uint32(uScore);
            packer.Pack_uint32(uNowRank);
            packer.Pack_int64(lEnemyID);
            packer.Pack_uint32(uAllBattle);
            packer.Pack_uint32(uWin);
            packer.Pack_uint32(uLose);
            packer.Pack_uint32(uBestScore);
            packer.Pack_uint32(uBestRank);
            packer.Pack_byte(cPVPTimes);
            packer.Pack_int64(lPVPTimesTime);
            packer.Pack_byte(cPVPResume);
            packer.Pack_int64(lPVPResumeTime);
            packer.Pack_byte(cPVPRefresh);
            packer.Pack_int64(lPVPRefreshTime);
            packer.Pack_uint32(uOldScore);
            packer.Pack_uint32(uOldRank);
            packer.Pack_uint32(uDailyPVPBattle);
            packer.Pack_int64(lDailyPVPBattleTime);
            packer.Pack_uint32(uDailyPVPWin);
            packer.Pack_int64(lDailyPVPWinTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Keeps the unpacker's Index after the last field was read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // A mismatch with the PackMembers order would not be detected; later fields would
            // simply be read from the wrong offsets.
            uID = Unpacker.Get_uint32();
            lPlayerID = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            uScore = Unpacker.Get_uint32();
            uNowRank = Unpacker.Get_uint32();
            lEnemyID = Unpacker.Get_int64();
            uAllBattle = Unpacker.Get_uint32();
            uWin = Unpacker.Get_uint32();
            uLose = Unpacker.Get_uint32();
            uBestScore = Unpacker.Get_uint32();
            uBestRank = Unpacker.Get_uint32();
            cPVPTimes = Unpacker.Get_byte();
            lPVPTimesTime = Unpacker.Get_int64();
            cPVPResume = Unpacker.Get_byte();
            lPVPResumeTime = Unpacker.Get_int64();
            cPVPRefresh = Unpacker.Get_byte();
            lPVPRefreshTime = Unpacker.Get_int64();
            uOldScore = Unpacker.Get_uint32();
            uOldRank = Unpacker.Get_uint32();
            uDailyPVPBattle = Unpacker.Get_uint32();
            lDailyPVPBattleTime = Unpacker.Get_int64();
            uDailyPVPWin = Unpacker.Get_uint32();
            lDailyPVPWinTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            text = text + uID.ToString("x") + ",";
            text = text + lPlayerID.ToString("x") + ",";
            // The name is written as it is, not hex-encoded, so the text between its commas is
            // exactly pName.
            text = text + pName + ",";
            text = text + uScore.ToString("x") + ",";
            text = text + uNowRank.ToString("x") + ",";
            text = text + lEnemyID.ToString("x") + ",";
            text = text + uAllBattle.ToString("x") + ",";
            text = text + uWin.ToString("x") + ",";
            text = text + uLose.ToString("x") + ",";
            text = text + uBestScore.ToString("x") + ",";
            text = text + uBestRank.ToString("x") + ",";
            // Byte fields print in hex too; for example, a count of 15 gives "f,".
            text = text + cPVPTimes.ToString("x") + ",";
            text = text + lPVPTimesTime.ToString("x") + ",";
            text = text + cPVPResume.ToString("x") + ",";
            text = text + lPVPResumeTime.ToString("x") + ",";
            text = text + cPVPRefresh.ToString("x") + ",";
            text = text + lPVPRefreshTime.ToString("x") + ",";
            text = text + uOldScore.ToString("x") + ",";
            text = text + uOldRank.ToString("x") + ",";
            text = text + uDailyPVPBattle.ToString("x") + ",";
            text = text + lDailyPVPBattleTime.ToString("x") + ",";
            text = text + uDailyPVPWin.ToString("x") + ",";
            text = text + lDailyPVPWinTime.ToString("x") + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // An empty string succeeds and leaves every field unchanged.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                // Moves p past the "}," that closes the base group, so the field parsing below
                // starts at uID.
                Int32 closeBr = p.IndexOf("},");
                if (closeBr >= 0)
                {
                    p = p.Substring(closeBr + 2);
                }
            }
            // Fields are parsed in the DefaultToString order; the first failure returns false and
            // leaves every later field with its previous value.
            if (!ParseUInt(ref p, ref uID)) { return false; }
            if (!ParseLong(ref p, ref lPlayerID)) { return false; }
            if (!ParseString(ref p, ref pName)) { return false; }
            if (!ParseUInt(ref p, ref uScore)) { return false; }
            if (!ParseUInt(ref p, ref uNowRank)) { return false; }
            if (!ParseLong(ref p, ref lEnemyID)) { return false; }
            if (!ParseUInt(ref p, ref uAllBattle)) { return false; }
            if (!ParseUInt(ref p, ref uWin)) { return false; }
            if (!ParseUInt(ref p, ref uLose)) { return false; }
            if (!ParseUInt(ref p, ref uBestScore)) { return false; }
            if (!ParseUInt(ref p, ref uBestRank)) { return false; }
            if (!ParseByte(ref p, ref cPVPTimes)) { return false; }
            if (!ParseLong(ref p, ref lPVPTimesTime)) { return false; }
            if (!ParseByte(ref p, ref cPVPResume)) { return false; }
            if (!ParseLong(ref p, ref lPVPResumeTime)) { return false; }
            if (!ParseByte(ref p, ref cPVPRefresh)) { return false; }
            if (!ParseLong(ref p, ref lPVPRefreshTime)) { return false; }
            if (!ParseUInt(ref p, ref uOldScore)) { return false; }
            if (!ParseUInt(ref p, ref uOldRank)) { return false; }
            if (!ParseUInt(ref p, ref uDailyPVPBattle)) { return false; }
            if (!ParseLong(ref p, ref lDailyPVPBattleTime)) { return false; }
            if (!ParseUInt(ref p, ref uDailyPVPWin)) { return false; }
            if (!ParseLong(ref p, ref lDailyPVPWinTime)) { return false; }
            return true;
        }
    }

    /// <summary>
    /// A battle log record with two IDs, two strings, a byte and an int64, using the same binary
    /// and text scheme as the record above.
    /// </summary>
    public class M2C_DB_PVPBATTLELOG_DATA : ProtocolBase
    {
        public uint uID;
        public System.Int64 lPlayerID;
        /// <summary>
        /// Both strings start empty instead of null, so a new record can be packed or printed
        /// before they are set.
        /// </summary>
        public string pEnemyName = string.Empty;
        public string pEnemyMember = string.Empty;
        public byte cBonus;
        public System.Int64 lUpdateTime;

        public M2C_DB_PVPBATTLELOG_DATA()
        {
            ID = ProtocolID.M2C_DB_PVPBATTLELOG_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Present only when packID is true, so it must match the unpackID flag used by the
                // reader.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Binary order is uID, lPlayerID, pEnemyName, pEnemyMember, cBonus, lUpdateTime;
            // UnpackMembers reads them back in the same sequence.
            packer.Pack_uint32(uID);
            packer.Pack_int64(lPlayerID);
            packer.Pack_string(pEnemyName);
            packer.Pack_string(pEnemyMember);
            packer.Pack_byte(cBonus);
            packer.Pack_int64(lUpdateTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Stores the unpacker's Index after lUpdateTime was read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uID = Unpacker.Get_uint32();
            lPlayerID = Unpacker.Get_int64();
            pEnemyName = Unpacker.Get_string();
            pEnemyMember = Unpacker.Get_string();
            cBonus = Unpacker.Get_byte();
            lUpdateTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            text = text + uID.ToString("x") + ",";
            text = text + lPlayerID.ToString("x") + ",";
            // Both strings are copied into the text as they are, each followed by a comma, while
            // the numbers around them are hex.
            text = text + pEnemyName + ",";
            text = text + pEnemyMember + ",";
            text = text + cBonus.ToString("x") + ",";
            text = text + lUpdateTime.ToString("x") + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // Empty input returns true with all six fields kept.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                Int32 closeBr = p.IndexOf("},");
                if (closeBr >= 0)
                {
                    p = p.Substring(closeBr + 2);
                }
            }
            // Parsing follows the DefaultToString order and stops with false at the first field
            // that fails.
            if (!ParseUInt(ref p, ref uID)) { return false; }
            if (!ParseLong(ref p, ref lPlayerID)) { return false; }
            if (!ParseString(ref p, ref pEnemyName)) { return false; }
            if (!ParseString(ref p, ref pEnemyMember)) { return false; }
            if (!ParseByte(ref p, ref cBonus)) { return false; }
            if (!ParseLong(ref p, ref lUpdateTime)) { return false; }
            return true;
        }
    }
}
