/*
 * Moves a projectile toward an enemy target each Update call, applies its hit effect and plays a
 * sound once it arrives, and draws it as a textured quad. Update advances the position, rebuilds
 * the quad corners in m_rect, and for normal and jump types adds an arc lift and tilt based on
 * progress from the launch point. Load reads the stats one line each from a stream and then calls
 * LoadTexture, which looks up UVs and the half-size in an atlas info asset. Clone copies these
 * preloaded stats and texture data into another instance, so the texture is not loaded again.
 */
using System;
using System.Collections.Generic;
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class bBullet
    {

        public bBullet(TextureManager texMgr, enyWTDnormal target)
        {
            m_texMgr = texMgr;
            m_name = "";
            m_type = 0;
            m_texId = -1;
            m_texName = "";
            m_atlasTex = "";
            m_power = 10;
            m_speed = 10.0f;
            m_slowVal = 1.0f;
            m_slowTime = 0;
            m_poison = 0;
            m_area = 0;
            m_areaDamage = 0;
            m_target = target;
            m_pos = new bPointF(0, 0);
            m_size = new bPointF(0, 0);
            m_posStart = new bPointF(0, 0);
            // Eight floats hold four x,y corners. m_texUV stays null until LoadTexture or Clone
            // runs, and Draw needs it.
            m_rect = new float[8];
            m_angle = 0;
        }

        /// <summary>
        /// Sets both the current and the launch position. Update measures arc progress from the
        /// launch point, so both must start equal.
        /// </summary>
        public void SetPosX (float value) { m_pos.X = value; m_posStart.X = value; }
        public void SetPosY(float value) { m_pos.Y = value; m_posStart.Y = value; }

        protected float CalcAngle(float dx, float dy)
        {
            // With dx of zero the ratio is infinite and Atan gives ±90 degrees. The branches below
            // shift the result into the correct half-plane before it is turned into a heading.
            float angle = (float)(System.Math.Atan(dy / dx) * 180.0 / System.Math.PI);
            if (dy < 0.0)
            {
                if (dx < 0)
                    angle = 180 + angle;
            }
            else if (dx < 0)
                angle = -180 + angle;
            // Example: dx=1, dy=1 gives 45 and returns 45. dx=-1, dy=1 gives -45, then -225, and
            // returns 315.
            return -angle + 90.0f;
        }

        public void CalcAngle()
        {
            if (m_target == null || m_target.NowHP <= 0.0f)
                return;
            // The y difference is negated before the angle is computed. A dead or missing target
            // leaves the previous angle unchanged.
            m_angle = CalcAngle(m_target.PosX - m_pos.X, -(m_target.PosY - m_pos.Y));
        }

        // tick: fpsの時間
        public virtual int Update(float tick, List<enyWTDnormal> enemyList, int ghostCount, Android.Media.MediaPlayer hit)
        {
            // Returns 1 when the caller should drop the bullet (target gone or hit) and 0 while it
            // is still flying.
            if (m_target == null || m_target.NowHP <= 0.0f)
                return 1;   // 目標消滅

            // 目標方向のベクトル
            float x = m_target.PosX - m_pos.X;
            float y = m_target.PosY - m_pos.Y;
            float distance = (float)System.Math.Sqrt(x * x + y * y);

            // d is the step length for this tick. If the target is within one step, the bullet
            // counts as arriving now.
            float d = m_speed * tick;
            if (distance > d)
            {
                // d becomes a fraction of the remaining vector. Example: speed 10 and tick 0.5
                // give a step of 5; at distance 20 the bullet moves a quarter of x and y.
                d /= distance;
                m_pos.X += (x * d);
                m_pos.Y += (y * d);
                // Corner order is (left,top-y), (right,top-y), (left,bottom-y), (right,bottom-y),
                // the triangle-strip order that matches m_texUV.
                m_rect[0] = m_rect[4] = m_pos.X - (m_size.X / 2);
                m_rect[1] = m_rect[3] = m_pos.Y - (m_size.Y / 2);
                m_rect[2] = m_rect[6] = m_pos.X + (m_size.X / 2);
                m_rect[5] = m_rect[7] = m_pos.Y + (m_size.Y / 2);

                switch (m_type)
                {
                    case (byte)bWTDStage.BULLET_TYPE.NORMAL:    // 普通
                    case (byte)bWTDStage.BULLET_TYPE.JUMP:      // ジャンプ
                        x = m_target.PosX - m_posStart.X;
                        y = m_target.PosY - m_posStart.Y;
                        // distance is the pre-move remaining distance. Dividing it by the
                        // launch-to-target distance gives a ratio that falls from about 1 at
                        // launch toward 0 at impact.
                        distance = distance / (float)System.Math.Sqrt(x * x + y * y);
                        // Example: a ratio of 0.5 gives 90, and with x positive the tilt is
                        // 180-90=90 degrees.
                        m_angle = distance * 180;
                        if (x < 0)
                            m_angle = -180 + m_angle;
                        else
                            m_angle = 180 - m_angle;
                        // sin(ratio·π)·50 is 0 at both ends and peaks at 50 halfway, so the quad
                        // follows an arc.
                        float lift = (float)System.Math.Sin(distance * System.Math.PI) * 50;
                        // The lift is taken from the y values of both rows, which shifts the whole
                        // quad toward smaller y.
                        m_rect[1] = m_rect[3] = m_rect[3] - lift;
                        m_rect[5] = m_rect[7] = m_rect[7] - lift;
                        break;
                }

                return 0;   // 弾いしているので、終了しない
            }

            // ターゲットにあたったので、影響
            m_target.Hit(this, enemyList, ghostCount);

            // 音
            hit.Start();

            return 1;
        }

        public virtual void Draw()
        {
            // Nothing is drawn if the texture cannot be activated.
            if (!m_texMgr.ActivateTexture(m_texId))
                return;

            // Centre of the quad, including any arc lift, used as the pivot for rotation.
            float x = (m_rect[2] + m_rect[0]) / 2;
            float y = (m_rect[5] + m_rect[1]) / 2;

            GL.VertexPointer(2, All.Float, 0, m_rect);
            GL.TexCoordPointer(2, All.Float, 0, m_texUV);

            switch (m_type)
            {
                case (byte)bWTDStage.BULLET_TYPE.NORMAL:    // 普通
                    GL.DrawArrays(All.TriangleStrip, 0, 4);
                    break;
                // Every type other than NORMAL is rotated by m_angle about its centre. For JUMP
                // this is the arc tilt; other types keep the angle set by CalcAngle().
                default:
                    // 弾丸の画像を回転させる
                    GL.PushMatrix();
                    GL.Translate(x, y, 0);
                    GL.Rotate(m_angle, 0f, 0f, 1f);
                    GL.Translate(-x, -y, 0);
                    GL.DrawArrays(All.TriangleStrip, 0, 4);
                    GL.PopMatrix();
                    break;
            }
        }

        protected void LoadTextureAtlas(string texName, string atlasTex, ref int texId, ref float width, ref float height, ref float u0, ref float v0, ref float u1, ref float v1)
        {
            // The info asset name is the texture file name without its extension plus
            // Common.EXT_ATL_INFO. Its first line is skipped and the next two give the full image
            // width and height.
            System.IO.StreamReader sr = new System.IO.StreamReader(m_texMgr.GetContext().Assets.Open(System.IO.Path.GetFileNameWithoutExtension(texName) + Common.EXT_ATL_INFO));
            sr.ReadLine();
            width = int.Parse(sr.ReadLine());
            height = int.Parse(sr.ReadLine());
            while (!sr.EndOfStream)
            {
                string[] str = sr.ReadLine().Split(' ');
                if (str[0] == atlasTex)
                {
                    // Each entry's four coordinate tokens have their first three characters
                    // stripped. u is x divided by width, and v is flipped as 1 minus y divided by
                    // height.
                    u0 = int.Parse(str[1].Substring(3)) / width;
                    v0 = 1.0f - int.Parse(str[2].Substring(3)) / height;
                    u1 = int.Parse(str[3].Substring(3)) / width;
                    v1 = 1.0f - int.Parse(str[4].Substring(3)) / height;
                    texId = m_texMgr.LoadTexture(texName);
                    sr.Close();
                    // width and height are overwritten with half the entry's pixel extent, e.g. x
                    // from 10 to 42 gives 16. If no entry matches, they keep the full-image values
                    // and texId is unchanged.
                    width = (float.Parse(str[3].Substring(3)) - int.Parse(str[1].Substring(3))) / 2;
                    height = -(float.Parse(str[4].Substring(3)) - int.Parse(str[2].Substring(3))) / 2;
                    break;
                }
            }
            sr.Close();
        }

        public virtual void LoadTexture()
        {
            float u0 = 0, v0 = 0, u1 = 0, v1 = 0;

            // m_size receives the half extents computed by LoadTextureAtlas.
            LoadTextureAtlas(m_texName, m_atlasTex, ref m_texId, ref m_size.X, ref m_size.Y, ref u0, ref v0, ref u1, ref v1);
            m_texUV = new float[]
            {
                u0, v0, u1, v0, u0, v1, u1, v1
            };
        }

        // 各自前もって読み込んだ特性を共用させる
        public void Clone(bBullet bullet)
        {
            m_name = bullet.m_name;
            m_type = bullet.m_type;
            m_texId = bullet.m_texId;
            m_texName = bullet.m_texName;
            m_atlasTex = bullet.m_atlasTex;

            m_power = bullet.m_power;
            m_speed = bullet.m_speed;
            m_slowVal = bullet.m_slowVal;
            m_slowTime = bullet.m_slowTime;
            m_poison = bullet.m_poison;
            m_area = bullet.m_area;
            m_areaDamage = bullet.m_areaDamage;

            m_size.X = bullet.m_size.X;
            m_size.Y = bullet.m_size.Y;
            m_texUV = bullet.m_texUV;

            m_pos.X = bullet.m_pos.X;
            m_pos.Y = bullet.m_pos.Y;
            m_posStart.X = bullet.m_posStart.X;
            m_posStart.Y = bullet.m_posStart.Y;
            for (int i = 0; i < m_rect.Length; ++i)
                m_rect[i] = bullet.m_rect[i];
        }

        /// <summary>
        /// Expected line order: name, type, texture file, atlas entry, power, speed, slow time,
        /// slow value, poison, area, area damage. A line that fails to parse throws.
        /// </summary>
        public void Load(System.IO.StreamReader sr)
        {
            m_name = sr.ReadLine();
            m_type = byte.Parse(sr.ReadLine());
            m_texName = sr.ReadLine();
            m_atlasTex = sr.ReadLine();
            m_power = int.Parse(sr.ReadLine());
            m_speed = float.Parse(sr.ReadLine());
            m_slowTime = int.Parse(sr.ReadLine());
            m_slowVal = float.Parse(sr.ReadLine());
            m_poison = int.Parse(sr.ReadLine());
            m_area = int.Parse(sr.ReadLine());
            m_areaDamage = int.Parse(sr.ReadLine());
            LoadTexture();
        }

        public string Name { get { return m_name; } set { m_name = value; } }
        public byte Type { get { return m_type; } set { m_type = value; } }
        public string TexName { get { return m_texName; } set { m_texName = value; } }
        /// <summary>
        /// Setting this reloads the texture at once using the current m_texName, so TexName must be
        /// set first.
        /// </summary>
        public string AtlasTex { get { return m_atlasTex; } set { m_atlasTex = value; this.LoadTexture(); } }
        public bPointF Pos { get { return m_pos; } }
        public int Power { get { return m_power; } set { m_power = value; } }
        public float Speed { get { return m_speed; } set { m_speed = value; } }
        public float SlowVal { get { return m_slowVal; } set { m_slowVal = value; } }
        public int SlowTime { get { return m_slowTime; } set { m_slowTime = value; } }
        public int Poison { get { return m_poison; } set { m_poison = value; } }
        public int Area { get { return m_area; } set { m_area = value; } }
        public int AreaDamage { get { return m_areaDamage; } set { m_areaDamage = value; } }

        protected TextureManager m_texMgr;      // テクスチャーの面倒を見る管理者

#region 特性
        protected string m_name;                // 弾丸名
        /// <summary>
        /// Compared against bWTDStage.BULLET_TYPE values cast to byte.
        /// </summary>
        protected byte m_type;
        protected int m_texId;                  // テクスチャーID
        protected string m_texName;             // テクスチャファイル名
        protected string m_atlasTex;            // アトラスのリソース名

        // 特性
        protected int m_power;                  // 与えるダメージ: 攻撃力
        protected float m_speed;                // 飛んでいくスピード
        protected float m_slowVal;              // ヒットした相手のスピードを遅くする率
        protected int m_slowTime;               // ヒットした相手を遅くする時間
        protected int m_poison;                 // ヒットした相手に、毎秒与えるダメージ
        protected int m_area;                   // 効果範囲
        protected int m_areaDamage;             // 範囲効果ダメージ
#endregion

        // 常に更新するパラメータ
        protected enyWTDnormal m_target;        // 飛んでいく先の的
        protected bPointF m_pos;                // 位置
        protected bPointF m_posStart;           // 位置（発射基準）
        /// <summary>
        /// Half extents from the atlas entry.
        /// </summary>
        protected bPointF m_size;
        protected float[] m_rect;
        protected float[] m_texUV;
        protected float m_angle;                // 向く方向
    }
}
