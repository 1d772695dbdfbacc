/*
 * Files double-storyline dialog rows into one shared sorted list and returns one group's rows on
 * request. Each row's key has the group in the high 32 bits and its id in the low 32 bits. A
 * group's rows therefore sit together, ordered by id rather than uOrder.
 */
using System.Collections.Generic;
using TELRELIN;

namespace TELRELIN.GameData
{
    // 编辑器中的增加对话的数据结构，双主线剧情使用
    public class _SDIALOGDATA_ : _GAMEDATA_<_SDIALOGDATA_>
    {
        public uint uGroup              = GetUInt("group");                         //对话组ID
        public uint uOrder              = GetUInt("order");                             //对话组内使用顺序
        public string pAtlas            = GetString("atlas");                          //小细节贴图图集
        public string pSprite           = GetString("sprite");                           //小细节贴图名称
        public byte cShy                = GetByte("shy");                                 //小细节贴图是否进行闪烁处理（播放动画）
        public byte cTpos               = GetByte("tpos");                                   //小细节贴图添加到的位置（上：1，下：2）
        public byte cHorizontal         = GetByte("horizontal") ;                       //小细节贴图的出现方向（左：1，右：2，上：3，下：4）
        public string pCaller           = GetString("caller");                                       //对话人
        public string pContent          = GetString("content");                             //对话内容

        protected static SortedList<ulong, _SDIALOGDATA_> DialogCollection = new SortedList<ulong, _SDIALOGDATA_>();

        public _SDIALOGDATA_() : base()
        {
            // uGroup is widened to ulong before the multiply, so group 7 with id 12 gives 7·2^32 +
            // 12; a repeated key throws on Add.
            DialogCollection.Add((uGroup * 0x100000000UL) + id, this);
        }

        public static List<_SDIALOGDATA_> GetDialog(uint uDialogID)
        {
            return BinarySearchList.RangeValue(DialogCollection, uDialogID * 0x100000000UL, uDialogID * 0x100000000UL + 0xffffffff);
        }
    }
}
