/*
 * Wraps two nested messages, an M2C_SelfData and an M2C_GetPVPEnemyData, and converts them to and
 * from a binary buffer and a comma-separated text form. The nested messages are packed and
 * unpacked in place through the packer and unpacker, each with the ID flag set to false, so no ID
 * is written or read for them. The text form puts each nested message in its own brace group, and
 * DefaultParse reads the two back in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PVPRefreshEnemy : ProtocolBase
    {
        /// <summary>
        /// Null until assigned, unpacked or parsed; DefaultToString calls ToString on both nested
        /// messages, so both must be set before it runs.
        /// </summary>
        public M2C_SelfData PlayerData;
        public M2C_GetPVPEnemyData PVPEnemyData;

        public M2C_PVPRefreshEnemy()
        {
            ID = ProtocolID.M2C_PVPRefreshEnemy;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // This outer ID is written only when packID is true and is separate from the
                // nested messages, which are always packed without one.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The false flag here must match the false passed to GetProtocolBase in UnpackMembers;
            // if one side included the nested ID, every following byte would be misread.
            packer.PackProtocolBase(PlayerData, false);
            packer.PackProtocolBase(PVPEnemyData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Keeps the unpacker's Index after both nested messages were read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            PlayerData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
            PVPEnemyData = Unpacker.GetProtocolBase<M2C_GetPVPEnemyData>(false);
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            // Each nested message appears as "{...}," holding its own ToString output, with
            // PlayerData first and PVPEnemyData second.
            text = text + "{" + PlayerData.ToString() + "},";
            text = text + "{" + PVPEnemyData.ToString() + "},";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // An empty string succeeds and leaves both nested messages unchanged.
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
            // PlayerData is parsed before PVPEnemyData, matching the order of the brace groups in
            // the text; if the first fails, the second is not attempted.
            if (!ParseProtocol<M2C_SelfData>(ref p, out PlayerData)) { return false; }
            if (!ParseProtocol<M2C_GetPVPEnemyData>(ref p, out PVPEnemyData)) { return false; }
            return true;
        }
    }
}
