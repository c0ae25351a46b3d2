/// <summary>
/// Items on sale; the lower-case name is the store product id.
/// </summary>
public enum ShopItem
{
	PackAnimal1,
	PackHero1,
	PackVillain1,
	Shield10,
	Shield100,
	Shield1000
}
