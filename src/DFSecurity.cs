/*
 * Returns the MD5 of the text's UTF-8 bytes as lowercase hex.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class DFSecurity
{
	public static string MD5Hash(string text)
	{
		UTF8Encoding utf8 = new UTF8Encoding();
		
		byte[] buff = utf8.GetBytes(text);
		MD5 md5 = new MD5CryptoServiceProvider();
		
		byte[] encryptedBytes = md5.ComputeHash(buff);
		
		String strOut = String.Empty;
		for (int i = 0; i < encryptedBytes.Length; i++)
		{
			// Each byte is padded to two digits, so 16 bytes always give 32 characters.
			strOut += Convert.ToString(encryptedBytes[i], 16).PadLeft(2, '0');
		}
		
		return strOut.PadLeft(32, '0');
	}
}
