/// <summary>
/// How an offer wall visit ended; no result is read (the offer wall is gone).
/// </summary>
public enum OfferwallResult
{
}
