/*
 * Formats strings for display: splitting camel case into words, seconds into minutes, meters into
 * feet and inches, and long lines into wrapped text.
 */
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Helper functions for formatting String values.
/// </summary>
public static class StringHelpers
{
	public static string CamelCaseToWords(string camelCase)
	{
		string s = Regex.Replace(camelCase, @"(\B[A-Z])", " $1");
		// "camelCaseText" becomes "Camel Case Text"; an empty string has no s[0] to read and
		// throws.
		return string.Format("{0}{1}", s[0].ToString().ToUpper(), s.Substring(1));
	}
	
	public static string FloatToTimeString(float time)
	{
		time = Mathf.Round(time * 100) / 100;
		// 125.456 rounds to 125.46 and prints as "2:05.46"; whole hours drop out of the minutes.
		int minutes = (int)(time % 3600) / 60;
		float seconds = (time % 60);
		return string.Format("{0}:{1:00.00}", minutes, seconds);
	}
	
	public static string MetersToFeetInches(float meters)
	{
		// 1.8 m rounds to 71 inches, which prints as 5' 11".
		float inchesTotal = Mathf.Round(meters * 39.3700787f);
		int ft = (int)(inchesTotal * (1/12f));
		inchesTotal -= (ft * 12);
		return string.Format("{0}' {1:0}\"", ft, inchesTotal);
	}
	
	public static string Wrap(string inString, int atColumn)
	{ 
		string s = string.Empty;
		string[] split = inString.Split("\n"[0]);
		foreach (string item in split)
		{
			if (item.Length > atColumn)
			{
				string[] arr = item.Split(" "[0]);
				string str = string.Empty;
				string lineVal = string.Empty;
				for (int i = 0; i < arr.Length; i++)
				{
					// Words go onto the current line until adding one would reach atColumn; each
					// emitted line keeps a trailing space before its newline.
					if (lineVal.Length == 0 || (lineVal.Length + arr[i].Length) < atColumn)
					{
						lineVal = lineVal + arr[i] + " ";
					}
					else
					{
						str = str + lineVal + "\n"; 
						lineVal = arr[i] + " ";
					}
					if (i == (arr.Length - 1))
					{
						str = str + lineVal + "\n";
					}
				}
				s += str;
			}//if
			else
			{
				s = s + item + "\n";
			}
		}//foreach
		
		return s; 
	} //Wrap
}
