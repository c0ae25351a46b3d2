/// <summary>
/// Id of a modal message; None is no id.
/// </summary>
public enum ModalMsgId
{
	None,
	TuteMove
}
