/*
 * Draws one or more colored polylines as flat, untextured line segments. Load reads the color and
 * the points, then flattens every polyline into m_rect as GL Lines vertex pairs, and counts those
 * vertices in m_vertexCount. Draw sends exactly that many vertices from m_rect to GL, so the two
 * fields must stay in step. Clone copies the point lists, color and count from another line.
 * GetLineData hands back the live point list of one polyline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class ImvLine : Obraria
    {
        /// <summary>
        /// Each inner list holds one polyline's points in file order; m_rect is built from these
        /// lists.
        /// </summary>
        protected List<List<bPointF>> m_lineList;

        /// <summary>
        /// The color channels are kept in the 0–1 range that GL.Color4 takes, and default to 1,
        /// which is opaque white.
        /// </summary>
        protected float m_colorA;

        protected float m_colorR;

        protected float m_colorG;

        protected float m_colorB;

        /// <summary>
        /// Counts vertices in m_rect, not points; Draw passes it straight to DrawArrays.
        /// </summary>
        protected int m_vertexCount;

        public ImvLine(TextureManager texMgr, string name)
            : base(texMgr, name)
        {
            m_type = Common.IMV_TYPE_LINE;
            m_lineList = new List<List<bPointF>>();
            m_colorA = m_colorR = m_colorG = m_colorB = 1f;
            // m_width is used as the GL line width in Draw.
            m_width = 3;
        }

        /// <summary>
        /// Empty on purpose: lines are drawn without a texture, so there is nothing to load.
        /// </summary>
        public override void LoadTexture(string texName, bool isAtlas, string texSubName)
        {
        }

        public override void Draw(float timeLapsed)
        {
            // Texturing is switched off so the flat color shows; the white color and texturing are
            // restored afterwards so later textured draws are not tinted.
            GL.Disable(All.Texture2D);
            GL.LineWidth(m_width);
            GL.Color4(m_colorR, m_colorG, m_colorB, m_colorA);
            GL.VertexPointer(2, All.Float, 0, m_rect);
            GL.DrawArrays(All.Lines, 0, m_vertexCount);
            GL.Color4(1f, 1f, 1f, 1f);
            GL.Enable(All.Texture2D);
        }

        public override void Load(StreamReader sr)
        {
            base.Load(sr);

            // The color line lists A, R, G, B in that order, each as 0–255; byte.Parse throws for
            // any value outside that range.
            string[] color = sr.ReadLine().Split(' ');
            m_colorA = byte.Parse(color[0]) / 255f;
            m_colorR = byte.Parse(color[1]) / 255f;
            m_colorG = byte.Parse(color[2]) / 255f;
            m_colorB = byte.Parse(color[3]) / 255f;

            m_lineList.Clear();
            // After the color comes the polyline count, then for each polyline a point-count line
            // followed by one "x y" integer line per point.
            int count = int.Parse(sr.ReadLine());
            m_vertexCount = 0;
            for (int i = 0; i < count; i++)
            {
                m_lineList.Add(new List<bPointF>());
                int pointCount = int.Parse(sr.ReadLine());
                // A polyline of n points yields n-1 segments, each needing two vertices; for
                // example, 4 points give 6 vertices. One point or none gives no segment.
                m_vertexCount += Math.Max(pointCount - 1, 0) * 2;
                for (int j = 0; j < pointCount; j++)
                {
                    string[] point = sr.ReadLine().Split(' ');
                    m_lineList[i].Add(new bPointF(int.Parse(point[0]), int.Parse(point[1])));
                }
            }

            // Two floats per vertex, so 6 vertices take 12 floats.
            m_rect = new float[m_vertexCount * 2];
            int ctr = 0;
            for (int i = 0; i < m_lineList.Count; i++)
            {
                // Polylines with fewer than two points added no vertices to the count, so skipping
                // them keeps ctr within the array.
                if (m_lineList[i].Count < 2)
                    continue;
                m_rect[ctr++] = m_lineList[i][0].X;
                m_rect[ctr++] = m_lineList[i][0].Y;

                // Interior points are written twice because GL Lines draws a separate segment for
                // each vertex pair; points A, B, C become A B B C.
                for (int j = 1; j < m_lineList[i].Count - 1; j++)
                {
                    //Repeat.
                    m_rect[ctr++] = m_lineList[i][j].X;
                    m_rect[ctr++] = m_lineList[i][j].Y;
                    m_rect[ctr++] = m_lineList[i][j].X;
                    m_rect[ctr++] = m_lineList[i][j].Y;
                }

                m_rect[ctr++] = m_lineList[i][m_lineList[i].Count - 1].X;
                m_rect[ctr++] = m_lineList[i][m_lineList[i].Count - 1].Y;
            }
        }

        /// <summary>
        /// Clone copies the points and the vertex count but not m_rect; neither does the base
        /// clone, so the vertex array must be rebuilt.
        /// </summary>
        public override void Clone(Obraria src)
        {
            base.Clone(src);

            ImvLine srcLine = (ImvLine)src;

            m_lineList.Clear();
            for (int i = 0; i < srcLine.m_lineList.Count; i++)
            {
                m_lineList.Add(new List<bPointF>());
                for (int j = 0; j < srcLine.m_lineList[i].Count; j++)
                {
                    m_lineList[i].Add(new bPointF(srcLine.m_lineList[i][j].X, srcLine.m_lineList[i][j].Y));
                }
            }

            m_colorA = srcLine.m_colorA;
            m_colorR = srcLine.m_colorR;
            m_colorG = srcLine.m_colorG;
            m_colorB = srcLine.m_colorB;

            m_vertexCount = srcLine.m_vertexCount;
        }

        /// <summary>
        /// An index past the end gives null, but a negative index still throws from the list
        /// indexer.
        /// </summary>
        public List<bPointF> GetLineData(int idx)
        {
            if (idx < m_lineList.Count)
                return m_lineList[idx];
            else
                return null;
        }
    }
}
