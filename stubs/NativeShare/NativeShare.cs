// Stand-in for the NativeShare plug-in (the device's share sheet): keeps the last call's arguments, for a test to read back.

public static class NativeShare
{
	public static int ShareCount;

	public static string LastBody;

	public static string LastFilePath;

	public static string LastMimeType;

	public static string LastUrl;

	public static string LastSubject;

	public static void Share(string body, string filePath, string mimeType, string url, string subject)
	{
		ShareCount++;
		LastBody = body;
		LastFilePath = filePath;
		LastMimeType = mimeType;
		LastUrl = url;
		LastSubject = subject;
	}
}
