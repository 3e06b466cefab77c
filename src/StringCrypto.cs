using UnityEngine;
using System;

public class StringCrypto
{
    public static string PASSWORD = 
		#if UNITY_EDITOR 
		"<AES_PASSWORD>";
		#else
		"<AES_PASSWORD>";
		#endif
	[NonSerialized]
	public string CryptStr;

    public StringCrypto() { }

    public StringCrypto(string value)
    {
        CryptStr = AESCrypt.AESEncrypt(value, PASSWORD);
    }

    public static string getValue(string cryptStr)
    {
        return AESCrypt.AESDecrypt(cryptStr, PASSWORD);
    }

    public string Value
    {
        get 
		{
			if (string.IsNullOrEmpty (CryptStr)) {
				return null;
			}
			
			return AESCrypt.AESDecrypt (CryptStr, PASSWORD);
		}
        set { CryptStr = AESCrypt.AESEncrypt(value, PASSWORD); }
    }

    public override string ToString() { return CryptStr; }
}
