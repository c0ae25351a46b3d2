/// <summary>
/// How a rewarded video ended.
/// </summary>
public enum VideoResult
{
	Succeeded,
	Skipped,
	Failed
}
