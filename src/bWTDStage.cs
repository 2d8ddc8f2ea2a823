namespace WormTD
{
	/// <summary>
	/// Stage-wide codes. BULLET_TYPE is the bullet's byte type, the same byte that picks the
	/// upgrade family in enyWTDnormal.Hit (Common.BLT_TYPE_*): an arrow arcs and turns over its
	/// flight, a cannon ball arcs unturned, glue flies straight.
	/// </summary>
	public class bWTDStage
	{
		public enum BULLET_TYPE : byte
		{
			JUMP = Common.BLT_TYPE_ARROW,
			NORMAL = Common.BLT_TYPE_CANNON
		}
	}
}
