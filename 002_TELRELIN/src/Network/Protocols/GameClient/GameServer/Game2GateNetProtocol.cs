/*
 * Each class is a ProtocolBase message that holds a few IDs, small numbers or nested records and
 * converts them both ways, between fields and a binary buffer and between fields and a
 * comma-separated text form. The constructor sets the class's own ProtocolID. DefaultPack
 * optionally writes that ID as a 32-bit prefix, then PackMembers writes the base fields followed
 * by this class's fields in a fixed order, and the result is stored in Data. DefaultUnpack does
 * the reverse, reads the ID only when asked, and stores the reader's final position in
 * UnpackedIndex. In the text pair, numbers are hexadecimal, booleans are 1 or 0, nested records
 * sit inside braces, and a non-empty base part is a leading braced group.
 */
using TELRELIN.Data;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries an array of 64-bit IDs followed by one 64-bit value, lCrystal; the array comes first
    /// in both the binary and the text form.
    /// </summary>
    public class M2C_SellAdventurers : ProtocolBase
    {
        /// <summary>
        /// Written with PackArray and read back with GetArray_int64, so the entry count travels
        /// with the array; DefaultToString passes it to ArrayToString.
        /// </summary>
        public long[] lUniqID;
        public long lCrystal;

        /// <summary>
        /// Setting ID here means a new instance already has the right tag when DefaultPack runs
        /// with packID true; DefaultUnpack with unpackID true later replaces it with whatever the
        /// buffer holds.
        /// </summary>
        public M2C_SellAdventurers()
        {
            this.ID = ProtocolID.M2C_SellAdventurers;
        }

        /// <summary>
        /// A new packer is created on every call, so Data is replaced, not appended to. Pass packID
        /// false when something else frames the message ID; otherwise the buffer starts with the
        /// 32-bit ID.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            // Goes through the virtual PackMembers, so the base fields always precede this class's
            // own.
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Base fields go first because UnpackMembers also reads its base first; the array is
        /// written before lCrystal and must be read back in that order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(this.lUniqID);
            packer.Pack_int64(this.lCrystal);
        }

        /// <summary>
        /// unpackID must match the packID used to build the buffer; reading an ID that is not
        /// there, or skipping one that is, shifts every later field.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // The raw 32-bit value is cast to ProtocolID. A C# enum cast does not check the
                // range, so any number becomes an enum value.
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            // UnpackedIndex keeps the unpacker's position after the last field, so a caller can
            // tell where this message ended inside UnpackData.
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lUniqID = Unpacker.GetArray_int64();
            this.lCrystal = Unpacker.Get_int64();
        }

        /// <summary>
        /// With an empty base string, the result is the array text, a comma, lCrystal in lowercase
        /// hex and a trailing comma; for lCrystal 300 the tail reads 12c,.
        /// </summary>
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            // Only a non-empty base part is wrapped as {base}, so DefaultParse can tell from a
            // leading brace whether base fields are present.
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            return str + ProtocolBase.ArrayToString(this.lUniqID) + "," + this.lCrystal.ToString("x") + ",";
        }

        /// <summary>
        /// Consumes p from the front as each field is read, so any text after this message stays in
        /// p for the caller; the return value is false once any field fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field as it was.
            if (p == string.Empty)
            {
                return true;
            }
            // A leading brace marks the base group written by DefaultToString: the brace is
            // dropped, the base fields are parsed, and p then moves just past the first "},"
            // found.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                // If no "}," remains, p stays where the base parse left it and field parsing
                // continues from there.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // The && short-circuits: if the array fails, lCrystal is not touched, and an array
            // that parsed stays assigned even though the method returns false.
            return ProtocolBase.ParseArray(ref p, out this.lUniqID) && ProtocolBase.ParseLong(ref p, ref this.lCrystal);
        }
    }

    /// <summary>
    /// Carries a single lEaterID followed by an array lSacrificeID; the scalar comes first in both
    /// the binary and the text form.
    /// </summary>
    public class C2M_StrengthenAdventurer : ProtocolBase
    {
        /// <summary>
        /// Written as a signed 64-bit integer and shown in hex text, so 4096 appears as 1000.
        /// </summary>
        public long lEaterID;
        public long[] lSacrificeID;

        public C2M_StrengthenAdventurer()
        {
            this.ID = ProtocolID.C2M_StrengthenAdventurer;
        }

        /// <summary>
        /// Rebuilds Data each time from the optional ID, the base fields, lEaterID and then the
        /// lSacrificeID array.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Swapping these two writes without changing UnpackMembers would make the reader take
        /// array data as lEaterID.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lEaterID);
            packer.PackArray(this.lSacrificeID);
        }

        /// <summary>
        /// Same contract as the other DefaultUnpack methods here: unpackID must match how the
        /// buffer was packed.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Mirrors PackMembers field for field: base, lEaterID, then the array.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterID = Unpacker.Get_int64();
            this.lSacrificeID = Unpacker.GetArray_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // With lEaterID 26 and an empty base, the text starts 1a, then the array text and a
            // final comma.
            return str + this.lEaterID.ToString("x") + "," + ProtocolBase.ArrayToString(this.lSacrificeID) + ",";
        }

        /// <summary>
        /// Reads lEaterID before the array, the same order DefaultToString writes them; if lEaterID
        /// fails, the array field keeps its old value.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Both parsers advance p through the shared ref, so the array is parsed from the text
            // right after lEaterID's comma.
            return ProtocolBase.ParseLong(ref p, ref this.lEaterID) && ProtocolBase.ParseArray(ref p, out this.lSacrificeID);
        }
    }

    /// <summary>
    /// Carries a nested M2C_DB_ADVENTURER_DATA record, an array of 64-bit IDs and lCrystal, in that
    /// order in every form.
    /// </summary>
    public class M2C_StrengthenAdventurer : ProtocolBase
    {
        /// <summary>
        /// Nested record packed through PackProtocolBase and read through GetProtocolBase, with the
        /// same false argument on both sides; changing one side alone would break the layout.
        /// </summary>
        public M2C_DB_ADVENTURER_DATA lEaterData;
        public long[] lSacrificeID;
        public long lCrystal;

        public M2C_StrengthenAdventurer()
        {
            this.ID = ProtocolID.M2C_StrengthenAdventurer;
        }

        /// <summary>
        /// Produces the optional ID, the base fields, then the nested record's bytes, the ID array
        /// and lCrystal.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The nested record is written in full before the array, so the array's position in the
        /// buffer depends on the record's packed size.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.lEaterData, false);
            packer.PackArray(this.lSacrificeID);
            packer.Pack_int64(this.lCrystal);
        }

        /// <summary>
        /// Decodes a buffer built by DefaultPack; the nested record is read as part of
        /// UnpackMembers.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// The record must be read first so the unpacker stands at the array when GetArray_int64
        /// runs.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Passes false, matching the flag in PackMembers.
            this.lEaterData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
            this.lSacrificeID = Unpacker.GetArray_int64();
            this.lCrystal = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // lEaterData must be non-null here, because ToString is called on it directly and a
            // null field throws NullReferenceException. The record's text goes inside braces,
            // followed by the array and lCrystal in hex.
            return str + "{" + this.lEaterData.ToString() + "}," + ProtocolBase.ArrayToString(this.lSacrificeID) + "," + this.lCrystal.ToString("x") + ",";
        }

        /// <summary>
        /// Follows the shared parse pattern: an empty p succeeds at once, and a leading brace is
        /// taken as the base group.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // ParseProtocol starts at the braced record written by DefaultToString; the array and
            // lCrystal are parsed only after it succeeds.
            return ProtocolBase.ParseProtocol<M2C_DB_ADVENTURER_DATA>(ref p, out this.lEaterData) && ProtocolBase.ParseArray(ref p, out this.lSacrificeID) && ProtocolBase.ParseLong(ref p, ref this.lCrystal);
        }
    }

    /// <summary>
    /// Carries two single 64-bit IDs and a one-byte cVIPType.
    /// </summary>
    public class C2M_PeculiarityChange : ProtocolBase
    {
        public long lEaterID;
        public long lSacrificeID;

        /// <summary>
        /// Packed as one byte, so it holds 0 to 255; text shows it in hex, so 11 appears as b.
        /// </summary>
        public byte cVIPType;

        public C2M_PeculiarityChange()
        {
            this.ID = ProtocolID.C2M_PeculiarityChange;
        }

        /// <summary>
        /// Builds Data as the optional ID, the base fields, two 64-bit values and one byte.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Order is lEaterID, lSacrificeID, cVIPType. Here lSacrificeID is a single value, unlike
        /// the array of the same name in the strengthen and rank-up classes.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lEaterID);
            packer.Pack_int64(this.lSacrificeID);
            packer.Pack_byte(this.cVIPType);
        }

        /// <summary>
        /// unpackID must match the packID used when the buffer was produced.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the three fields in the order PackMembers wrote them.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterID = Unpacker.Get_int64();
            this.lSacrificeID = Unpacker.Get_int64();
            this.cVIPType = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // With lEaterID 1, lSacrificeID 2, cVIPType 3 and an empty base, the result is 1,2,3,.
            return str + this.lEaterID.ToString("x") + "," + this.lSacrificeID.ToString("x") + "," + this.cVIPType.ToString("x") + ",";
        }

        /// <summary>
        /// Returns false as soon as a field fails; fields parsed before it keep their new values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // ParseByte fills cVIPType last, matching its place at the end of DefaultToString's
            // output.
            return ProtocolBase.ParseLong(ref p, ref this.lEaterID) && ProtocolBase.ParseLong(ref p, ref this.lSacrificeID) && ProtocolBase.ParseByte(ref p, ref this.cVIPType);
        }
    }

    /// <summary>
    /// Holds the nested record, a single lSacrificeID, a success flag, lCrystal and cVIPType, with
    /// cVIPType last in every form.
    /// </summary>
    public class M2C_PeculiarityChange : ProtocolBase
    {
        public M2C_DB_ADVENTURER_DATA lEaterData;
        public long lSacrificeID;
        /// <summary>
        /// Binary form uses Pack_boolean and Get_boolean; the text form writes 1 for true and 0 for
        /// false, which ParseBool reads back.
        /// </summary>
        public bool bSuccess;
        public long lCrystal;

        public byte cVIPType;

        public M2C_PeculiarityChange()
        {
            this.ID = ProtocolID.M2C_PeculiarityChange;
        }

        /// <summary>
        /// Creates a new packer per call; Data is overwritten with the result.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Write order is the record, lSacrificeID, bSuccess, lCrystal, cVIPType; UnpackMembers and
        /// DefaultParse depend on exactly this sequence.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.lEaterData, false);
            packer.Pack_int64(this.lSacrificeID);
            packer.Pack_boolean(this.bSuccess);
            packer.Pack_int64(this.lCrystal);
            packer.Pack_byte(this.cVIPType);
        }

        /// <summary>
        /// Decodes a buffer laid out by DefaultPack; set unpackID to match how it was packed.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// The nested record is read with the same false flag used in PackMembers.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
            this.lSacrificeID = Unpacker.Get_int64();
            this.bSuccess = Unpacker.Get_boolean();
            this.lCrystal = Unpacker.Get_int64();
            this.cVIPType = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // lEaterData must be non-null. With an empty base, lSacrificeID 16, bSuccess false,
            // lCrystal 100 and cVIPType 0, the text after the braced record is 10,0,64,0,.
            return str + "{" + this.lEaterData.ToString() + "}," + this.lSacrificeID.ToString("x") + "," + (this.bSuccess ? "1" : "0") + "," + this.lCrystal.ToString("x") + "," + this.cVIPType.ToString("x") + ",";
        }

        /// <summary>
        /// An empty p succeeds and leaves all five fields untouched.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Five parsers chained with &&: the first failure stops the chain, and later fields
            // keep their previous values.
            return ProtocolBase.ParseProtocol<M2C_DB_ADVENTURER_DATA>(ref p, out this.lEaterData) && ProtocolBase.ParseLong(ref p, ref this.lSacrificeID) && ProtocolBase.ParseBool(ref p, ref this.bSuccess) && ProtocolBase.ParseLong(ref p, ref this.lCrystal) && ProtocolBase.ParseByte(ref p, ref this.cVIPType);
        }
    }

    /// <summary>
    /// Same field layout as C2M_StrengthenAdventurer, lEaterID then the lSacrificeID array, so only
    /// the ProtocolID tells the two apart in a buffer packed with its ID.
    /// </summary>
    public class C2M_RankUpAdventurer : ProtocolBase
    {
        public long lEaterID;
        public long[] lSacrificeID;

        /// <summary>
        /// The ID set here is the only thing in the binary form that separates this class from the
        /// strengthen request.
        /// </summary>
        public C2M_RankUpAdventurer()
        {
            this.ID = ProtocolID.C2M_RankUpAdventurer;
        }

        /// <summary>
        /// Builds Data as the optional ID, the base fields, lEaterID and the lSacrificeID array.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// lEaterID is written before the array; UnpackMembers and DefaultParse assume that order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lEaterID);
            packer.PackArray(this.lSacrificeID);
        }

        /// <summary>
        /// Same unpack contract as the other classes: unpackID must match packID.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the base, then lEaterID, then the array, mirroring PackMembers.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterID = Unpacker.Get_int64();
            this.lSacrificeID = Unpacker.GetArray_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // For lEaterID 255 with an empty base, the text starts ff, followed by the array text
            // and a trailing comma.
            return str + this.lEaterID.ToString("x") + "," + ProtocolBase.ArrayToString(this.lSacrificeID) + ",";
        }

        /// <summary>
        /// Uses the same brace handling as the other DefaultParse methods before reading this
        /// class's two fields.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // lEaterID is parsed first; the array is parsed only if that succeeds.
            return ProtocolBase.ParseLong(ref p, ref this.lEaterID) && ProtocolBase.ParseArray(ref p, out this.lSacrificeID);
        }
    }

    /// <summary>
    /// Same layout as M2C_StrengthenAdventurer, nested record, ID array, lCrystal; only its
    /// ProtocolID differs.
    /// </summary>
    public class M2C_RankUpAdventurer : ProtocolBase
    {
        public M2C_DB_ADVENTURER_DATA lEaterData;
        public long[] lSacrificeID;
        public long lCrystal;

        public M2C_RankUpAdventurer()
        {
            this.ID = ProtocolID.M2C_RankUpAdventurer;
        }

        /// <summary>
        /// Produces the optional ID, the base fields, then the record, the array and lCrystal.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The nested record goes first, with the same false flag that UnpackMembers passes to
        /// GetProtocolBase.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.lEaterData, false);
            packer.PackArray(this.lSacrificeID);
            packer.Pack_int64(this.lCrystal);
        }

        /// <summary>
        /// Decodes a DefaultPack buffer; unpackID must agree with how it was built.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Field order must stay identical to PackMembers, or the array and lCrystal are read from
        /// the wrong offsets.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
            this.lSacrificeID = Unpacker.GetArray_int64();
            this.lCrystal = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // lEaterData must be non-null; its ToString output goes inside braces, followed by the
            // array and lCrystal in hex.
            return str + "{" + this.lEaterData.ToString() + "}," + ProtocolBase.ArrayToString(this.lSacrificeID) + "," + this.lCrystal.ToString("x") + ",";
        }

        /// <summary>
        /// Empty p counts as success, and a leading brace starts the base group.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Parses the record, the array and lCrystal in the same order DefaultToString wrote
            // them, stopping at the first failure.
            return ProtocolBase.ParseProtocol<M2C_DB_ADVENTURER_DATA>(ref p, out this.lEaterData) && ProtocolBase.ParseArray(ref p, out this.lSacrificeID) && ProtocolBase.ParseLong(ref p, ref this.lCrystal);
        }
    }

    /// <summary>
    /// Same field layout as C2M_PeculiarityChange, two 64-bit IDs and a byte; only the ProtocolID
    /// tells them apart.
    /// </summary>
    public class C2M_SkillCombine : ProtocolBase
    {
        public long lEaterID;
        public long lSacrificeID;
        public byte cVIPType;

        public C2M_SkillCombine()
        {
            this.ID = ProtocolID.C2M_SkillCombine;
        }

        /// <summary>
        /// Builds Data as the optional ID, the base fields, lEaterID, lSacrificeID and cVIPType.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Two 64-bit values then one byte; UnpackMembers reads them back in the same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lEaterID);
            packer.Pack_int64(this.lSacrificeID);
            packer.Pack_byte(this.cVIPType);
        }

        /// <summary>
        /// unpackID must match the packID used to create UnpackData.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Mirrors PackMembers exactly.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterID = Unpacker.Get_int64();
            this.lSacrificeID = Unpacker.Get_int64();
            this.cVIPType = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // With lEaterID 10, lSacrificeID 11 and cVIPType 1, the text is a,b,1, after any
            // braced base group.
            return str + this.lEaterID.ToString("x") + "," + this.lSacrificeID.ToString("x") + "," + this.cVIPType.ToString("x") + ",";
        }

        /// <summary>
        /// Brace handling and early exit follow the same pattern as every other DefaultParse method
        /// in this file.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // The three parsers run in the order DefaultToString writes the fields.
            return ProtocolBase.ParseLong(ref p, ref this.lEaterID) && ProtocolBase.ParseLong(ref p, ref this.lSacrificeID) && ProtocolBase.ParseByte(ref p, ref this.cVIPType);
        }
    }

    /// <summary>
    /// Compared with M2C_PeculiarityChange, adds uSkillID, an unsigned 32-bit value, between
    /// lCrystal and cVIPType.
    /// </summary>
    public class M2C_SkillCombine : ProtocolBase
    {
        public M2C_DB_ADVENTURER_DATA lEaterData;
        public long lSacrificeID;
        public bool bSuccess;
        public long lCrystal;
        /// <summary>
        /// Packed with Pack_uint32 and parsed with ParseUInt; the text shows it in hex, so 1000
        /// appears as 3e8.
        /// </summary>
        public uint uSkillID;

        public byte cVIPType;

        public M2C_SkillCombine()
        {
            this.ID = ProtocolID.M2C_SkillCombine;
        }

        /// <summary>
        /// Creates a fresh packer, so each call overwrites Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Write order is the record, lSacrificeID, bSuccess, lCrystal, uSkillID, cVIPType; any
        /// change must be made in UnpackMembers, DefaultToString and DefaultParse as well.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.lEaterData, false);
            packer.Pack_int64(this.lSacrificeID);
            packer.Pack_boolean(this.bSuccess);
            packer.Pack_int64(this.lCrystal);
            packer.Pack_uint32(this.uSkillID);
            packer.Pack_byte(this.cVIPType);
        }

        /// <summary>
        /// Same contract as the other unpack methods: unpackID must agree with the buffer.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the six fields in PackMembers' order, with uSkillID as a 32-bit unsigned value
        /// before the final byte.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
            this.lSacrificeID = Unpacker.Get_int64();
            this.bSuccess = Unpacker.Get_boolean();
            this.lCrystal = Unpacker.Get_int64();
            this.uSkillID = Unpacker.Get_uint32();
            this.cVIPType = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // lEaterData must be non-null. For bSuccess true, lCrystal 0, uSkillID 1000 and
            // cVIPType 2, the tail after lSacrificeID is 1,0,3e8,2,.
            return str + "{" + this.lEaterData.ToString() + "}," + this.lSacrificeID.ToString("x") + "," + (this.bSuccess ? "1" : "0") + "," + this.lCrystal.ToString("x") + "," + this.uSkillID.ToString("x") + "," + this.cVIPType.ToString("x") + ",";
        }

        /// <summary>
        /// Empty p succeeds without touching any field.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Six parsers in DefaultToString's order; the chain stops at the first failure, and
            // fields set before it keep their new values.
            return ProtocolBase.ParseProtocol<M2C_DB_ADVENTURER_DATA>(ref p, out this.lEaterData) && ProtocolBase.ParseLong(ref p, ref this.lSacrificeID) && ProtocolBase.ParseBool(ref p, ref this.bSuccess) && ProtocolBase.ParseLong(ref p, ref this.lCrystal) && ProtocolBase.ParseUInt(ref p, ref this.uSkillID) && ProtocolBase.ParseByte(ref p, ref this.cVIPType);
        }
    }

    /// <summary>
    /// Carries one 64-bit lEaterID and one unsigned 32-bit uSkillID.
    /// </summary>
    public class C2M_SkillDelet : ProtocolBase
    {
        public long lEaterID;
        public uint uSkillID;

        public C2M_SkillDelet()
        {
            this.ID = ProtocolID.C2M_SkillDelet;
        }

        /// <summary>
        /// Builds Data as the optional ID, the base fields, lEaterID and uSkillID.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Writes the 64-bit value before the 32-bit one; UnpackMembers reads them in that order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lEaterID);
            packer.Pack_uint32(this.uSkillID);
        }

        /// <summary>
        /// unpackID must match how the buffer was packed.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads lEaterID, then uSkillID, matching PackMembers.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterID = Unpacker.Get_int64();
            this.uSkillID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // With lEaterID 255 and uSkillID 16 and an empty base, the result is ff,10,.
            return str + this.lEaterID.ToString("x") + "," + this.uSkillID.ToString("x") + ",";
        }

        /// <summary>
        /// Follows the shared parse pattern before reading the two fields.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // uSkillID is parsed only after lEaterID succeeds.
            return ProtocolBase.ParseLong(ref p, ref this.lEaterID) && ProtocolBase.ParseUInt(ref p, ref this.uSkillID);
        }
    }

    /// <summary>
    /// Holds only a nested M2C_DB_ADVENTURER_DATA record beyond the base fields.
    /// </summary>
    public class M2C_SkillDelet : ProtocolBase
    {
        public M2C_DB_ADVENTURER_DATA lEaterData;

        public M2C_SkillDelet()
        {
            this.ID = ProtocolID.M2C_SkillDelet;
        }

        /// <summary>
        /// Data holds the optional ID, the base fields and the record's bytes.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The false flag must match the one passed to GetProtocolBase in UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.lEaterData, false);
        }

        /// <summary>
        /// unpackID must agree with how the buffer was packed.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads back the single nested record with the same false flag.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lEaterData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // lEaterData must be non-null, since ToString is called on it directly; the output is
            // the record's text in braces and a trailing comma.
            return str + "{" + this.lEaterData.ToString() + "},";
        }

        /// <summary>
        /// Empty p succeeds and leaves lEaterData as it was.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // The result is ParseProtocol's result alone, because the record is this class's only
            // field.
            return ProtocolBase.ParseProtocol<M2C_DB_ADVENTURER_DATA>(ref p, out this.lEaterData);
        }
    }

    /// <summary>
    /// Carries one byte, group.
    /// </summary>
    public class C2M_TechLevelUp : ProtocolBase
    {
        public byte group;

        public C2M_TechLevelUp()
        {
            this.ID = ProtocolID.C2M_TechLevelUp;
        }

        /// <summary>
        /// Data holds the optional ID, the base fields and one byte.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Single byte, so group ranges from 0 to 255.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(this.group);
        }

        /// <summary>
        /// unpackID must match the packID used to produce UnpackData.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the one byte that PackMembers wrote.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.group = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // With group 10 and an empty base, the result is a,.
            return str + this.group.ToString("x") + ",";
        }

        /// <summary>
        /// Empty p succeeds and leaves group unchanged.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // ParseByte reads the hex byte that DefaultToString wrote.
            return ProtocolBase.ParseByte(ref p, ref this.group);
        }
    }

    /// <summary>
    /// Three bytes, group, level and point, each 0 to 255, always in that order.
    /// </summary>
    public class M2C_TechLevel : ProtocolBase
    {
        public byte group;
        public byte level;
        public byte point;

        public M2C_TechLevel()
        {
            this.ID = ProtocolID.M2C_TechLevel;
        }

        /// <summary>
        /// Data holds the optional ID, the base fields and three bytes.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Byte order group, level, point must match UnpackMembers and the text form.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(this.group);
            packer.Pack_byte(this.level);
            packer.Pack_byte(this.point);
        }

        /// <summary>
        /// Same unpack contract: unpackID must agree with the buffer.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the three bytes in PackMembers' order.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.group = Unpacker.Get_byte();
            this.level = Unpacker.Get_byte();
            this.point = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // With group 1, level 12 and point 255, the text is 1,c,ff,.
            return str + this.group.ToString("x") + "," + this.level.ToString("x") + "," + this.point.ToString("x") + ",";
        }

        /// <summary>
        /// A leading brace marks the base group; then the three bytes are parsed.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // A failure in level stops the chain, so point keeps its previous value.
            return ProtocolBase.ParseByte(ref p, ref this.group) && ProtocolBase.ParseByte(ref p, ref this.level) && ProtocolBase.ParseByte(ref p, ref this.point);
        }
    }

    /// <summary>
    /// Wraps one nested DB_QUEST_DATA record after the base fields.
    /// </summary>
    public class M2C_QuestStatus : ProtocolBase
    {
        public DB_QUEST_DATA dbQuestData;

        public M2C_QuestStatus()
        {
            this.ID = ProtocolID.M2C_QuestStatus;
        }

        /// <summary>
        /// Data holds the optional ID, the base fields and the quest record's bytes.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The false flag must match the one GetProtocolBase receives in UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.dbQuestData, false);
        }

        /// <summary>
        /// unpackID must match the packID the buffer was built with.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the quest record back as DB_QUEST_DATA with the same false flag.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.dbQuestData = Unpacker.GetProtocolBase<DB_QUEST_DATA>(false);
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            // dbQuestData must be non-null, since ToString is called on it directly; its text is
            // wrapped in braces.
            return str + "{" + this.dbQuestData.ToString() + "},";
        }

        /// <summary>
        /// Empty p counts as success and leaves dbQuestData unchanged.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // The return value is ParseProtocol's result for the quest record, this class's only
            // field.
            return ProtocolBase.ParseProtocol<DB_QUEST_DATA>(ref p, out this.dbQuestData);
        }
    }
}
