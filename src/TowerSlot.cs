namespace WormTD
{
	/// <summary>
	/// One equip slot of a profile. Value holds a Common.SLOT_TYPE_* code.
	/// </summary>
	public class TowerSlot
	{
		public byte Value { get; set; }
	}
}
