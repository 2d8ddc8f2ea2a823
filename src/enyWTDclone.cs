/*
 * When it dies, spawns two enemies from the normal and special templates at its current place on
 * the path and adds them to the shared enemy list. While its death timer runs, Update slides the
 * two spawned enemies apart vertically, toward -0.3 and +0.3 of the path size. SpawnEnemy copies
 * this enemy's path, offset, segment and progress onto each new enemy.
 */
using System.Collections.Generic;
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class enyWTDclone : enyWTDnormal
    {
        protected EnemyManager m_enemyMgr;

        protected List<enyWTDnormal> m_enemyList;

        /// <summary>
        /// These are null until ProcessDeathEffect spawns them; Update only moves the ones that are
        /// not null.
        /// </summary>
        protected enyWTDnormal m_clone1, m_clone2;

        public enyWTDclone(Profile profile, TextureManager texMgr, FontManager fntMgr,
            ObrariaManager imvMgr, EnemyManager enemyMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
            m_enemyMgr = enemyMgr;
            m_enemyList = enemyList;
            m_clone1 = m_clone2 = null;
        }

        protected override void ProcessDeathEffect()
        {
            base.ProcessDeathEffect();
            // Both start at this enemy's x offset with a y offset of 0.
            m_clone1 = SpawnEnemy(Common.ENEMY_TYPE_NORMAL, m_posOffset.X, 0);
            m_clone2 = SpawnEnemy(Common.ENEMY_TYPE_SPECIAL, m_posOffset.X, 0);
        }

        public virtual enyWTDnormal SpawnEnemy(byte type, float offsetX, float offsetY)
        {
            enyWTDnormal enemy = new enyWTDnormal(m_profile, m_texMgr, m_fntMgr, m_imvMgr);
            // The new enemy takes the template's stats, then this enemy's path position: segment
            // index, movement, and progress in that order.
            enemy.Clone(m_enemyMgr.GetTemplateByType(type));
            enemy.SetPath(m_path, offsetX, offsetY);
            enemy.MoveIdx = m_moveIdx;
            enemy.CalcMovement();
            enemy.MoveProgress = m_moveProgress;
            // Runs one update with zero elapsed time before adding the enemy to the list.
            enemy.Update(0f);

            m_enemyList.Add(enemy);
            return enemy;
        }

        public override int Update(float timeLapsed)
        {
            int ret = base.Update(timeLapsed);
            if (m_hpNow <= 0f)
            {
                float deathPerc;
                // deathPerc rises from 0 to 1 as m_deathTime counts down; with a max of 1 and 0.25
                // left, it is 0.75, and a negative time gives 1.
                if (m_deathTime < 0f) deathPerc = 1f;
                else deathPerc = 1f - m_deathTime / m_deathTimeMax;

                if (m_clone1 != null)
                    m_clone1.OffsetY = m_posOffset.Y + (-m_path.Size * 0.3f - m_posOffset.Y) * deathPerc;
                if (m_clone2 != null)
                    m_clone2.OffsetY = m_posOffset.Y + (m_path.Size * 0.3f - m_posOffset.Y) * deathPerc;
            }
            return ret;
        }
    }
}
