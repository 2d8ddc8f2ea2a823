/*
 * Keeps an emblem's cost, power and area tables, one entry per level, with separate levels for
 * power and area. Power and Area look up their own level, and Cost looks up the higher of the two.
 * The lists are handed out as live references so that callers can fill them; nothing here changes
 * the levels.
 */
using System.Collections.Generic;

namespace WormTD
{
    public class bEmblem
    {
        protected byte m_id;

        protected int m_levelPower;

        protected int m_levelArea;

        protected List<int> m_costList;

        protected List<int> m_powerList;

        protected List<int> m_areaList;

        public bEmblem(byte id)
        {
            m_id = id;
            m_costList = new List<int>();
            m_powerList = new List<int>();
            m_areaList = new List<int>();
            m_levelPower = 0;
            m_levelArea = 0;
        }

        public byte Id { get { return this.m_id; } }

        public int Cost
        {
            get
            {
                // With LevelPower 2 and LevelArea 1, the cost is m_costList[2]; each list needs an
                // entry at the current levels, so empty lists throw even at level 0.
                if (m_levelPower > m_levelArea)
                    return m_costList[m_levelPower];
                else
                    return m_costList[m_levelArea];
            }
        }

        public int Power
        {
            get
            {
                return m_powerList[m_levelPower];
            }
        }

        public int Area
        {
            get
            {
                return m_areaList[m_levelArea];
            }
        }

        public int LevelPower { get { return this.m_levelPower; } }

        public int LevelArea { get { return this.m_levelArea; } }

        /// <summary>
        /// Returns the field itself, so anything added by a caller changes this emblem's table.
        /// </summary>
        public List<int> CostList { get { return this.m_costList; } }

        public List<int> PowerList { get { return this.m_powerList; } }

        public List<int> AreaList { get { return this.m_areaList; } }
    }
}
