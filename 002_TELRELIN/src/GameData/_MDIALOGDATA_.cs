/*
 * Builds static lookups of dialog rows as each row is constructed and answers three kinds of query
 * from them. Rows with an id above 20000 go into the witch tables and all others into the maid
 * tables. Within each group, rows are keyed by cOrder. A group's head row (uGroup equal to its own
 * id) also records how the group is reached: either vestige keys mapped to the group, or the group
 * mapped to a level threshold. GetFeelingDialog, GetVesDialog and GetGroupDialog read these
 * tables, and each treats cServant 1 as witch and any other value as maid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;

namespace TELRELIN.GameData
{
    // 编辑器中的增加对话的数据结构
    public class _MDIALOGDATA_ : _GAMEDATA_<_MDIALOGDATA_>
    {
        public uint uGroup              = GetUInt("group");                         //对话组ID
        public byte cOrder              = GetByte("order");                             //对话组内使用顺序
        public byte cPos                = GetByte("pos");                               //说话人位置（左：1，右：2）
        public Talker cTalker           = (Talker)GetByte("talker");                                 //说话人（菲妮薇：1，菲鲁米：2）
        public DialogType cType         = (DialogType)GetByte("type");                                 //对话类型（1，2）
        public string pContent          = GetString("dialog");                             //对话内容
        public Finterm cFinType         = (Finterm)GetByte("finterm");                               //完成条件类型（1，2）
        public uint[] uFinVal           = GetUIntArray("finval");                         //完成条件内容（索引）

        /// <summary>
        /// Cast from the talker byte with no range check; values outside 1 to 5 become unnamed
        /// Talker values.
        /// </summary>
        public enum Talker : byte
        {
            FENIEVI = 1 ,
            FERUMI  = 2 ,
            ETIYA   = 3 ,
            SERISU  = 4 ,
            USER    = 5 ,
        }

        /// <summary>
        /// The constructor only tests VESTIGES; FEELING and any other byte take the feeling branch.
        /// </summary>
        public enum DialogType : byte
        {
            FEELING                 = 1 ,
            VESTIGES                = 2 ,
        }

        public enum Finterm : byte
        {
            PLAYERLEVEL             = 1 ,
            VESTIGES                = 2 ,
        }

        /// <summary>
        /// Maid group id mapped to (cOrder mapped to row), filled by rows whose id is 20000 or
        /// less.
        /// </summary>
        protected static SortedList<uint, SortedList<uint, _MDIALOGDATA_>> MaidDialog = new SortedList<uint, SortedList<uint, _MDIALOGDATA_>>();
        /// <summary>
        /// Maps a maid vestige key (an entry from a head row's finval list) to its group id; the
        /// first group registered for a key keeps it.
        /// </summary>
        protected static SortedList<uint, uint> MaidVesDialog = new SortedList<uint, uint>();
        /// <summary>
        /// Maid head-row group id mapped to a level threshold taken from finval[0], or 0 when that
        /// list is empty.
        /// </summary>
        protected static SortedList<uint, uint> MaidFeelingDialog = new SortedList<uint, uint>();

        /// <summary>
        /// Witch counterparts of the three maid tables, filled by rows whose id is above 20000.
        /// </summary>
        protected static SortedList<uint, SortedList<uint, _MDIALOGDATA_>> WitchDialog = new SortedList<uint, SortedList<uint, _MDIALOGDATA_>>();
        protected static SortedList<uint, uint> WitchVesDialog = new SortedList<uint, uint>();
        protected static SortedList<uint, uint> WitchFeelingDialog = new SortedList<uint, uint>();


        /// <summary>
        /// Field initializers run before this body, so uGroup, cOrder, cType, cFinType and uFinVal
        /// already hold the row's values here.
        /// </summary>
        public _MDIALOGDATA_() : base()
        {
            // An id above 20000 goes to the witch tables; id 20000 itself and anything below go to
            // the maid tables.
            if (id > 20000)
            {
                // SortedList.Add throws ArgumentException on a repeated key, so two rows that
                // share both group and order fail here.
                if (WitchDialog.ContainsKey(uGroup))
                {
                    (WitchDialog[uGroup]).Add(cOrder, this);
                }
                else
                {
                    SortedList<uint, _MDIALOGDATA_> temp = new SortedList<uint, _MDIALOGDATA_>();
                    temp.Add(cOrder, this);
                    WitchDialog.Add(uGroup, temp);
                }

                if (cType == DialogType.VESTIGES)
                {
                    // Only a head row with a vestiges condition registers here; each finval entry
                    // becomes a key that points to this group.
                    if (uGroup == id && cFinType == Finterm.VESTIGES)
                    {
                        for (int i = 0; i < uFinVal.Length; ++i)
                        {
                            if (!WitchVesDialog.ContainsKey(uFinVal[i]))
                            {
                                WitchVesDialog.Add(uFinVal[i], uGroup);
                            }
                        }
                    }
                }
                else
                {
                    // A head row of any other type registers its group with the threshold
                    // finval[0], or 0 when finval is empty.
                    if (uGroup == id)
                    {
                        if (uFinVal.Length > 0)
                        {
                            WitchFeelingDialog.Add(uGroup, uFinVal[0]);
                        }
                        else
                        {
                            WitchFeelingDialog.Add(uGroup, 0);
                        }
                    }
                }
            }
            else
            {
                if (MaidDialog.ContainsKey(uGroup))
                {
                    (MaidDialog[uGroup]).Add(cOrder, this);
                }
                else
                {
                    SortedList<uint, _MDIALOGDATA_> temp = new SortedList<uint, _MDIALOGDATA_>();
                    temp.Add(cOrder, this);
                    MaidDialog.Add(uGroup, temp);
                }

                if (cType == DialogType.VESTIGES)
                {
                    if (uGroup == id && cFinType == Finterm.VESTIGES)
                    {
                        for (int i = 0; i < uFinVal.Length; ++i)
                        {
                            if (!MaidVesDialog.ContainsKey(uFinVal[i]))
                            {
                                MaidVesDialog.Add(uFinVal[i], uGroup);
                            }
                        }
                    }
                }
                else
                {
                    if (uGroup == id)
                    {
                        if (uFinVal.Length > 0)
                        {
                            MaidFeelingDialog.Add(uGroup, uFinVal[0]);
                        }
                        else
                        {
                            MaidFeelingDialog.Add(uGroup, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks one random feeling group whose threshold is strictly below cLevel and returns a
        /// new list of that group's rows by order. For example, a threshold of 5 qualifies at level
        /// 6 but not at level 5, and a threshold of 0 never qualifies at level 0.
        /// </summary>
        public static SortedList<uint, _MDIALOGDATA_> GetFeelingDialog(byte cServant, byte cLevel)
        {
            List<uint> tempID = new List<uint>();

            if (cServant == 1)
            {
                SortedList<uint, _MDIALOGDATA_> temp = new SortedList<uint, _MDIALOGDATA_>();

                for (int i = 0; i < WitchFeelingDialog.Count; ++i)
                {
                    if (WitchFeelingDialog.ElementAt(i).Value < cLevel)
                    {
                        tempID.Add(WitchFeelingDialog.ElementAt(i).Key);
                    }
                }

                // The bound check keeps tempID from being indexed past its end; with no qualifying
                // group Count is 0, so a non-negative ran fails the check and null is returned.
                int ran = Utility.GetRandomInt(tempID.Count);
                if (ran < tempID.Count)
                {
                    if (WitchDialog.ContainsKey(tempID[ran]))
                    {
                        for (int i = 0; i < WitchDialog[tempID[ran]].Count; ++i)
                        {
                            // The returned list is new, but its values are the same row instances
                            // held in WitchDialog.
                            temp.Add(WitchDialog[tempID[ran]].ElementAt(i).Key, WitchDialog[tempID[ran]].ElementAt(i).Value);
                        }

                        return temp;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                SortedList<uint, _MDIALOGDATA_> temp = new SortedList<uint, _MDIALOGDATA_>();

                for (int i = 0; i < MaidFeelingDialog.Count; ++i)
                {
                    if (MaidFeelingDialog.ElementAt(i).Value < cLevel)
                    {
                        tempID.Add(MaidFeelingDialog.ElementAt(i).Key);
                    }
                }

                int ran = Utility.GetRandomInt(tempID.Count);
                if (ran < tempID.Count)
                {
                    if (MaidDialog.ContainsKey(tempID[ran]))
                    {
                        for (int i = 0; i < MaidDialog[tempID[ran]].Count; ++i)
                        {
                            temp.Add(MaidDialog[tempID[ran]].ElementAt(i).Key, MaidDialog[tempID[ran]].ElementAt(i).Value);
                        }

                        return temp;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Finds the group registered for map uMap and returns a new list of its rows by order, or
        /// null when no group is registered for that map.
        /// </summary>
        public static SortedList<uint, _MDIALOGDATA_> GetVesDialog(byte cServant, uint uMap)
        {
            if (cServant == 1)
            {
                SortedList<uint, _MDIALOGDATA_> temp = new SortedList<uint, _MDIALOGDATA_>();

                if (WitchVesDialog.ContainsKey(uMap) && WitchDialog.ContainsKey(WitchVesDialog[uMap]))
                {
                    for (int i = 0; i < WitchDialog[WitchVesDialog[uMap]].Count; ++i)
                    {
                        temp.Add(WitchDialog[WitchVesDialog[uMap]].ElementAt(i).Key, WitchDialog[WitchVesDialog[uMap]].ElementAt(i).Value);
                    }
                    return temp;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                SortedList<uint, _MDIALOGDATA_> temp = new SortedList<uint, _MDIALOGDATA_>();

                if (MaidVesDialog.ContainsKey(uMap) && MaidDialog.ContainsKey(MaidVesDialog[uMap]))
                {
                    for (int i = 0; i < MaidDialog[MaidVesDialog[uMap]].Count; ++i)
                    {
                        temp.Add(MaidDialog[MaidVesDialog[uMap]].ElementAt(i).Key, MaidDialog[MaidVesDialog[uMap]].ElementAt(i).Value);
                    }
                    return temp;
                }
                else
                {
                    return null;
                }
            }
        }

        // 由对话组id获得该对话组
        // cServant = 0女仆对话组，1魔女对话组
        // group = 对话组id
        // 返回所需的对话组
        public static SortedList<uint, _MDIALOGDATA_> GetGroupDialog(byte cServant, uint group)
        {
            // Stays null when the key is absent, because TryGetValue sets the out value to default
            // on a miss.
            SortedList<uint, _MDIALOGDATA_> dialoggroup = null;
                
            if (cServant == 1)
            {
                // Group ids are stored in full, so the caller's short number is offset: witch
                // group 3 is key 20003 and maid group 3 is key 10003.
                WitchDialog.TryGetValue(20000 + group, out dialoggroup);
            }
            else
            {
                MaidDialog.TryGetValue(10000 + group, out dialoggroup);
            }

            return dialoggroup;
        }
	}
}
