/// <summary>
/// Avatar resources; the name is the file name under "Avatars/Definitions/" and "Avatars/Models/".
/// The order of the array in Avatars, not this value, is the avatar index.
/// </summary>
public enum AvatarRsc
{
	A000_OopsBoy,
	A001_OopsGirl,
	A002_BulbHead,
	A003_AlarmBot,
	A004_Panda,
	A005_Raccoon,
	A006_Carrot,
	A007_Raddish,
	A008_BigBear,
	A009_PiggyBank,
	A010_Afro,
	A011_Banana,
	A012_Cyclops,
	A013_Ninja,
	A014_PaperBot,
	A015_Rabbit,
	A016_Samurai,
	A017_Nerd,
	A018_Tipi,
	A019_FatherClock,
	A020_BlackBomber,
	A021_OrangeBomber,
	A022_RedBomber,
	A023_YellowBomber,
	A024_Zombie,
	A025_Koala,
	A026_Copter,
	A027_Gator,
	A028_MonkeyMagic,
	A029_Chameleon,
	A030_Fairy,
	A031_Witch,
	A032_TopHat,
	A033_Tinker,
	A034_Woody,
	A035_Rocket
}
