using OpenTK.Graphics;
using OpenTK.Graphics.ES11;
using System;
using System.IO;

#if !GFX_LOCAL
using OpenTK.Platform.Android;
#endif






namespace WormTD
{
	public class bEnemy
	{
		protected string m_name;
		protected byte m_type;
		protected float m_hpMax;
		protected float m_hpNow;
		protected int m_speed;
		
		
		public bEnemy()
		{
			m_type = 0;
			m_hpMax = 100;
			m_hpNow = m_hpMax;
		}
		
		
		public virtual void Draw()
		{
			
		}

        public virtual void Load(StreamReader sr)
        {
            m_name = sr.ReadLine();
            string[] arr = sr.ReadLine().Split(' ');
            m_hpMax = float.Parse(arr[0]);
            m_speed = int.Parse(arr[1]);
        }

        public virtual void Save(StreamWriter sw)
        {
            sw.WriteLine(m_type);
            sw.WriteLine(m_name);
            sw.WriteLine((m_hpMax).ToString() + " " + m_speed.ToString());
        }


        public float MaxHP
        {
            get { return m_hpMax; }
            set { m_hpMax = value; }
        }
        public int Speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }
	}
}
