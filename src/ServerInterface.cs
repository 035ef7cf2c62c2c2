public class ServerInterface
{
	/// <summary>
	/// True when any character lies outside ASCII (above 127), e.g. an accented letter.
	/// </summary>
	public static bool ContainsUnicodeCharacter(char[] input)
	{
		foreach(char ch in input)
		{
			if(ch > 127)
			{
				return true;
			}
		}
		return false;
	}
}
