/*
 * Plain Obraria tagged with the still-image type; everything else comes from the base.
 */
namespace WormTD
{
	public class ImvStill : Obraria
	{
		public ImvStill(TextureManager texMgr, string name) : base(texMgr, name)
		{
			m_type = Common.IMV_TYPE_STILL;
		}
	}
}
