/*
 * Moves a textured quad from its own center toward m_posTarget, driven by a time value that either
 * loops or ping-pongs. Load reads the move settings and then calls StartPlay, which sets the
 * starting time and takes the center from m_rect, so m_rect must already be set at that point.
 * Each Draw first advances the time in Update, then turns the fraction m_nowTick / m_duration into
 * a translation. Clone copies the settings but not the time or the center, which only StartPlay
 * sets.
 */
using System;
using System.IO;
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class ImvMove : Obraria
    {
        protected byte m_moveType;

        /// <summary>
        /// Load divides the file's integers by 1000 before storing them here, so a file value of
        /// 1500 becomes 1.5.
        /// </summary>
        protected float m_startAt, m_duration;

        protected bPointF m_posTarget;

        protected float m_nowTick;

        /// <summary>
        /// This starts false, so ping-pong first counts down from m_startAt, reflects at 0 and then
        /// counts up.
        /// </summary>
        protected bool m_isPositive;

        /// <summary>
        /// Quad center found by StartPlay; corners 0 and 2 give x, corners 1 and 7 give y.
        /// </summary>
        protected bPointF m_posCenter;
    
        public ImvMove(TextureManager texMgr, string name)
            : base(texMgr, name)
        {
            m_type = Common.IMV_TYPE_MOVE;
            m_moveType = Common.MOVE_TYPE_PINGPONG;
            m_startAt = 0f;
            m_duration = 1000f;
            m_posTarget = new bPointF(0f, 0f);
            m_posCenter = new bPointF(0f, 0f);
        }

        /// <summary>
        /// Move types other than loop and ping-pong leave the tick unchanged, so the quad stays
        /// where it is.
        /// </summary>
        protected void Update(float timeLapsed)
        {
            switch (m_moveType)
            {
                // MOVE_TYPE_LOOP wraps around, so the sprite jumps back to the start each cycle.
                case Common.MOVE_TYPE_LOOP:
                    m_nowTick += timeLapsed;
                    if (m_nowTick >= m_duration)
                        m_nowTick -= m_duration;
                    break;
                // MOVE_TYPE_PINGPONG ping-pongs; the overshoot is reflected, so with duration 1 and tick 1.2,
                // the tick becomes 0.8 and the direction reverses.
                case Common.MOVE_TYPE_PINGPONG:
                    if (m_isPositive)
                    {
                        m_nowTick += timeLapsed;
                        if (m_nowTick >= m_duration)
                        {
                            m_nowTick = m_duration - (m_nowTick - m_duration);
                            m_isPositive = !m_isPositive;
                        }
                    }
                    else
                    {
                        m_nowTick -= timeLapsed;
                        if (m_nowTick <= 0)
                        {
                            m_nowTick = -m_nowTick;
                            m_isPositive = !m_isPositive;
                        }
                    }
                    break;
            }
        }

        public void StartPlay()
        {
            m_nowTick = m_startAt;
            // The x center averages the left and right edges; the y center averages the top and
            // bottom edges.
            m_posCenter.X = (m_rect[0] + m_rect[2]) / 2;
            m_posCenter.Y = (m_rect[1] + m_rect[7]) / 2;
        }

        public override void Draw(float timeLapsed)
        {
            Update(timeLapsed);

            // At progress 1 the quad's center lands on the target; with center (100,50), target
            // (200,50) and progress 0.5, it is shifted by 50 along x.
            float progress = m_nowTick / m_duration;


            // The tick has already moved on, so time still passes even when the texture fails to
            // load.
            if (!m_texMgr.ActivateTexture(m_texId)) return;
            GL.PushMatrix();
            GL.Translate((m_posTarget.X - m_posCenter.X) * progress, (m_posTarget.Y - m_posCenter.Y) * progress, 0);
            GL.VertexPointer(2, All.Float, 0, m_rect);
            GL.TexCoordPointer(2, All.Float, 0, m_texUV);

            if (m_rotateVal == 0)
                GL.DrawArrays(All.TriangleStrip, 0, 4);
            else
            {
                GL.PushMatrix();
                // Rotation is done around the quad's own center by moving it to the origin,
                // rotating about z, and moving it back.
                GL.Translate((m_rect[0] + m_rect[2]) / 2, (m_rect[1] + m_rect[7]) / 2, 0);
                GL.Rotate(m_rotateVal, 0, 0, 1f);
                GL.Translate(-(m_rect[0] + m_rect[2]) / 2, -(m_rect[1] + m_rect[7]) / 2, 0);
                GL.DrawArrays(All.TriangleStrip, 0, 4);
                GL.PopMatrix();
            }
            GL.PopMatrix();
        }

        public override void Load(StreamReader sr)
        {
            base.Load(sr);

            // The move line holds the type, the start, the duration, and the target x and y.
            string[] line = sr.ReadLine().Split(' ');
            m_moveType = byte.Parse(line[0]);
            m_startAt = int.Parse(line[1]) / 1000f;
            m_duration = int.Parse(line[2]) / 1000f;
            m_posTarget.X = int.Parse(line[3]);
            m_posTarget.Y = int.Parse(line[4]);

            StartPlay();
        }

        public override void Clone(Obraria src)
        {
            base.Clone(src);

            ImvMove srcMove = (ImvMove)src;
            m_moveType = srcMove.m_moveType;
            m_duration = srcMove.m_duration;
            m_startAt = srcMove.m_startAt;
            m_posTarget.X = srcMove.m_posTarget.X;
            m_posTarget.Y = srcMove.m_posTarget.Y;
        }

        public void SetPosTargetX(int value)
        {
            m_posTarget.X = value;
        }

        public void SetPosTargetY(int value)
        {
            m_posTarget.Y = value;
        }

        public byte MoveType
        {
            get
            {
                return this.m_moveType;
            }
            set
            {
                m_moveType = value;
            }
        }
    }
}
