/// <summary>
/// Device permission the game asks for through Permit (named as Android names them).
/// </summary>
public enum Permission
{
	CAMERA,
	RECORD_AUDIO
}
