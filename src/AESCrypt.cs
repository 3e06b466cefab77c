using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-256 (CBC, PKCS7) with the key taken from the SHA-256 of the password. The cipher text is
/// base64 of a random IV followed by the encrypted UTF-8 bytes.
/// </summary>
public class AESCrypt
{
    public static string AESEncrypt(string plain, string password)
    {
        if (plain == null)
        {
            return null;
        }
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV, PaddingMode.PKCS7);
            byte[] result = new byte[aes.IV.Length + cipher.Length];
            Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
            Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
            return Convert.ToBase64String(result);
        }
    }

    /// <summary>
    /// "" for text that cannot be decrypted: not base64, too short, or a wrong key or padding.
    /// </summary>
    public static string AESDecrypt(string cipherText, string password)
    {
        try
        {
            byte[] data = Convert.FromBase64String(cipherText);
            if (data.Length < 32 || data.Length % 16 != 0)
            {
                return string.Empty;
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
                byte[] iv = new byte[16];
                Buffer.BlockCopy(data, 0, iv, 0, 16);
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, 16, data.Length - 16), iv, PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
