using System.Collections.Generic;

namespace WormTD
{
    /// <summary>
    /// One-eyed titan whose hammer stuns every tower near it each m_stunTime seconds.
    /// </summary>
    public class enyWTDcyclops : enyWTDnormal
    {
        protected float m_nowTime, m_stunTime, m_stunDuration, m_stunRange;

        public enyWTDcyclops(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
            m_nowTime = 0f;
            m_stunTime = 5f;
            m_stunDuration = 3f;
            m_stunRange = 120f;
        }

        protected void StunTowers()
        {
            List<Obraria> list = m_imvMgr.ObrariaList;
            for (int i = 0; i < list.Count; i++)
            {
                if (!(list[i] is bTower))
                    continue;
                // A circle of m_stunRange around the cyclops, tested against the tower's centre.
                float dx = list[i].CenterX - PosX;
                float dy = list[i].CenterY - PosY;
                if (dx * dx + dy * dy < m_stunRange * m_stunRange)
                    (list[i] as bTower).Stop(m_stunDuration);
            }
        }

        public override int Update(float timeLapsed)
        {
            // A dead or frozen cyclops does not swing its hammer.
            if (m_hpNow > 0f && m_frostNow <= 0f)
            {
                m_nowTime += timeLapsed;
                while (m_nowTime > m_stunTime)
                {
                    StunTowers();
                    m_nowTime -= m_stunTime;
                }
            }
            return base.Update(timeLapsed);
        }
    }
}
