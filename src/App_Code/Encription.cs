/*
 * Saves an object as XML encrypted with AES and reads it back. The writer puts the random IV in
 * clear at the head of the file, then the cipher text; the reader takes that many bytes back as
 * the IV before decrypting the rest. Both sides derive the same key from the number, so a file
 * reads back only with the number it was written with.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

// Writes an object as XML into a file encrypted with AES, under a key derived from a number.
public static class Encription
{
    public static void CreateEncriptFile(string path, object obj, Type type, int key)
    {
        using (Aes aes = CreateAes(key))
        using (FileStream file = File.Create(path))
        {
            file.Write(aes.IV, 0, aes.IV.Length);
            using (CryptoStream crypto = new CryptoStream(file, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                // The last padded block is written when the CryptoStream is disposed, before the
                // file itself closes.
                new XmlSerializer(type).Serialize(crypto, obj);
            }
        }
    }

    public static object CreateDecriptFile(string path, Type type, int key)
    {
        using (Aes aes = CreateAes(key))
        using (FileStream file = File.OpenRead(path))
        {
            byte[] iv = new byte[aes.IV.Length];
            file.Read(iv, 0, iv.Length);
            aes.IV = iv;
            using (CryptoStream crypto = new CryptoStream(file, aes.CreateDecryptor(), CryptoStreamMode.Read))
            {
                return new XmlSerializer(type).Deserialize(crypto);
            }
        }
    }

    private static Aes CreateAes(int key)
    {
        Aes aes = Aes.Create();
        // PBKDF2 over the number's decimal text, with a fixed salt and 10000 rounds; 32 bytes give
        // an AES-256 key, and the same number always gives the same key.
        aes.Key = new Rfc2898DeriveBytes(key.ToString(), Encoding.UTF8.GetBytes("ServerValidate.map"), 10000).GetBytes(32);
        return aes;
    }
}
