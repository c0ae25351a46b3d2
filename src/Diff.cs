/// <summary>
/// Difficulty, in rising order (compared with >=).
/// </summary>
public enum Diff
{
	Easy,
	Med,
	Hard
}
