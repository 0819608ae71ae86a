using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the save file with AES. The key is the UTF-8 bytes of a 32-character MD5 hex text (see
/// Md5Sum), a 256-bit key. The output is Base64 of a random IV followed by the cipher text.
/// </summary>
public static class EncryptTools
{
	public static string Md5Sum(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}

	public static string Encrypt(string plain, string key)
	{
		using (Aes aes = CreateAes(key))
		{
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
			byte[] data = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(data, 0);
			cipher.CopyTo(data, aes.IV.Length);
			return Convert.ToBase64String(data);
		}
	}

	public static string Decrypt(string cipher, string key)
	{
		byte[] data = Convert.FromBase64String(cipher);
		using (Aes aes = CreateAes(key))
		{
			int ivLength = aes.BlockSize / 8;
			byte[] iv = new byte[ivLength];
			Array.Copy(data, iv, ivLength);
			byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, ivLength, data.Length - ivLength), iv);
			return Encoding.UTF8.GetString(plain);
		}
	}

	static Aes CreateAes(string key)
	{
		Aes aes = Aes.Create();
		aes.Key = Encoding.UTF8.GetBytes(key);
		return aes;
	}
}
