using System;
using System.Text;

public static class Encrypter
{
	/// <summary>
	/// Decodes Base64 text to a UTF-8 string; text that is not Base64 gives "".
	/// </summary>
	public static string FromBase64(string s)
	{
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(s));
		}
		catch (FormatException)
		{
			return "";
		}
	}
}
