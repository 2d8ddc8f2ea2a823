/*
 * Periodically spawns small minions near its own spot on the path and adds them to the shared
 * enemy list. Update adds up the time and spawns once for each whole m_spawnTime that has passed,
 * then runs the base update. Each minion copies the path, segment and progress and gets a random
 * offset within half the path size.
 */
using System;
using System.Collections.Generic;
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class enyWTDtribe : enyWTDnormal
    {
        protected EnemyManager m_enemyMgr;

        protected List<enyWTDnormal> m_enemyList;

        protected float m_nowTime, m_spawnTime;

        protected Random m_random;

        public enyWTDtribe(Profile profile, TextureManager texMgr, FontManager fntMgr,
            ObrariaManager imvMgr, EnemyManager enemyMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
            m_enemyMgr = enemyMgr;
            m_enemyList = enemyList;
            m_nowTime = 0f;
            // The spawn interval, in the same time units as timeLapsed.
            m_spawnTime = 5f;
            m_random = new Random();
        }

        public void SpawnEnemy()
        {
            enyWTDminion minion = new enyWTDminion(m_profile, m_texMgr, m_fntMgr, m_imvMgr);
            minion.Clone(m_enemyMgr.GetTemplateByType(Common.ENEMY_TYPE_SMALL));
            // With size 40 and NextDouble 0.75, the added offset is 40*0.75 - 20 = 10; the offsets
            // range from -size/2 up to size/2.
            minion.SetPath(m_path,
                m_posOffset.X + (float)(m_path.Size * m_random.NextDouble() - m_path.Size / 2),
                m_posOffset.Y + (float)(m_path.Size * m_random.NextDouble() - m_path.Size / 2));
            minion.MoveIdx = m_moveIdx;
            minion.CalcMovement();
            minion.MoveProgress = m_moveProgress;
            minion.Update(0f);

            m_enemyList.Add(minion);
        }

        public override int Update(float timeLapsed)
        {
            m_nowTime += timeLapsed;
            // A long frame can spawn several minions; with an interval of 5 and 11 time units
            // stored, it spawns two and keeps 1, and exactly 5 waits for the next frame.
            while (m_nowTime > m_spawnTime)
            {
                SpawnEnemy();
                m_nowTime -= m_spawnTime;
            }
            return base.Update(timeLapsed);
        }
    }
}
