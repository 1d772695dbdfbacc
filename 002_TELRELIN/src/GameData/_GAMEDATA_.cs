using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace TELRELIN.GameData
{
    /// <summary>
    /// Base of every setting table. A table record is built with new T() while m_Table holds its
    /// row, so field initializers read their columns through the static getters below. A missing
    /// or unreadable cell gives the getter's default (0, or an empty string).
    /// </summary>
    public class _GAMEDATA_
    {
        /// <summary>
        /// The row being loaded: column name to cell text. Per thread, because LoadDataFromXML1
        /// and LoadDataFromXML2 run on two threads at once.
        /// </summary>
        [ThreadStatic]
        protected static Hashtable m_Table;

        /// <summary>
        /// Returns the reader of one setting file by its name, or null when there is none; that
        /// table is then skipped.
        /// </summary>
        public delegate XmlTextReader XmlReaderFunc(string name);

        public enum Race
        {
            PHYSIQUE        = 1,
            SPECIAL         = 2,
            MAGIC           = 3,
            IRON            = 4,
            PLAYER          = 5,
            RACE_MONSTER    = 6,
            RACE_BOSS       = 7,
            FreeBoss        = 8,
            SOLDIER         = 9,
            elf             = 10,
            elite           = 11,
            Doll_1          = 12,
            Doll_2          = 13,
            CRE_NURSING     = 14,
            CRE_PRIDOLULU   = 15,
            FIRE            = 16,
            Holy            = 17,
            CRYSTAL         = 18,
        }

        /// <summary>
        /// The three attack types run MELEE, MAGIC, RANGER in a row (sorting walks them by value,
        /// and battle compares them in a cycle). NONE is one past them: a peculiarity range of
        /// NONE applies to every type and has no type icon.
        /// </summary>
        public enum AtkType
        {
            ADVENTURE_TYPE_MELEE    = 1,
            ADVENTURE_TYPE_MAGIC    = 2,
            ADVENTURE_TYPE_RANGER   = 3,
            NONE                    = 4,
            Light                   = 5,
            Heavy                   = 6,
            atEarth                 = 7,
            atTree                  = 8,
            atWater                 = 9,
        }

        /// <summary>
        /// The story table's type column: 1 main, 2 adventurer, 3 connect, 4 activity.
        /// SIDESTORY ends the range of types that get a story list.
        /// </summary>
        public enum StoryType
        {
            MAIN_STORY          = 1,
            ADVENTURER_STORY    = 2,
            CONNECT_STORY       = 3,
            ACTIVITY_STORY      = 4,
            SIDESTORY           = 5,
        }

        /// <summary>
        /// A story's unlock condition kind; NONE means no condition.
        /// </summary>
        public enum Fintype
        {
            NONE        = 0,
            LEVEL       = 1,
            ADV         = 2,
            FEE         = 3,
            MAP         = 4,
            EVALUATION  = 5,
        }

        /// <summary>
        /// An item's cType, with the values of _ITEMDATA_.Type: armour is AMULET, arms is WEAPON.
        /// </summary>
        public enum ItemType
        {
            ARMOR   = 1,
            ARMS    = 2,
        }

        ////////////////////////////////////////////////////////////////////////////////////////////
        // column getters

        protected static string GetString(string col)
        {
            if (m_Table == null)
                return string.Empty;
            object value = m_Table[col];
            if (value == null)
                return string.Empty;
            return value.ToString();
        }

        protected static byte GetByte(string col)
        {
            byte value;
            if (byte.TryParse(GetString(col), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        protected static int GetInt(string col)
        {
            int value;
            if (int.TryParse(GetString(col), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        protected static uint GetUInt(string col)
        {
            return GetUInt(col, 0);
        }

        protected static uint GetUInt(string col, uint def)
        {
            uint value;
            if (uint.TryParse(GetString(col), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return def;
        }

        protected static ushort GetUShort(string col)
        {
            ushort value;
            if (ushort.TryParse(GetString(col), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        protected static long GetLong(string col)
        {
            long value;
            if (long.TryParse(GetString(col), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        protected static float GetFloat(string col)
        {
            return GetFloat(col, 0f);
        }

        protected static float GetFloat(string col, float def)
        {
            float value;
            if (float.TryParse(GetString(col), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return def;
        }

        /// <summary>
        /// Reads the numbered columns col1 to colN, e.g. param1 to param7.
        /// </summary>
        protected static int[] GetintToArray(string col, int count)
        {
            return GetintToArray(col, count, 0);
        }

        protected static int[] GetintToArray(string col, int count, int def)
        {
            int[] values = new int[count];
            for (int i = 0; i < count; ++i)
            {
                int value;
                if (int.TryParse(GetString(col + (i + 1)), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    values[i] = value;
                else
                    values[i] = def;
            }
            return values;
        }

        protected static string[] GetStringToArray(string col, int count)
        {
            string[] values = new string[count];
            for (int i = 0; i < count; ++i)
                values[i] = GetString(col + (i + 1));
            return values;
        }

        protected static byte[] GetByteToArray(string col, int count)
        {
            byte[] values = new byte[count];
            for (int i = 0; i < count; ++i)
                values[i] = GetByte(col + (i + 1));
            return values;
        }

        protected static uint[] GetUIntToArray(string col, int count)
        {
            uint[] values = new uint[count];
            for (int i = 0; i < count; ++i)
                values[i] = GetUInt(col + (i + 1));
            return values;
        }

        /// <summary>
        /// Reads one cell holding a comma-separated list, e.g. "3,5,8"; an empty cell gives an
        /// empty array.
        /// </summary>
        protected static uint[] GetUIntArray(string col)
        {
            string[] parts = GetString(col).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<uint> values = new List<uint>(parts.Length);
            foreach (string part in parts)
            {
                uint value;
                if (uint.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    values.Add(value);
            }
            return values.ToArray();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////
        // loading

        /// <summary>
        /// First half of the tables: server list, strings, names, levels and adventurers.
        /// </summary>
        public static void LoadDataFromXML1(XmlReaderFunc func)
        {
            LoadTable(func, "set",          _SETDATA_.Load);
            LoadTable(func, "connection",   _CONNECTION_.Load);
            LoadTable(func, "string",       _STRINGDATA_.Load);
            LoadTable(func, "ios",          _IOSDATA_.Load);
            LoadTable(func, "filter",       _FILTERDATA_.Load);
            LoadTable(func, "randomname",   _RANDOMNAMEDATA_.Load);
            LoadTable(func, "exp",          _EXPDATA_.Load);
            LoadTable(func, "guild",        _GUILDDATA_.Load);
            LoadTable(func, "vip",          _VIPDATA_.Load);
            LoadTable(func, "adventurer",   _ADVENTURERDATA_.Load);
            LoadTable(func, "rankup",       _RANKUPDATA_.Load);
            LoadTable(func, "merge",        _MERGEDATA_.Load);
            LoadTable(func, "probup",       _PROBUPDATA_.Load);
            LoadTable(func, "book",         _BOOKDATA_.Load);
            LoadTable(func, "relationship", _RELATIONSHIPDATA_.Load);
            LoadTable(func, "fdialog",      _FDIALOGDATA_.Load);
            LoadTable(func, "iab",          _IABDATA_.Load);
        }

        /// <summary>
        /// Second half of the tables: battle, items, stories, dialogs and maps.
        /// </summary>
        public static void LoadDataFromXML2(XmlReaderFunc func)
        {
            LoadTable(func, "magic",        _MAGICDATA_.Load);
            LoadTable(func, "monster",      _MONSTERDATA_.Load);
            LoadTable(func, "effect",       _EFFECTDATA_.Load);
            LoadTable(func, "combo",        _COMBODATA_.Load);
            LoadTable(func, "item",         _ITEMDATA_.Load);
            LoadTable(func, "itemrein",     _ITEMREINDATA_.Load);
            LoadTable(func, "workshop",     _WORKSHOPDATA_.Load);
            LoadTable(func, "exchange",     _EXCHANGEDATA_.Load);
            LoadTable(func, "explore",      _EXPLOREDATA_.Load);
            LoadTable(func, "drawcard",     _DRAWCARDDATA_.Load);
            LoadTable(func, "award",        _AWARDDATA_.Load);
            LoadTable(func, "story",        _STORYDATA_.Load);
            LoadTable(func, "mdialog",      _MDIALOGDATA_.Load);
            LoadTable(func, "sdialog",      _SDIALOGDATA_.Load);
            LoadTable(func, "tutorial",     _TUTORIALDATA_.Load);
            LoadTable(func, "point",        _POINTDATA_.Load);
            LoadTable(func, "vestiges",     _VESTIGESDATA_.Load);
            LoadTable(func, "peculiarity",  _PECULIARITYDATA_.Load);
        }

        /// <summary>
        /// A table whose reader is null is skipped and keeps what it had.
        /// </summary>
        private static void LoadTable(XmlReaderFunc func, string name, Action<List<Hashtable>> load)
        {
            XmlTextReader reader = func(name);
            if (reader == null)
                return;

            List<Hashtable> rows = ReadRows(reader);
            load(rows);
            m_Table = null;
        }

        /// <summary>
        /// Each element under the root is one row, and each of its attributes one column:
        /// &lt;rows&gt;&lt;row id="1" text="..."/&gt;&lt;/rows&gt;.
        /// </summary>
        private static List<Hashtable> ReadRows(XmlTextReader reader)
        {
            List<Hashtable> rows = new List<Hashtable>();
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element || reader.Depth != 1)
                        continue;

                    Hashtable row = new Hashtable();
                    if (reader.MoveToFirstAttribute())
                    {
                        do
                        {
                            row[reader.Name] = reader.Value;
                        }
                        while (reader.MoveToNextAttribute());
                        reader.MoveToElement();
                    }
                    rows.Add(row);
                }
            }
            finally
            {
                reader.Close();
            }
            return rows;
        }
    }

    /// <summary>
    /// A table keyed by K. m_datas holds the records in key order.
    /// </summary>
    public class _GAMEDATA_<K, T> : _GAMEDATA_ where T : new()
    {
        /// <summary>
        /// Gives the key of the current row; false skips the row.
        /// </summary>
        public delegate bool KeyFunc(out K key);

        /// <summary>
        /// The key of the record being built, read by the constructor. Per thread, like m_Table.
        /// </summary>
        [ThreadStatic]
        private static K s_LoadingKey;

        public static SortedList<K, T> m_datas;

        /// <summary>
        /// The record's key; set before the derived constructor body runs.
        /// </summary>
        public K id;

        public _GAMEDATA_()
        {
            id = s_LoadingKey;
        }

        /// <summary>
        /// Returns default (null) when the key is not in the table.
        /// </summary>
        public static T GetData(K key)
        {
            T value;
            if (m_datas == null || !m_datas.TryGetValue(key, out value))
                return default(T);
            return value;
        }

        /// <summary>
        /// Returns default (null) past the end, so callers can walk the table until null.
        /// </summary>
        public static T GetByIndex(int index)
        {
            if (m_datas == null || index < 0 || index >= m_datas.Count)
                return default(T);
            return m_datas.Values[index];
        }

        public static int GetMaxCount()
        {
            if (m_datas == null)
                return 0;
            return m_datas.Count;
        }

        /// <summary>
        /// The records whose keys lie from lo to hi, both included, in key order.
        /// </summary>
        public static List<T> RangeData(K lo, K hi)
        {
            if (m_datas == null)
                return new List<T>();
            return BinarySearchList.RangeValue(m_datas, lo, hi);
        }

        /// <summary>
        /// Rebuilds the table from the rows: one record per row that func accepts. A null list
        /// leaves the table as it was; a repeated key throws.
        /// </summary>
        public static void Load(List<Hashtable> Data_list, KeyFunc func)
        {
            if (Data_list == null)
                return;

            SortedList<K, T> datas = new SortedList<K, T>(Data_list.Count);
            try
            {
                foreach (Hashtable row in Data_list)
                {
                    m_Table = row;
                    K key;
                    if (!func(out key))
                        continue;
                    s_LoadingKey = key;
                    datas.Add(key, new T());
                }
            }
            finally
            {
                s_LoadingKey = default(K);
                m_Table = null;
            }
            m_datas = datas;
        }
    }

    /// <summary>
    /// A table keyed by the uint column "id"; rows with id 0 are skipped.
    /// </summary>
    public class _GAMEDATA_<T> : _GAMEDATA_<uint, T> where T : new()
    {
        private static bool DefaultKeyFunc(out uint key)
        {
            key = GetUInt("id");
            return key != 0;
        }

        public static void Load(List<Hashtable> Data_list)
        {
            Load(Data_list, DefaultKeyFunc);
        }
    }
}
