/*
 * Carries one account's set of activity counters as a protocol message. The message can be packed
 * to a binary buffer, unpacked from one, written as comma-separated hex text and parsed back from
 * that text. All four paths put the parent's members first and then walk the fields in declaration
 * order, so a field added, removed or retyped must change in PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse together. When the pack or unpack flag is set, a 32-bit
 * protocol ID comes before everything else.
 */
using System;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{   
    /// <summary>
    /// Most counters come in pairs: a wider running total followed by a narrower daily field
    /// (UInt32 with UInt16, or UInt64 with UInt32 for contribution). The last three daily fields
    /// have no total partner.
    /// </summary>
    public class DB_ACHEIVEMENT_DATA : ProtocolBase
    {
        /// <summary>
        /// Signed 64-bit key. It is always the first field after the parent's members in the packed
        /// buffer and in the text form.
        /// </summary>
        public System.Int64 login_id;
        public System.UInt32 summon;
        public System.UInt16 daily_summon;
        public System.UInt32 status_rebuild;
        public System.UInt16 daily_status_rebuild;
        public System.UInt32 status_upgrade;
        public System.UInt16 daily_status_upgrade;
        public System.UInt32 status_upgrade_fail;
        public System.UInt16 daily_status_upgrade_fail;
        public System.UInt32 skill_fusion;
        public System.UInt16 daily_skill_fusion;
        public System.UInt32 skill_fusion_fail;
        public System.UInt16 daily_skill_fusion_fail;
        public System.UInt32 skill_upgrade;
        public System.UInt16 daily_skill_upgrade;
        public System.UInt32 skill_upgrade_fail;
        public System.UInt16 daily_skill_upgrade_fail;
        public System.UInt32 skill_delete;
        public System.UInt16 daily_skill_delete;
        public System.UInt32 reinforce;
        public System.UInt16 daily_reinforce;
        public System.UInt32 mission_win;
        public System.UInt16 daily_mission_win;
        public System.UInt32 mission_lose;
        public System.UInt16 daily_mission_lose;
        public System.UInt32 adventure;
        public System.UInt16 daily_adventure;
        /// <summary>
        /// The only unsigned 64-bit field, and its daily partner is 32 bits rather than 16. Both
        /// widths are mirrored by Pack_uint64/Pack_uint32, Get_uint64/Get_uint32 and
        /// ParseULong/ParseUInt.
        /// </summary>
        public System.UInt64 contribution;
        public System.UInt32 daily_contribution;
        public System.UInt32 hero_rankup;
        public System.UInt16 daily_hero_rankup;
        public System.UInt32 hero_rankup_fail;
        public System.UInt16 daily_hero_rankup_fail;
        public System.UInt16 daily_sp_item;
        /// <summary>
        /// Signed 64-bit, unlike its unsigned neighbours, so it is packed with Pack_int64 and
        /// parsed with ParseLong.
        /// </summary>
        public System.Int64 daily_sp_time;
        public System.UInt16 daily_adventure_recover;

        public DB_ACHEIVEMENT_DATA()
        {
            // Sets the ID that DefaultPack writes as the leading 32-bit value when packID is true.
            ID = ProtocolID.DB_ACHEIVEMENT_DATA;
        }

        /// <summary>
        /// Builds a new packer on each call, so Data is replaced rather than appended to. When
        /// packID is true the ID goes ahead of the fields, and the receiver must then call
        /// DefaultUnpack with unpackID true. Otherwise the ID bytes would be read as the parent's
        /// members and every later field would be shifted.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((System.UInt32)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Writes the parent's members first, then every field in declaration order, using the
        /// packer call that matches its declared type. UnpackMembers must read them back in exactly
        /// this order and width.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            packer.Pack_uint32(this.summon);
            packer.Pack_uint16(this.daily_summon);
            packer.Pack_uint32(this.status_rebuild);
            packer.Pack_uint16(this.daily_status_rebuild);
            packer.Pack_uint32(this.status_upgrade);
            packer.Pack_uint16(this.daily_status_upgrade);
            packer.Pack_uint32(this.status_upgrade_fail);
            packer.Pack_uint16(this.daily_status_upgrade_fail);
            packer.Pack_uint32(this.skill_fusion);
            packer.Pack_uint16(this.daily_skill_fusion);
            packer.Pack_uint32(this.skill_fusion_fail);
            packer.Pack_uint16(this.daily_skill_fusion_fail);
            packer.Pack_uint32(this.skill_upgrade);
            packer.Pack_uint16(this.daily_skill_upgrade);
            packer.Pack_uint32(this.skill_upgrade_fail);
            packer.Pack_uint16(this.daily_skill_upgrade_fail);
            packer.Pack_uint32(this.skill_delete);
            packer.Pack_uint16(this.daily_skill_delete);
            packer.Pack_uint32(this.reinforce);
            packer.Pack_uint16(this.daily_reinforce);
            packer.Pack_uint32(this.mission_win);
            packer.Pack_uint16(this.daily_mission_win);
            packer.Pack_uint32(this.mission_lose);
            packer.Pack_uint16(this.daily_mission_lose);
            packer.Pack_uint32(this.adventure);
            packer.Pack_uint16(this.daily_adventure);
            // Contribution goes out as 64 bits and its daily count as 32 bits, breaking the 32/16
            // pattern of the pairs above.
            packer.Pack_uint64(this.contribution);
            packer.Pack_uint32(this.daily_contribution);
            packer.Pack_uint32(this.hero_rankup);
            packer.Pack_uint16(this.daily_hero_rankup);
            packer.Pack_uint32(this.hero_rankup_fail);
            packer.Pack_uint16(this.daily_hero_rankup_fail);
            // The final three fields have no running-total partner. daily_sp_time is written as a
            // signed 64-bit value between two 16-bit ones.
            packer.Pack_uint16(this.daily_sp_item);
            packer.Pack_int64(this.daily_sp_time);
            packer.Pack_uint16(this.daily_adventure_recover);   
        }

        /// <summary>
        /// Reads from a new unpacker over UnpackData: first the optional ID, then the members.
        /// unpackID must match the packID the sender used.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);
            // Records how far the unpacker advanced, so a caller can tell where this message's
            // bytes ended within UnpackData.
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Mirror of PackMembers: the parent's members first, then each field in the same order
        /// with the matching Get_ width.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.summon = Unpacker.Get_uint32();
            this.daily_summon = Unpacker.Get_uint16();
            this.status_rebuild = Unpacker.Get_uint32();
            this.daily_status_rebuild = Unpacker.Get_uint16();
            this.status_upgrade = Unpacker.Get_uint32();
            this.daily_status_upgrade = Unpacker.Get_uint16();
            this.status_upgrade_fail = Unpacker.Get_uint32();
            this.daily_status_upgrade_fail = Unpacker.Get_uint16();
            this.skill_fusion = Unpacker.Get_uint32();
            this.daily_skill_fusion = Unpacker.Get_uint16();
            this.skill_fusion_fail = Unpacker.Get_uint32();
            this.daily_skill_fusion_fail = Unpacker.Get_uint16();
            this.skill_upgrade = Unpacker.Get_uint32();
            this.daily_skill_upgrade = Unpacker.Get_uint16();
            this.skill_upgrade_fail = Unpacker.Get_uint32();
            this.daily_skill_upgrade_fail = Unpacker.Get_uint16();
            this.skill_delete = Unpacker.Get_uint32();
            this.daily_skill_delete = Unpacker.Get_uint16();
            this.reinforce = Unpacker.Get_uint32();
            this.daily_reinforce = Unpacker.Get_uint16();
            this.mission_win = Unpacker.Get_uint32();
            this.daily_mission_win = Unpacker.Get_uint16();
            this.mission_lose = Unpacker.Get_uint32();
            this.daily_mission_lose = Unpacker.Get_uint16();
            this.adventure = Unpacker.Get_uint32();
            this.daily_adventure = Unpacker.Get_uint16();
            this.contribution = Unpacker.Get_uint64();
            this.daily_contribution = Unpacker.Get_uint32();
            this.hero_rankup = Unpacker.Get_uint32();
            this.daily_hero_rankup = Unpacker.Get_uint16();
            this.hero_rankup_fail = Unpacker.Get_uint32();
            this.daily_hero_rankup_fail = Unpacker.Get_uint16();
            this.daily_sp_item = Unpacker.Get_uint16();
            this.daily_sp_time = Unpacker.Get_int64();
            this.daily_adventure_recover = Unpacker.Get_uint16();
        }

        /// <summary>
        /// Produces the parent's text wrapped as "{...}," (only when that text is non-empty), then
        /// each field in lowercase hexadecimal followed by a comma. For example, summon = 255 gives
        /// "ff,", and login_id = -1 prints its two's-complement form "ffffffffffffffff,".
        /// </summary>
        public override string DefaultToString()
        {
            string Ret = base.DefaultToString();

            if (Ret != string.Empty) Ret = "{" + Ret + "},";

            Ret += this.login_id.ToString("x") + ",";
            Ret += this.summon.ToString("x") + ",";
            Ret += this.daily_summon.ToString("x") + ",";
            Ret += this.status_rebuild.ToString("x") + ",";
            Ret += this.daily_status_rebuild.ToString("x") + ",";
            Ret += this.status_upgrade.ToString("x") + ",";
            Ret += this.daily_status_upgrade.ToString("x") + ",";
            Ret += this.status_upgrade_fail.ToString("x") + ",";
            Ret += this.daily_status_upgrade_fail.ToString("x") + ",";
            Ret += this.skill_fusion.ToString("x") + ",";
            Ret += this.daily_skill_fusion.ToString("x") + ",";
            Ret += this.skill_fusion_fail.ToString("x") + ",";
            Ret += this.daily_skill_fusion_fail.ToString("x") + ",";
            Ret += this.skill_upgrade.ToString("x") + ",";
            Ret += this.daily_skill_upgrade.ToString("x") + ",";
            Ret += this.skill_upgrade_fail.ToString("x") + ",";
            Ret += this.daily_skill_upgrade_fail.ToString("x") + ",";
            Ret += this.skill_delete.ToString("x") + ",";
            Ret += this.daily_skill_delete.ToString("x") + ",";
            Ret += this.reinforce.ToString("x") + ",";
            Ret += this.daily_reinforce.ToString("x") + ",";
            Ret += this.mission_win.ToString("x") + ",";
            Ret += this.daily_mission_win.ToString("x") + ",";
            Ret += this.mission_lose.ToString("x") + ",";
            Ret += this.daily_mission_lose.ToString("x") + ",";
            Ret += this.adventure.ToString("x") + ",";
            Ret += this.daily_adventure.ToString("x") + ",";
            Ret += this.contribution.ToString("x") + ",";
            Ret += this.daily_contribution.ToString("x") + ",";
            Ret += this.hero_rankup.ToString("x") + ",";
            Ret += this.daily_hero_rankup.ToString("x") + ",";
            Ret += this.hero_rankup_fail.ToString("x") + ",";
            Ret += this.daily_hero_rankup_fail.ToString("x") + ",";
            Ret += this.daily_sp_item.ToString("x") + ",";
            Ret += this.daily_sp_time.ToString("x") + ",";
            // Every field, including the last, ends with a comma, so non-empty output always ends
            // in ",".
            Ret += this.daily_adventure_recover.ToString("x") + ",";
            return Ret;
        }

        /// <summary>
        /// Reads fields back in the order DefaultToString writes them, with each Parse helper
        /// advancing p past one value. It returns false at the first helper that fails, and fields
        /// parsed before that point keep their new values. An empty p returns true and leaves every
        /// field unchanged.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            // A leading "{" marks the parent's section. It is stripped and handed to
            // base.DefaultParse, and p then jumps just past the first "}," found. For "{x},ff,..."
            // the jump lands on "ff,...". If no "}," remains, p stays where the parent's parse
            // left it.
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (base.DefaultParse(ref p) == false) return false;

                int Offset = p.IndexOf("},");

                if (Offset >= 0) p = p.Substring(Offset + 2);
            }

            if (ParseLong(ref p, ref this.login_id) == false) return false;
            if (ParseUInt(ref p, ref this.summon) == false) return false;
            if (ParseUShort(ref p, ref this.daily_summon) == false) return false;
            if (ParseUInt(ref p, ref this.status_rebuild) == false) return false;
            if (ParseUShort(ref p, ref this.daily_status_rebuild) == false) return false;
            if (ParseUInt(ref p, ref this.status_upgrade) == false) return false;
            if (ParseUShort(ref p, ref this.daily_status_upgrade) == false) return false;
            if (ParseUInt(ref p, ref this.status_upgrade_fail) == false) return false;
            if (ParseUShort(ref p, ref this.daily_status_upgrade_fail) == false) return false;
            if (ParseUInt(ref p, ref this.skill_fusion) == false) return false;
            if (ParseUShort(ref p, ref this.daily_skill_fusion) == false) return false;
            if (ParseUInt(ref p, ref this.skill_fusion_fail) == false) return false;
            if (ParseUShort(ref p, ref this.daily_skill_fusion_fail) == false) return false;
            if (ParseUInt(ref p, ref this.skill_upgrade) == false) return false;
            if (ParseUShort(ref p, ref this.daily_skill_upgrade) == false) return false;
            if (ParseUInt(ref p, ref this.skill_upgrade_fail) == false) return false;
            if (ParseUShort(ref p, ref this.daily_skill_upgrade_fail) == false) return false;
            if (ParseUInt(ref p, ref this.skill_delete) == false) return false;
            if (ParseUShort(ref p, ref this.daily_skill_delete) == false) return false;
            if (ParseUInt(ref p, ref this.reinforce) == false) return false;
            if (ParseUShort(ref p, ref this.daily_reinforce) == false) return false;
            if (ParseUInt(ref p, ref this.mission_win) == false) return false;
            if (ParseUShort(ref p, ref this.daily_mission_win) == false) return false;
            if (ParseUInt(ref p, ref this.mission_lose) == false) return false;
            if (ParseUShort(ref p, ref this.daily_mission_lose) == false) return false;
            if (ParseUInt(ref p, ref this.adventure) == false) return false;
            if (ParseUShort(ref p, ref this.daily_adventure) == false) return false;
            // ParseULong and ParseUInt here match the 64- and 32-bit widths of contribution and
            // its daily count.
            if (ParseULong(ref p, ref this.contribution) == false) return false;
            if (ParseUInt(ref p, ref this.daily_contribution) == false) return false;
            if (ParseUInt(ref p, ref this.hero_rankup) == false) return false;
            if (ParseUShort(ref p, ref this.daily_hero_rankup) == false) return false;
            if (ParseUInt(ref p, ref this.hero_rankup_fail) == false) return false;
            if (ParseUShort(ref p, ref this.daily_hero_rankup_fail) == false) return false;
            if (ParseUShort(ref p, ref this.daily_sp_item) == false) return false;
            if (ParseLong(ref p, ref this.daily_sp_time) == false) return false;
            if (ParseUShort(ref p, ref this.daily_adventure_recover) == false) return false;
            return true;
        }
    }
}
