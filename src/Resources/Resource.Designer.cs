// Hand-written stand-in for the Resource class the Android build generates from Resources/:
// one id for each file in Resources/drawable and Resources/raw.
namespace WormTD
{
	public partial class Resource
	{
		public partial class Drawable
		{
			public const int Font0 = 0x7f020000;
			public const int level01 = 0x7f020001;
			public const int level02 = 0x7f020002;
			public const int level03 = 0x7f020003;
			public const int level04 = 0x7f020004;
			public const int level05 = 0x7f020005;
			public const int level06 = 0x7f020006;
			public const int level07 = 0x7f020007;
			public const int level08 = 0x7f020008;
			public const int level09 = 0x7f020009;
			public const int level10 = 0x7f02000a;
			public const int mainmenu = 0x7f02000b;
			public const int map = 0x7f02000c;
			public const int mapbtn = 0x7f02000d;
			public const int menu = 0x7f02000e;
			public const int messagebox = 0x7f02000f;
			public const int play = 0x7f020010;
			public const int playbar = 0x7f020011;
			public const int title = 0x7f020012;
			public const int upgback = 0x7f020013;
			public const int worm1 = 0x7f020014;
			public const int worm2 = 0x7f020015;
		}

		public partial class Raw
		{
			public const int Arrow = 0x7f040000;
			public const int Cannon = 0x7f040001;
			public const int DeadEnemy = 0x7f040002;
			public const int Explotion = 0x7f040003;
			public const int Frost = 0x7f040004;
			public const int Glue = 0x7f040005;
			public const int Gold = 0x7f040006;
			public const int Hit = 0x7f040007;
			public const int Mana = 0x7f040008;
			public const int Tada = 0x7f040009;
			public const int buttonsound = 0x7f04000a;
		}
	}
}
