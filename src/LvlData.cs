/*
 * Holds a named level entry with three score slots, each starting at -1 to mean no score. Reset
 * restores -1 everywhere, and ids at or past the slot count read as -1 and are ignored on write.
 */
using System;
using System.Collections.Generic;


namespace WormTD
{
    public class LvlData
    {
        protected string m_name;
        protected byte m_levelCount;
        protected List<int> m_scoreList;

        public LvlData()
        {
            m_name = "";
            m_levelCount = 3;
            m_scoreList = new List<int>();
            for (int i = 0; i < m_levelCount; ++i)
            {
                m_scoreList.Add(-1);
            }
        }

        public int GetScore(int id)
        {
            // A negative id passes this check, and the List indexer then throws
            // ArgumentOutOfRangeException.
            if (id < m_scoreList.Count)
            {
                return m_scoreList[id];
            }

            return -1;
        }

        public void SetScore(int id, int score)
        {
            if (id < m_scoreList.Count)
            {
                m_scoreList[id] = score;
            }
        }

        public void Reset()
        {
            for (int i = 0; i < m_scoreList.Count; ++i)
            {
                m_scoreList[i] = -1;
            }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
    }
}
