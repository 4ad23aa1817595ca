// Stand-in for the EasySave package: a string saved to a file under Application.persistentDataPath,
// AES-encrypted with encryptionPassword when encryptionOn.
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EasySave
{
	public static bool encryptionOn;
	public static string encryptionPassword = "";

	// File layout when encrypted: 16-byte salt, 16-byte IV, then the AES-CBC cipher text.
	public static void saveString(string data, string fileName)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(data ?? "");
		if (encryptionOn)
		{
			byte[] salt = RandomNumberGenerator.GetBytes(16);
			using (Aes aes = Aes.Create())
			{
				aes.Key = Key(salt);
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(bytes, aes.IV);
				MemoryStream stream = new MemoryStream();
				stream.Write(salt, 0, 16);
				stream.Write(aes.IV, 0, 16);
				stream.Write(cipher, 0, cipher.Length);
				bytes = stream.ToArray();
			}
		}
		File.WriteAllBytes(PathOf(fileName), bytes);
	}

	public static string loadString(string fileName)
	{
		string path = PathOf(fileName);
		if (!File.Exists(path))
			return "";
		byte[] bytes = File.ReadAllBytes(path);
		if (encryptionOn)
		{
			byte[] salt = bytes[0..16];
			using (Aes aes = Aes.Create())
			{
				aes.Key = Key(salt);
				bytes = aes.DecryptCbc(bytes[32..], bytes[16..32]);
			}
		}
		return Encoding.UTF8.GetString(bytes);
	}

	static byte[] Key(byte[] salt)
	{
		return Rfc2898DeriveBytes.Pbkdf2(encryptionPassword ?? "", salt, 10000, HashAlgorithmName.SHA256, 32);
	}

	static string PathOf(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}
}
