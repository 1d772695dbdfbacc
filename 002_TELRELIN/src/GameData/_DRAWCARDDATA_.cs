/*
 * Turns the draw-card sheet into fifteen probability tables with ids 0 to 14, then publishes named
 * static references to them. Load first counts the rows that contain prob0, which sets the size of
 * every table's array. It then copies column prob<n> of each row whose prob0 is non-zero into
 * table n. Until Load runs with a non-null list, every g_ reference is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;

namespace TELRELIN.GameData
{
    public class _DRAWCARDDATA_ : _GAMEDATA_<_DRAWCARDDATA_>
    {
        /// <summary>
        /// One probability per qualifying sheet row; index k holds the value from the k-th row
        /// whose prob0 is non-zero.
        /// </summary>
        public int[] nProbs;

        public _DRAWCARDDATA_() : base() {}


        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // 静态公开成员函数
        
        static public void Load(List<Hashtable> Data_list)
        {
            // A null list returns early, leaving the previous tables and every g_ reference as
            // they were.
            if (Data_list == null)
            {
                return;
            }

            if (m_datas != null)
            {
                m_datas.Clear();
            }
            m_datas = new SortedList<uint, _DRAWCARDDATA_>();

            int GroupCount = 0;
            foreach (Hashtable data in Data_list)
            {
                if (data.Contains("prob0"))
                {
                    GroupCount++;
                }
            }

            // Keys 0 to 14 are added in order, so m_datas.Values[n] below is the table whose id is
            // n.
            for (uint i = 0; i < 15; ++i)
            {
                _DRAWCARDDATA_ instance = new _DRAWCARDDATA_();
                instance.id = i;
                instance.nProbs = new int[GroupCount];
                m_datas.Add(i, instance);
            }

            int Count = 0;
            foreach (Hashtable data in Data_list)
            {
                // 抽卡机
                m_Table = data;

                // Rows whose prob0 reads as zero are skipped and do not advance Count, so array
                // slots from Count up to GroupCount keep their default 0.
                if (GetUInt("prob0") == 0)
                {
                    continue;
                }

                for (int n = 0; n < 15; ++n)
                {
                    // Column prob<n> of this row goes to table n; with Count 2 and n 3, prob3
                    // lands in m_datas.Values[3].nProbs[2].
                    m_datas.Values[n].nProbs[Count] = GetInt("prob" + n);
                }
                
                Count++;
            }

            // g_PointOneDraw and g_PointTenDraw both reference table 4, so they share one nProbs
            // array.
            g_Adventurer     = m_datas.Values[0 + 0]   ;
            g_Rank           = m_datas.Values[0 + 1]   ;
            g_PointOneDraw   = m_datas.Values[ 0 + 4]   ;
            g_PointTenDraw   = m_datas.Values[ 0 + 4]   ;
            g_FreeOneDraw    = m_datas.Values[ 0 + 2]   ;
            g_FreeTenDraw    = m_datas.Values[ 0 + 3]   ;
            g_Special1Draw   = m_datas.Values[0 + 6 ]   ;
            g_Special2Draw   = m_datas.Values[0 + 7 ]   ;
            g_TeamBossDraw_N = m_datas.Values[0 + 8 ]   ;
            g_TeamBossDraw_H = m_datas.Values[0 + 9 ]   ;
            g_TeamBossDraw_M = m_datas.Values[0 + 10]   ;
            g_TeamBossDraw_G = m_datas.Values[0 + 11]   ;
            g_HighPointOneDraw = m_datas.Values[0 + 12]   ;
            g_HighPointTenDraw = m_datas.Values[0 + 13]   ;
            g_SpecialItemDraw = m_datas.Values[0 + 14]   ;
        }

		////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		static public _DRAWCARDDATA_ g_Adventurer;



		static public _DRAWCARDDATA_ g_Rank;



		static public _DRAWCARDDATA_ g_PointOneDraw;



		static public _DRAWCARDDATA_ g_PointTenDraw;




		static public _DRAWCARDDATA_ g_FreeOneDraw;



		static public _DRAWCARDDATA_ g_FreeTenDraw;



		static public _DRAWCARDDATA_ g_Special1Draw;



		static public _DRAWCARDDATA_ g_Special2Draw;



		static public _DRAWCARDDATA_ g_TeamBossDraw_N;
		static public _DRAWCARDDATA_ g_TeamBossDraw_H;
		static public _DRAWCARDDATA_ g_TeamBossDraw_M;
		static public _DRAWCARDDATA_ g_TeamBossDraw_G;


		static public _DRAWCARDDATA_ g_HighPointOneDraw;
		static public _DRAWCARDDATA_ g_HighPointTenDraw;
		static public _DRAWCARDDATA_ g_SpecialItemDraw;
	}
}
