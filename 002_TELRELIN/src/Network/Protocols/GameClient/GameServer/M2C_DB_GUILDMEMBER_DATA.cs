/*
 * Serializes a guild member record: identity and post, join and login times, read mark,
 * contribution counters with their update times, post and reply counts, territory scores, team
 * boss counters and two lists of the player's boss fights. PackMembers writes these after the
 * ProtocolBase part in one fixed order, and UnpackMembers reads them back in exactly that order.
 * Nothing on the wire names a field, so adding, removing or reordering one on only one side shifts
 * every later read. The record is also packed nested inside other replies.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// A guild member, the player's own membership included (PlayerParams.m_Member). An applicant
    /// uses the same record. Times are ticks; lLoginTime is turned into elapsed ticks on receipt.
    /// </summary>
    public class M2C_DB_GUILDMEMBER_DATA : ProtocolBase
    {
        /// <summary>
        /// 0 when the player is in no guild.
        /// </summary>
        public long lGuildID;
        /// <summary>
        /// The invite code and name are adjacent strings, read back purely by position, so their
        /// order must match in both methods.
        /// </summary>
        public string pInviteCode = string.Empty;
        public string pName = string.Empty;
        /// <summary>
        /// Stored as a byte, so the level carried here can only be 0 to 255.
        /// </summary>
        public byte cLevel;
        public uint uPic;
        /// <summary>
        /// Post in the guild, 1 to 4 with 4 the master; 0 while only applying.
        /// </summary>
        public byte cType;
        public string pTitle = string.Empty;
        /// <summary>
        /// Join and login times are signed 64-bit values; a freshly built record sends 0 for both.
        /// </summary>
        public long lJoinTime;
        public long lLoginTime;
        /// <summary>
        /// Highest guild post id the member has read.
        /// </summary>
        public long lRead;
        /// <summary>
        /// Both contribution totals are signed 64-bit, and the current total is written before the
        /// running total.
        /// </summary>
        public long lAddContribution;
        public long lTotalAddContribution;
        /// <summary>
        /// Crystal contributions made on the day of lContributionUpdateTime.
        /// </summary>
        public byte cContributionTimes;
        public long lContributionUpdateTime;
        /// <summary>
        /// Point contributions made on the day of lPointContributionUpdateTime.
        /// </summary>
        public byte cPointContributionTimes;
        public long lPointContributionUpdateTime;
        public uint uPost;
        public uint uReply;
        /// <summary>
        /// The current and last territory scores are signed, so negative scores survive the round
        /// trip.
        /// </summary>
        public int nTerritoryScore;
        public int nLastTerritoryScore;
        /// <summary>
        /// The team boss block holds two byte counters, each followed by its own update time, and
        /// then a 32-bit total count.
        /// </summary>
        public byte cTeamBossPoint;
        public long lTeamBossUpdateTime;
        public byte cTeamBossPoinAddTimes;
        public long lTeamBossAddUpdateTime;
        public uint uTeamBossTimes;
        /// <summary>
        /// The player's share of the bosses that are alive.
        /// </summary>
        public M2C_DB_MYTEAMBOSS[] NowMyTeamBoss = new M2C_DB_MYTEAMBOSS[0];
        /// <summary>
        /// Finished fights whose award can be taken.
        /// </summary>
        public M2C_DB_MYTEAMBOSS[] MyTeamBosses = new M2C_DB_MYTEAMBOSS[0];

        public M2C_DB_GUILDMEMBER_DATA()
        {
            ID = ProtocolID.M2C_DB_GUILDMEMBER_DATA;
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
            packer.Pack_int64(lGuildID);
            packer.Pack_string(pInviteCode);
            packer.Pack_string(pName);
            packer.Pack_byte(cLevel);
            packer.Pack_uint32(uPic);
            packer.Pack_byte(cType);
            packer.Pack_string(pTitle);
            packer.Pack_int64(lJoinTime);
            packer.Pack_int64(lLoginTime);
            packer.Pack_int64(lRead);
            packer.Pack_int64(lAddContribution);
            packer.Pack_int64(lTotalAddContribution);
            packer.Pack_byte(cContributionTimes);
            packer.Pack_int64(lContributionUpdateTime);
            packer.Pack_byte(cPointContributionTimes);
            packer.Pack_int64(lPointContributionUpdateTime);
            packer.Pack_uint32(uPost);
            packer.Pack_uint32(uReply);
            packer.Pack_int32(nTerritoryScore);
            packer.Pack_int32(nLastTerritoryScore);
            packer.Pack_byte(cTeamBossPoint);
            packer.Pack_int64(lTeamBossUpdateTime);
            packer.Pack_byte(cTeamBossPoinAddTimes);
            packer.Pack_int64(lTeamBossAddUpdateTime);
            packer.Pack_uint32(uTeamBossTimes);
            // The two boss lists go last, NowMyTeamBoss first. Each starts as an empty array, so
            // an unset record packs two empty lists.
            packer.PackArray(NowMyTeamBoss);
            packer.PackArray(MyTeamBosses);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex marks where this record's bytes end inside UnpackData.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lGuildID = Unpacker.Get_int64();
            pInviteCode = Unpacker.Get_string();
            pName = Unpacker.Get_string();
            cLevel = Unpacker.Get_byte();
            uPic = Unpacker.Get_uint32();
            cType = Unpacker.Get_byte();
            pTitle = Unpacker.Get_string();
            lJoinTime = Unpacker.Get_int64();
            lLoginTime = Unpacker.Get_int64();
            lRead = Unpacker.Get_int64();
            lAddContribution = Unpacker.Get_int64();
            lTotalAddContribution = Unpacker.Get_int64();
            cContributionTimes = Unpacker.Get_byte();
            lContributionUpdateTime = Unpacker.Get_int64();
            cPointContributionTimes = Unpacker.Get_byte();
            lPointContributionUpdateTime = Unpacker.Get_int64();
            uPost = Unpacker.Get_uint32();
            uReply = Unpacker.Get_uint32();
            nTerritoryScore = Unpacker.Get_int32();
            nLastTerritoryScore = Unpacker.Get_int32();
            cTeamBossPoint = Unpacker.Get_byte();
            lTeamBossUpdateTime = Unpacker.Get_int64();
            cTeamBossPoinAddTimes = Unpacker.Get_byte();
            lTeamBossAddUpdateTime = Unpacker.Get_int64();
            uTeamBossTimes = Unpacker.Get_uint32();
            // The arrays returned here replace the empty ones set at construction. Their order
            // must stay the same as in PackMembers.
            NowMyTeamBoss = Unpacker.GetArray_ProtocolBase<M2C_DB_MYTEAMBOSS>();
            MyTeamBosses = Unpacker.GetArray_ProtocolBase<M2C_DB_MYTEAMBOSS>();
        }
    }
}
