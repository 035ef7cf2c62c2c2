/*
 * Turns nested dictionaries and lists into a custom bracket-and-comma text and back, reading from
 * a Resources folder or a file path and writing to disk, optionally through D3Encoding. Depth is
 * marked by runs of '#': a container n levels deep opens with n '#'s plus its bracket, closes with
 * its bracket plus the same run, and separates items with ',' plus that run, e.g. b:#{c:2,#d:3}#.
 * Writing recurses from getStringFromObject into the dictionary and list writers; reading recurses
 * from getDictionaryFromString through getStringList, getListFromString and getBasicDataType. One
 * instance survives scene loads and is created on first use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System;

public class XmlParser : MonoBehaviour 
{
	private const string nestedDelimiter = "#";
	
	static XmlParser s_globalRef = null;	
	public static XmlParser SharedInstance()
	{
		if(null == s_globalRef)
		{
			GameObject go = new GameObject("XmlParser");
			// AddComponent runs Awake at once, which also assigns s_globalRef and keeps the object
			// across scene loads.
			s_globalRef = go.AddComponent<XmlParser>();
		}
	
		return s_globalRef;
	}
	
	void Awake()
	{
		s_globalRef = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void OnDestroy()
	{
	}

#region[File Reading/Writing]		
	public bool loadFromResourceFolder(string filePath, ref Dictionary<string,object> outputHash, bool needsEncryption = false)
	{
		// Only the bare file name is used, so "Data/levels.xml" loads "levels" from the top of a
		// Resources folder; when no text asset is found it returns false and outputHash is left
		// unchanged.
		string xmlFileName = Path.GetFileNameWithoutExtension(filePath);
		TextAsset xmlAsset = Resources.Load(xmlFileName) as TextAsset;
		if(null != xmlAsset)
		{
			if(needsEncryption)
			{
				string decryptedText = D3Encoding.SharedInstance().Decrypt(xmlAsset.text);

				outputHash = getDictionaryFromString(decryptedText);
			}
			else
			{
				outputHash = getDictionaryFromString(xmlAsset.text);
			}

			return true;
		}

		return false;
	}
	
	public bool loadFromPathFromNonResourceFolder(string path, ref Dictionary<string,object> outputHash, bool needsEncryption = false)
	{
		if(!File.Exists(path))
		{
			return false;
		}

		StreamReader reader = new StreamReader(path);
		string fileContents = string.Empty;

		try
		{
			if(needsEncryption)
			{
				string encryptedText = reader.ReadToEnd();

				fileContents = D3Encoding.SharedInstance().Decrypt(encryptedText);
			}
			else
			{
				fileContents = reader.ReadToEnd();
			}
		}
		finally
		{
			// Closing in finally releases the file even if decryption throws; parsing starts only
			// after the file is closed.
			reader.Close();
		}

		outputHash = getDictionaryFromString(fileContents);

		return true;
	}

	public void writeToDisk(string path, Dictionary<string,object> contentToWrite, bool needsDecryption = false)
	{	
		string inputConents = string.Empty;

		// This flag encrypts the serialized text, pairing with the needsEncryption flag of the
		// load methods.
		if(needsDecryption)
		{
			string tempContent = getStringFromObject(contentToWrite);

			inputConents = D3Encoding.SharedInstance().Encrypt(tempContent);
		}
		else
		{
			inputConents = getStringFromObject(contentToWrite);
		}
		
		// Passing false overwrites any existing file instead of appending.
		StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8);
		writer.Write(inputConents);
		writer.Close();
	}

#endregion

	#region[String parsing helper functions]		
	private Dictionary<K,V> hashtableToDictionary<K, V>(Hashtable table)
	{
		// Every key and value is cast, so a Hashtable with a non-string key throws here.
		return table.Cast<DictionaryEntry>().ToDictionary(kvp => (K)kvp.Key, kvp => (V)kvp.Value);
	}
	
	private string getStringFromObject(object input, string curDelimiter = "")
	{
		string returnString = string.Empty;

		Type type = input.GetType();
		if(type == typeof( Dictionary<string, object> ))
		{
			returnString = getStringFromDictionary(input as Dictionary<string, object>, curDelimiter);
		}
		else if(type == typeof( Hashtable ))
		{
			Dictionary<string, object> dictionaryInput = hashtableToDictionary<string, object>(input as Hashtable);
			returnString = getStringFromDictionary(dictionaryInput, curDelimiter);
		}
		else if(type == typeof( ArrayList ))
		{
			List<object> listInput = (input as ArrayList).Cast<object>().ToList();
			returnString = getStringFromList(listInput, curDelimiter);
		}
		else if(type == typeof( List<object> ))
		{
			returnString = getStringFromList(input as List<object>, curDelimiter);
		}
		else if(type == typeof( float ) || type == typeof( double ) || type == typeof( decimal ) || type == typeof( short ) || type == typeof( int ) || type == typeof( long ))
		{
			// Written and read in the invariant culture, so a decimal comma never splits an entry.
			returnString = Convert.ToString(input, CultureInfo.InvariantCulture);
		}
		else if(type == typeof(bool))
		{
			// Gives "True" or "False", which bool.TryParse reads back case-insensitively.
			returnString = input.ToString();
		}
			
		else
		{
			// Any other non-string type gives null here, which joins as an empty value.
			returnString = input as string;
		}
		
		return returnString;
	}

	private string getStringFromList(List<object> input, string delimiter = "")
	{
		// The delimiter is this list's own '#' run and items get one more '#', so a list inside
		// the top-level dictionary is written #[...]# with ",#" between items.
		string returnString = delimiter + "[";
		int count = input.Count;
		
		string delim = ","+delimiter;
		
		for(int i = 0; i < count; i++)
		{
			var itemInList = input[i];
			returnString += getStringFromObject(itemInList, delimiter+nestedDelimiter);
			if(i < count - 1)
			{
				returnString += delim;
			}
		}
		
		returnString += "]"+delimiter;
		
		return returnString;
	}
	
	private string getStringFromDictionary(Dictionary<string, object> input, string delimiter = "")
	{
		string returnString = delimiter + "{";
		
		int count = input.Keys.Count;
		Array keys = input.Keys.ToArray();
		
		string delim = ","+delimiter;
		
		for(int i = 0; i < count; i++)
		{
			string key = keys.GetValue(i) as string;
			var itemInDict = input[key];
			
			returnString += key +":"+ getStringFromObject(itemInDict, delimiter+nestedDelimiter);
			
			if(i < count - 1)
			{
				returnString += delim;
			}
		}
		
		returnString += "}"+delimiter;
		
		return returnString;
	}
	
	private List<object> getListFromString(string input, string delimiter)
	{
		List<object> returnList = new List<object>();
		
		string delim = delimiter + "[";
		string endDelim = "]"+delimiter;
		
		// Strips the opening and closing markers: "#[1,#2]#" with delimiter "#" leaves "1,#2".
		string actualInput = input.Substring(delim.Length, input.Length - endDelim.Length - delim.Length);
		
		string nestedDelim = delimiter + "{";
		
		string[] stringListInput = getStringList(actualInput, delimiter);
		foreach(string curStringInput in stringListInput)
		{
			// Only an item starting with one more '#' than this list plus a brace is parsed as a
			// dictionary; every other item goes through getBasicDataType.
			int id = curStringInput.IndexOf(nestedDelimiter+nestedDelim);
			
			if(id == 0)
			{
				returnList.Add(getDictionaryFromString(curStringInput, delimiter+nestedDelimiter));
			}
			else
			{
				returnList.Add(getBasicDataType(curStringInput));
			}
		}

		return returnList;
	}

	private object getBasicDataType(string valu)
	{
		int tempInt = 0;
		float tempFloat = 0f;
		bool tempBool = false;
		
		// The order decides the type: "3" becomes an int, "2.5" or 5000000000 becomes a float,
		// "True" a bool, anything else stays a string.
		if(false != int.TryParse(valu, out tempInt))
		{
			return tempInt;
		}
		else if(false != float.TryParse(valu, NumberStyles.Float, CultureInfo.InvariantCulture, out tempFloat))
		{
			return tempFloat;
		}
		else if(false != bool.TryParse(valu, out tempBool))
		{
			return tempBool;
		}
		else
		{
			return valu;
		}
	}

	private Dictionary<string, object> getDictionaryFromString(string input, string delimiter = "")
	{
		Dictionary<string, object> returnDictionary = new Dictionary<string, object>();
		
		string delim = delimiter + "{";
		string endDelim = "}"+delimiter;
		
		// For "{}" the inner text is empty, getStringList returns one empty item, and its missing
		// colon skips it, so the result is an empty dictionary.
		string actualInput = input.Substring(delim.Length, input.Length - endDelim.Length - delim.Length);
		
		string[] stringListInput = getStringList(actualInput, delimiter);
		foreach(string curStringInput in stringListInput)
		{
			int colonIndex = curStringInput.IndexOf(':');
			if(-1 == colonIndex)
			{
				continue;
			}

			string curKey = curStringInput.Substring(0, colonIndex);
			// Splitting at the first colon lets values contain colons but not keys.
			string curValue = curStringInput.Substring(colonIndex + 1);
			
			// A dictionary one level deeper starts with '#' plus this level's opening marker, e.g.
			// "#{" under the top level.
			int index = curValue.IndexOf(nestedDelimiter+delim);
			
			
			if(index == 0)
			{
				returnDictionary[curKey] = getDictionaryFromString(curValue, delimiter + nestedDelimiter);
			}
			else if(0 == curValue.IndexOf(delimiter + nestedDelimiter + "["))
			{
				returnDictionary[curKey] = getListFromString( curValue, delimiter + nestedDelimiter);
			}
			else
			{
				returnDictionary[curKey] = getBasicDataType(curValue);
			}
		}

		return returnDictionary;
	}
	
	private string[] getStringList( string input, string delimiter)
	{
		List<string> outputList = new List<string>();
		string currentString = string.Empty;
		
		int i = 0;
		int nestedLevel = 0;
		
		string delim = ","+delimiter;
		
		while(i < input.Length)
		{
			char ch = input[i];
			
			// Both bracket kinds raise the depth, so commas inside any nested container stay in
			// the current item.
			if(ch == '[' || ch == '{')
			{
				nestedLevel++;
			}
			else if(ch == ']' || ch == '}')
			{
				nestedLevel--;
			}
			
			if(ch == ',')
			{
				if(nestedLevel == 0)
				{
					outputList.Add(currentString);
					
					currentString = string.Empty;
					// Skips the comma and this level's '#' run, so the next item starts at its own
					// first character.
					i += delim.Length;
				}
				else
				{
					currentString += ch;
					i++;
				}
			}
			else
			{
				currentString += ch;
				i++;
			}
		}
		
		// The text after the last top-level comma is the final item; input with no such comma
		// gives a single item.
		outputList.Add(currentString);
		
		return outputList.ToArray();
	}
	#endregion
}
