/*
 * Button whose effect type, effect value, confirm flag, confirm form and script list each come
 * from one of two sets, chosen by a condition held in m_scriptText. The base class holds the
 * true-side values, and this class adds a false-side copy of each. Both sets are loaded from text
 * or binary streams after the base data. Every getter evaluates the condition again through the
 * profile's ParserScrptBtn, so values read one after another can come from different sides if the
 * profile changes between reads.
 */
using System;
using System.Collections.Generic;

namespace WormTD
{
    public class ImvScriptButton : ImvButton
    {
        /// <summary>
        /// The condition evaluator is reached through this profile, so the button follows the
        /// profile's current state.
        /// </summary>
        protected Profile m_profile;
        protected String m_scriptText;
        /// <summary>
        /// Script lines returned by EffectScript when the condition holds; m_falseScript is
        /// returned otherwise.
        /// </summary>
        protected List<String> m_trueScript;
        protected List<String> m_falseScript;
        protected byte m_falseEffectType;
        protected String m_falseEffectVal;
        protected bool m_isFalseNeedConfirm;
        protected String m_falseFormConfirm;

        public ImvScriptButton(Profile profile, TextureManager texMgr, String name)
            : base(texMgr, name)
        {
            m_profile = profile;
            m_type = Common.IMV_TYPE_SCRIPT_BUTTON;
            m_trueScript = new List<String>();
            m_falseScript = new List<String>();
            m_scriptText = "";
        }

        public override void Load(System.IO.StreamReader sr)
        {
            base.Load(sr);

            // After the base fields, the text layout is: condition line, true-script count and
            // lines, false-script count and lines, a 'type value' line, a confirm flag line, then
            // the confirm form line.
            m_scriptText = sr.ReadLine();

            m_trueScript.Clear();
            int size = int.Parse(sr.ReadLine());
            for (int n = 0; n < size; ++n)
            {
                m_trueScript.Add(sr.ReadLine());
            }

            m_falseScript.Clear();
            size = int.Parse(sr.ReadLine());
            for (int n = 0; n < size; ++n)
            {
                m_falseScript.Add(sr.ReadLine());
            }

            // The line is split on spaces: token[0] must parse as a byte and token[1] becomes the
            // value, so the line needs at least one space.
            String[] token = sr.ReadLine().Split(new char[] { ' ' });
            m_falseEffectType = Byte.Parse(token[0]);
            m_falseEffectVal = token[1];

            m_isFalseNeedConfirm = Boolean.Parse(sr.ReadLine());
            m_falseFormConfirm = sr.ReadLine();
        }

        public override void Load(System.IO.BinaryReader br)
        {
            base.Load(br);

            m_scriptText = ReadString(br);

            m_trueScript.Clear();
            // The binary form stores each script count in one byte, so a list holds at most 255
            // entries here; the field order matches the text Load.
            int size = br.ReadByte();
            for (int n = 0; n < size; ++n)
            {
                m_trueScript.Add(ReadString(br));
            }

            m_falseScript.Clear();
            size = br.ReadByte();
            for (int n = 0; n < size; ++n)
            {
                m_falseScript.Add(ReadString(br));
            }

            m_falseEffectType = br.ReadByte();
            m_falseEffectVal = ReadString(br);

            m_isFalseNeedConfirm = ReadBool(br);
            m_falseFormConfirm = ReadString(br);
        }

        public override byte EffectType
        {
            get
            {
                if (m_profile.ParserScrptBtn.Parse(m_scriptText)) return m_effectType;
                else return m_falseEffectType;
            }
        }

        public override String EffectVal
        {
            get
            {
                if (m_profile.ParserScrptBtn.Parse(m_scriptText)) return m_effectVal;
                else return m_falseEffectVal;
            }
        }

        public override bool IsNeedConfirm
        {
            get
            {
                if (m_profile.ParserScrptBtn.Parse(m_scriptText)) return m_isNeedConfirm;
                else return m_isFalseNeedConfirm;
            }
        }

        public override String FormConfirm
        {
            get
            {
                if (m_profile.ParserScrptBtn.Parse(m_scriptText)) return m_formConfirm;
                else return m_falseFormConfirm;
            }
        }

        public List<String> EffectScript
        {
            get
            {
                if (m_profile.ParserScrptBtn.Parse(m_scriptText)) return m_trueScript;
                else return m_falseScript;
            }
        }

        public String ScriptText
        {
            get { return m_scriptText; }
            set { m_scriptText = value; }
        }
    }
}
