/*
 * Holds one story row from editor data and sorts each constructed row into shared lists by story
 * type and force. Field initializers read the columns, including four parallel completion slots
 * (fintype, finterm array, finval). The constructor body then routes the row into the main,
 * adventurer, connect or activity lists, keyed by id. The static getters return those shared lists
 * themselves, not copies, so a change made through a returned list is seen by every later caller.
 */
using System.Collections.Generic;
using TELRELIN;

namespace TELRELIN.GameData
{
    // 编辑器中的Story的数据结构
	public class _STORYDATA_ : _GAMEDATA_<_STORYDATA_>
	{
		public string pName             = GetString("name");
		public string pTitle            = GetString("title");
        /// <summary>
        /// Compared as a raw byte in the constructor against 1, 2 and 3.
        /// </summary>
        public byte cForce              = GetByte("force");                                 //所属客服门
		public uint uBefore             = GetUInt("before");                             //前置副本（雷迪亚线章节需要）
		public _GAMEDATA_.StoryType cType       = (_GAMEDATA_.StoryType)GetByte("type");                                  //剧情类型（1主线 2伙伴 3CP 4其他）
		public uint uDialog             = GetUInt("dialog");                             //关联对话

		public _GAMEDATA_.Fintype cFintype1     = (_GAMEDATA_.Fintype)GetByte("fintype1");                            //1 - 冒险者阶段 / 2 - 证物殿堂 / 3 - 冒险者数量 / 4 - 冒险者评级 5 - 任务完结
        /// <summary>
        /// Each condition slot carries an array here, so one condition can name several terms.
        /// </summary>
        public uint[] uFinterm1         = GetUIntArray("finterm1");                  //冒险者阶段|证物殿堂|等级 需要交互的冒险者ID  / 冒险者数量(0 - 获得具体的冒险者) / 冒险者评级（1 - 最高评级 / 2 - 至少存在1个金级冒险者 / 3 - 至少存在1个金级以上冒险者） / 5 - 任务结束判断（1 - 任务结束）
        public int nFinval1             = GetInt("finval1");                             //冒险者阶段|证物殿堂|等级 的要求等级步骤 | 冒险者数量 / 冒险者评级的要求数量

		public _GAMEDATA_.Fintype cFintype2     = (_GAMEDATA_.Fintype)GetByte("fintype2");
        public uint[] uFinterm2         = GetUIntArray("finterm2");
        public int nFinval2             = GetInt("finval2");

		public _GAMEDATA_.Fintype cFintype3     = (_GAMEDATA_.Fintype)GetByte("fintype3");
        public uint[] uFinterm3         = GetUIntArray("finterm3");
        public int nFinval3             = GetInt("finval3");

		public _GAMEDATA_.Fintype cFintype4     = (_GAMEDATA_.Fintype)GetByte("fintype4");
        public uint[] uFinterm4         = GetUIntArray("finterm4");
        public int nFinval4             = GetInt("finval4");

		public uint uCrystal            = GetUInt("crystal");                           //潜影水晶奖励数
		public uint uReputation         = GetUInt("reputation");                        //声望奖励数
		public uint uPoint              = GetUInt("point");                             //积分奖励数
        

        /// <summary>
        /// Maid and witch main-story lists; a row with force 3 is added to both.
        /// </summary>
        protected static SortedList<uint, _STORYDATA_> MaidMainStory = new SortedList<uint, _STORYDATA_>();

        protected static SortedList<uint, _STORYDATA_> WitchMainStory = new SortedList<uint, _STORYDATA_>();

        protected static SortedList<uint, _STORYDATA_> AdventurerStory = new SortedList<uint, _STORYDATA_>();

        protected static SortedList<uint, _STORYDATA_> ConnectStory = new SortedList<uint, _STORYDATA_>();

        /// <summary>
        /// Activity lists; unlike main stories, any force other than 1 or 2, including 0, lands in
        /// both.
        /// </summary>
        protected static SortedList<uint, _STORYDATA_> MaidActivityStory = new SortedList<uint, _STORYDATA_>();

        protected static SortedList<uint, _STORYDATA_> WitchActivityStory = new SortedList<uint, _STORYDATA_>();

        /// <summary>
        /// Its values are the same numbers the constructor compares cForce against.
        /// </summary>
        public enum Force : byte
        {
            MAID                    = 1 ,
            WITCH                   = 2 ,
            ALL                     = 3,
        }

        public _STORYDATA_() : base()
        {
            // Story types with no case here add the row to no list, and so do main stories whose
            // force is not 1, 2 or 3.
            switch (cType)
            {
                case _GAMEDATA_.StoryType.MAIN_STORY:
                {
                    if(cForce == 1)
                    {
                        // SortedList.Add throws on a repeated id, so building the same id twice
                        // fails here.
                        MaidMainStory.Add(id, this);    
                    }
                    if(cForce == 2)
                    {
                        WitchMainStory.Add(id, this);
                    }
                    if(cForce == 3)
                    {
                        MaidMainStory.Add(id, this);
                        WitchMainStory.Add(id, this);
                    }
                }
                break;
                case _GAMEDATA_.StoryType.ADVENTURER_STORY:
                {
                    AdventurerStory.Add(id, this);  
                }
                break;
                case _GAMEDATA_.StoryType.CONNECT_STORY:
                {
                    ConnectStory.Add(id, this);    
                }
                break;
                case _GAMEDATA_.StoryType.ACTIVITY_STORY:
                {
                    // Force 3, 0 or any other value falls to the else branch and registers in both
                    // activity lists.
                    if(cForce == 1)
                    {
                        MaidActivityStory.Add(id, this);    
                    }
                    else if(cForce == 2)
                    {
                        WitchActivityStory.Add(id, this);
                    }
                    else
                    {
                        MaidActivityStory.Add(id, this);
                        WitchActivityStory.Add(id, this);
                    }
                }
                break;
            }
        }
        
        /// <summary>
        /// cServant 1 returns the witch list; every other value, including 0, returns the maid
        /// list.
        /// </summary>
        public static SortedList<uint, _STORYDATA_> GetMainStory(byte cServant)
        {
            return cServant == 1 ? WitchMainStory : MaidMainStory;
        }

        /// <summary>
        /// Returns the live shared list, so it also shows rows constructed after the call.
        /// </summary>
        public static SortedList<uint, _STORYDATA_> GetAdventurerStory()
        {
            return AdventurerStory;
        }

        public static SortedList<uint, _STORYDATA_> GetConnectStory()
        {
            return ConnectStory;
        }

        public static SortedList<uint, _STORYDATA_> GetActivityStory(byte cServant)
        {
            return cServant == 1 ? WitchActivityStory : MaidActivityStory;
        }

	}
}
