using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;

namespace TELRELIN.GameData
{
    // 编辑器中的EffectData的粒子编辑器的每一个事项的数据结构
    public class _EFFECTDATA_ : _GAMEDATA_<_EFFECTDATA_>
    {
        /// <summary>
        /// Last key handed out. Rows of the same id receive consecutive keys under id * 0x10000.
        /// </summary>
        private static uint m_qLastKey = 0;
        protected static KeyFunc m_KeyFunc = MakeKey;

        /// <summary>
        /// Field initializers read from the current row, so each instance is built while the base
        /// sets up m_Table for its row.
        /// </summary>
        public int nStartTime           = GetInt("start_time");
        public Type cType               = (Type)GetByte("type");
        /// <summary>
        /// Always reads seven params, matching the param1 to param7 slots described in Type.
        /// </summary>
        public int[] nParam             = GetintToArray("param", 7);

        public _EFFECTDATA_() : base() {}

        static public void Load(List<Hashtable> Data_list)
        {
            Load(Data_list, m_KeyFunc);
        }

        // 同一id的所有事项
        public static List<_EFFECTDATA_> Range(uint id)
        {
            // Returns every entry of one effect id. With id 3 the range is 0x30000 to 0x3FFFF, so
            // at most 65536 entries fit per id.
            return RangeData(id * 0x10000, id * 0x10000 + 0xffff);
        }

        /// <summary>
        /// Packs the id into the high 16 bits and a per-id counter into the low bits. This only
        /// works if rows of one id are adjacent in the data; an id that appears again after another
        /// id restarts at id * 0x10000 and collides with its earlier keys.
        /// </summary>
        private static bool MakeKey(out uint key)
        {
            // Ids of 0x10000 or more overflow the 32-bit key and wrap around.
            key = GetUInt("id") * 0x10000;
            if (key == 0)
            {
                // Rows with id 0 produce no key and are not stored.
                return false;
            }

            if (m_qLastKey / 0x10000 == key / 0x10000)
            {
                // The second row of id 3 gets 0x30001 and the third gets 0x30002. More than 0xFFFF
                // rows would spill into the next id's range.
                key = ++m_qLastKey;
            }
            else
            {
                m_qLastKey = key;
            }
            return true;
        }

		public enum Type : int
		{
			AttackerJumpAttack      = 1,            //行动者跳跃攻击[param1: 攻击者动作, param2:攻击者动作ui通知, param3:索敌角度, param4:是否面向敌人, param5:参考物体, param6:xz面跳跃时间(毫秒), param7:y面方向系数]
			AttackerAttack          = 2,                //行动者攻击[param1: 攻击者动作, param2:攻击者动作ui通知, param3:索敌角度, param4:是否面向敌人]
			AttackerCast            = 3,                  //行动者施法[param1: 攻击者动作, param2:攻击者动作ui通知, param3:是否面向敌人]
			AttackerBlur            = 4,                  //行动者辉光效果[param1: 起始亮度, param2: 目标亮度， param3: 过亮持续时间,param4: 变暗持续时间]
			DefenderScale           = 5,                 //防守者矩阵缩放[param1: 开始缩放系数百分比, param2: 目标缩放系数百分比,param3: 持续时间]
			DefenderMove            = 6,                  //防守者移动[param1: 移动距离[大于0表示后退, 小于0表示前进], param2: 持续时间]
			DefenderReborn          = 7,                //防守者复活动作[param1:复活动作UI通知]
			Hit                     = 8,                    //伤害结算[param1: 显示结果]
			CreateAttackerParticle  = 9,       //创建行动者粒子特效[param1: 特效id, param2: 特效持续时间(结束时删除)]
			CreateDefenderParticle  = 10,       //创建防守者粒子特效[param1: 特效id, param2: 特效持续时间(结束时删除)]
			CreateWorldParticle     = 11,         //创建全局粒子特效[param1: 特效id, param2: 特效持续时间(结束时删除), param3: 小效果累积持续时间（该时间过后重置） param4:施法者阵营, param5:参考物阵营, param6:参考物]
			ParticleRemove          = 12,            //粒子特效删除（目标为粒子effect时）[param1:停止移动]
			ParticleFade            = 13,              //粒子特效消失（目标为粒子effect时）[param1: 粒子偏色, param2: 粒子变色持续时间]
			ParticleScale           = 14,             //粒子特效缩放（目标为粒子effect时）[param1: 初始缩放系数百分比, param2: 目标缩放系数百分比, param3: 缩放持续时间, param4: 极大值, param5: 极小值]
			ParticleMoveDir         = 15,           //粒子特效移动方向与路线（目标为粒子effect时）[param1: 方向机制[0：从自身出发(需技能涉及人物), 1: 朝向指定目标(需技能涉及人物), 2: 指定方向(需技能涉及阵营)], param2: 路线机制[0: 直线, 1: 随机漩涡, 2: 绕轴旋转], param3: 移动固定参考点(仅全局粒子)[0:施法者, 1:被施加者, 2:地图中心], param4: 移动速度, param5: 摆动因子(数值越大摆动幅度越大), param6: 摆动周期(毫秒), param7: 旋转参考系数]
			ParticleTraceLinear     = 16,       //粒子特效移动直线追踪（目标为粒子effect时）[param1: 目标点机制(仅全局粒子)[0:指定目标], param2: 移动速度, param3: 摆动因子(数值越大摆动幅度越大), param4: 摆动周期(毫秒)]
			ParticleParabola        = 17,          //粒子特效移动轨迹为抛物线（目标为粒子effect时）[param1: 方向机制[0: 指定目标], param2: xy面速度永久因子, param3: z面初始速度, param4: z面加速度, param5: xy面速度开始减速因子, param6: xy面速度最大持续时间(毫秒)]
			ParticleDrag            = 18,             //相机拉动粒子效果[param1: 结束速度系数, param2: 垂直移动因子, param3: 动作机制[0: 飞行中, 1: 飞行后], param4: 拖动持续时间（毫秒）, param5: 延迟拖动时间（毫秒）]
			PlaySound               = 19,                //播放音效[param1: 播放时间, param2: 音效ID]
			EarthQuake              = 20,               //屏幕震动震动[param1: 屏震帧数]
		};
    }
}
