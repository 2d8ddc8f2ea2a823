/*
 * Draws textured quads chosen each frame by per-entry condition scripts that are checked against
 * the profile, and falls back to the base drawing when no entry passes. Each entry lives at the
 * same index in four parallel lists: script text, texture source, loaded texture id and UV array.
 * Add and Load fill the last two through LoadScriptTexture, which appends, so textures must be
 * loaded in index order. Draw asks the profile's script parser about each script, and TexData
 * carries the texture source for one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class ImvScriptStill : Obraria
    {
        public ImvScriptStill(Profile profile, TextureManager texMgr, string name)
            : base(texMgr, name)
        {
            m_profile = profile;
            // Tags the object with the script-still kind from Common, replacing whatever the base
            // constructor set.
            m_type = Common.IMV_TYPE_SCRIPT_STILL;

            m_scriptList = new List<string>();
            m_texDataList = new List<TexData>();
            m_texListId = new List<int>();
            m_texListUV = new List<float[]>();
        }

        /// <summary>
        /// The texture is loaded at once, so Draw finds it at the same index as the script.
        /// </summary>
        public void Add(string script, string texName, bool isAtlas, string atlasTex)
        {
            m_scriptList.Add(script);
            m_texDataList.Add(new TexData(texName, isAtlas, atlasTex));
            LoadScriptTexture(m_texDataList.Count - 1);
        }

        /// <summary>
        /// Removes the pair with its loaded texture id and UV. A negative idx is not guarded, and
        /// RemoveAt throws on it.
        /// </summary>
        public void Remove(int idx)
        {
            if (m_scriptList.Count <= idx || m_texDataList.Count <= idx)
                return;

            m_scriptList.RemoveAt(idx);
            m_texDataList.RemoveAt(idx);
            m_texListId.RemoveAt(idx);
            m_texListUV.RemoveAt(idx);
        }

        public void EditScript(int idx, string script)
        {
            if (m_scriptList.Count <= idx)
                return;

            m_scriptList[idx] = script;
        }

        /// <summary>
        /// Only the stored description changes here. The texture id and UV already loaded for idx
        /// are kept, and they are rebuilt only when Load runs again.
        /// </summary>
        public void EditTexData(int idx, string texName, bool isAtlas, string atlasTex)
        {
            if (m_texDataList.Count <= idx)
                return;

            m_texDataList[idx].TexName = texName;
            m_texDataList[idx].IsAtlas = isAtlas;
            m_texDataList[idx].AtlasTex = atlasTex;
        }

        /// <summary>
        /// Every entry whose script passes is drawn in list order, so later entries draw over
        /// earlier ones. An entry counts as drawn even when its texture cannot be activated, and
        /// that still suppresses the base drawing.
        /// </summary>
        public override void Draw(float timeLapsed)
        {
            bool isDrawn = false;

            for (int i = 0; i < m_scriptList.Count; i++)
            {
                if (m_profile.ParserScrptBtn.Parse(m_scriptList[i]))
                {
                    if (m_texMgr.ActivateTexture(m_texListId[i]))
                    {
                        // All entries share the base rectangle m_rect. Only the texture and its
                        // UVs differ between entries.
                        GL.VertexPointer<float>(2, All.Float, 0, m_rect);
                        GL.TexCoordPointer<float>(2, All.Float, 0, m_texListUV[i]);
                        // The four rectangle corners form a triangle strip, which gives two
                        // triangles.
                        GL.DrawArrays(All.TriangleStrip, 0, 4);
                    }

                    isDrawn = true;
                }
            }

            if (!isDrawn)
                base.Draw(timeLapsed);
        }

        public override void Load(StreamReader sr)
        {
            base.Load(sr);

            m_scriptList.Clear();
            // The stream holds a count line followed by that many script lines, then a second
            // count followed by three lines per texture (name, "True"/"False", atlas sub-image).
            // int.Parse and bool.Parse throw on malformed lines.
            int count = int.Parse(sr.ReadLine());

            for (int i = 0; i < count; i++)
                m_scriptList.Add(sr.ReadLine());

            m_texDataList.Clear();
            m_texListId.Clear();
            m_texListUV.Clear();
            count = int.Parse(sr.ReadLine());

            for (int i = 0; i < count; i++)
            {
                m_texDataList.Add(new TexData(sr.ReadLine(), bool.Parse(sr.ReadLine()), sr.ReadLine()));
                // The id and UV lists were just cleared, so each append made by LoadScriptTexture
                // lands at index i.
                LoadScriptTexture(i);
            }
        }

        protected void LoadScriptTexture(int idx)
        {
            // The default UVs cover the whole texture. The atlas path overwrites them by ref with
            // the sub-image's rectangle, and an empty name leaves texId at -1.
            float[] texUV = {0, 0, 1.0f, 0, 0, 1.0f, 1.0f, 1.0f};
            int texId = -1;

            if (m_texDataList[idx].TexName != "")
            {
                if (m_texDataList[idx].IsAtlas)
                    LoadTextureAtlas(m_texDataList[idx].TexName, m_texDataList[idx].AtlasTex, ref texId, ref texUV);
                else
                    texId = m_texMgr.LoadTexture(m_texDataList[idx].TexName);
            }

            // The values are appended rather than stored at idx, so this must be called once per
            // entry, in index order, right after its TexData is added.
            m_texListId.Add(texId);
            m_texListUV.Add(texUV);
        }

        public List<string> ScriptList
        {
            get { return m_scriptList; }
        }

        public List<TexData> TexDataList
        {
            get { return m_texDataList; }
        }

        //
        // Attributes: -------------------------------------------
        //

        protected Profile m_profile;

        protected List<string> m_scriptList;
        protected List<TexData> m_texDataList;
        protected List<int> m_texListId;
        protected List<float[]> m_texListUV;
    }

    /// <summary>
    /// The texture source of one script entry. When IsAtlas is set, AtlasTex is the sub-image
    /// looked up in TexName's atlas.
    /// </summary>
    public class TexData
    {
        public TexData()
        {
            m_texName = "";
            m_isAtlas = false;
            m_atlasTex = "";
        }

        public TexData(string texName, bool isAtlas, string atlasTex)
        {
            m_texName = texName;
            m_isAtlas = isAtlas;
            m_atlasTex = atlasTex;
        }

        public string TexName
        {
            get { return m_texName; }
            set { m_texName = value; }
        }

        public bool IsAtlas
        {
            get { return m_isAtlas; }
            set { m_isAtlas = value; }
        }

        public string AtlasTex
        {
            get { return m_atlasTex; }
            set { m_atlasTex = value; }
        }

        //
        // Attributes: -------------------------------------------
        //

        protected string m_texName;
        protected bool m_isAtlas;
        protected string m_atlasTex;
    }
}
