/// <summary>
/// How a spawn point picks its count between min and max: Random leans high as difficulty rises,
/// Fixed leans low (one fixed count when min equals max).
/// </summary>
public enum SpawnAmt
{
	Random,
	Fixed
}
