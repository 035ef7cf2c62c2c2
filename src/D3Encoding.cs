using System;
using System.Text;

/// <summary>
/// Encoding of the saved data: Encrypt turns text into base 64 of its UTF-8 bytes and Decrypt
/// turns it back, so Decrypt(Encrypt(text)) == text.
/// </summary>
public class D3Encoding
{
	static D3Encoding s_globalRef = null;

	public static D3Encoding SharedInstance()
	{
		if(null == s_globalRef)
		{
			s_globalRef = new D3Encoding();
		}

		return s_globalRef;
	}

	public string Encrypt(string plainText)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
	}

	public string Decrypt(string encryptedText)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(encryptedText));
	}
}
