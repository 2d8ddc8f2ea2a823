/*
 * Plays a one-shot frame animation on a fixed quad. AddFrame appends each frame's 8 UV floats to a
 * flat list. Draw picks a frame in proportion to the elapsed time over m_lifeTime. Update adds up
 * the elapsed time and reports when the lifetime has passed. Init sets the quad and the first
 * frame, and more frames can be added afterwards with AddFrame.
 */
using System.Collections.Generic;
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class WTDglpFrame : Obraria
    {
        protected float m_timeNow;

        protected float m_lifeTime;

        /// <summary>
        /// The frames are stored back to back, 8 floats each, so frame k starts at index k*8.
        /// </summary>
        protected List<float> m_frameTexUV;

        protected int m_frameCount;

        public WTDglpFrame(TextureManager texMgr, string name)
            : base(texMgr, name)
        {
            m_frameCount = 0;
            m_timeNow = 0;
            m_lifeTime = 3;
            m_frameTexUV = new List<float>();
        }

        public bool Update(float timeLapsed)
        {
            m_timeNow += timeLapsed;
            // Returns true once the elapsed time exceeds the lifetime.
            return m_timeNow > m_lifeTime;
        }

        public override void Draw(float timeLapsed)
        {
            if (!m_texMgr.ActivateTexture(m_texId)) return;

            // With 4 frames, a lifetime of 2 and a time of 1.1, the index is (int)(4*1.1/2) = 2;
            // at exactly the lifetime it equals m_frameCount and nothing is drawn.
            int frameIdx = (int)(m_frameCount * m_timeNow / m_lifeTime);
            if (frameIdx == m_frameCount) return;

            for (int i = 0; i < 8; i++)
            {
                m_texUV[i] = m_frameTexUV[i + frameIdx * 8];
            }

            GL.VertexPointer(2, All.Float, 0, m_rect);
            GL.TexCoordPointer(2, All.Float, 0, m_texUV);
            GL.DrawArrays(All.TriangleStrip, 0, 4);
        }

        public void Init(float x, float y, float width, float height, string texName, float lifeTime)
        {
            Init(x, y, width, height, texName);

            m_lifeTime = lifeTime;
        }

        /// <summary>
        /// The corner layout has index 0/4 on the left, 2/6 on the right, 1/3 on top and 5/7 on the
        /// bottom, as a two-triangle strip.
        /// </summary>
        public void Init(float x, float y, float width, float height, string texName)
        {
            AddFrame(texName);

            m_rect = new float[8];
            m_rect[0] = m_rect[4] = x - width;
            m_rect[1] = m_rect[3] = y - height;
            m_rect[2] = m_rect[6] = x + width;
            m_rect[5] = m_rect[7] = y + height;
        }

        public void AddFrame(string texName)
        {
            float[] uv = new float[8];
            // Each call overwrites m_texId, so all frames use the texture loaded by the last
            // AddFrame.
            LoadTextureAtlas("play", texName, ref m_texId, ref uv);

            for (int i = 0; i < 8; i++)
            {
                m_frameTexUV.Add(uv[i]);
            }

            m_frameCount++;
        }
    }
}
