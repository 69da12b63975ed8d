// Replacement of the MD5 helper: lower-case hex MD5 of the UTF-8 bytes.
using System;
using System.Text;

public class MD5
{
	public static string Md5Sum(string strToEncrypt)
	{
		return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt)));
	}
}
