// Stand-in for the ArabicSupport plug-in's ArabicFixer: no served package shapes Arabic, so the text is returned as given (not reshaped).

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			return str;
		}
	}
}
