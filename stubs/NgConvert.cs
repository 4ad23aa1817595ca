// Stand-in for the NgConvert helper: text to number with a fallback.
public static class NgConvert
{
	public static int ToInt(string text, int fallback)
	{
		int value;
		return int.TryParse(text, out value) ? value : fallback;
	}
}
