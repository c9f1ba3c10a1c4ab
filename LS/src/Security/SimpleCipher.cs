/*
 * Password-based encryption of byte arrays and UTF-8 strings with Rijndael in CBC mode with PKCS7
 * padding, a 256-bit block and a 256-bit key. EncryptBytes draws a fresh random 32-byte salt and a
 * 32-byte IV. It derives the key from the pass phrase and the salt with Rfc2898DeriveBytes at 1000
 * iterations, and returns salt, IV and ciphertext joined together. DecryptBytes splits that layout
 * apart and derives the same key, so both sides must use the same pass phrase and settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace de.BrileTia.Core.Security
{
  public static class SimpleCipher
  {
    private const int DerivationIterations = 1000;
    /// <summary>
    /// Serves as both the key size and the block size in bits; Keysize/8 = 32 bytes is also the
    /// length of the salt, the IV and the key.
    /// </summary>
    private const int Keysize = 256;

    public static byte[] DecryptBytes(byte[] data, string passPhrase)
    {
      var cipherTextBytesWithSaltAndIv = data;

      // Layout: bytes 0 to 31 hold the salt, bytes 32 to 63 the IV, and bytes 64 onward the
      // ciphertext. Input shorter than 64 bytes leaves the ciphertext empty.
      var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize/8).ToArray();

      var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize/8).Take(Keysize/8).ToArray();

      var cipherTextBytes =
        cipherTextBytesWithSaltAndIv.Skip((Keysize/8*2)).Take(cipherTextBytesWithSaltAndIv.Length - (Keysize/8*2))
                                    .ToArray();

      using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
      {
        // The stored salt and the same iteration count reproduce the key that EncryptBytes
        // derived.
        var keyBytes = password.GetBytes(Keysize/8);
        using (var symmetricKey = new RijndaelManaged())
        {
          // The block size must match the encryptor's, since a 256-bit block also fixes the IV
          // length at 32 bytes.
          symmetricKey.BlockSize = Keysize;
          symmetricKey.Mode = CipherMode.CBC;
          symmetricKey.Padding = PaddingMode.PKCS7;
          using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
          {
            using (var memoryStream = new MemoryStream(cipherTextBytes))
            {
              using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
              {
                // With PKCS7 the plaintext is never longer than the ciphertext, so this buffer is
                // large enough; it is then trimmed to the bytes actually read.
                var plainTextBytes = new byte[cipherTextBytes.Length];
                var readCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                memoryStream.Close();
                cryptoStream.Close();

                Array.Resize(ref plainTextBytes, readCount);
                return plainTextBytes;
              }
            }
          }
        }
      }
    }

    public static string DecryptString(byte[] data, string passPhrase)
    {
        var plain = DecryptBytes(data, passPhrase);
        // Pairs with EncryptString, which encodes the text as UTF-8.
        return Encoding.UTF8.GetString(plain);
    }

    public static byte[] EncryptBytes(byte[] data, string passPhrase)
    {
      var saltStringBytes = Generate256BitsOfRandomEntropy();
      var ivStringBytes = Generate256BitsOfRandomEntropy();

      using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
      {
        var keyBytes = password.GetBytes(Keysize/8);
        using (var symmetricKey = new RijndaelManaged())
        {
          symmetricKey.BlockSize = Keysize;
          symmetricKey.Mode = CipherMode.CBC;
          symmetricKey.Padding = PaddingMode.PKCS7;
          using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
          {
            using (var memoryStream = new MemoryStream())
            {
              using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
              {
                cryptoStream.Write(data, 0, data.Length);
                // FlushFinalBlock writes the padded last block before the stream is read out;
                // without it, the output would lack its final block.
                cryptoStream.FlushFinalBlock();

                // Salt and IV are put in front, in the order DecryptBytes expects. For example, 5
                // plaintext bytes pad to one 32-byte block, giving 32 + 32 + 32 = 96 bytes.
                var cipherTextBytes =
                  saltStringBytes.Concat(ivStringBytes).ToArray().Concat(memoryStream.ToArray()).ToArray();
                memoryStream.Close();
                cryptoStream.Close();

                return cipherTextBytes;
              }
            }
          }
        }
      }
    }

    public static byte[] EncryptString(string data, string passPhrase)
    {
        return EncryptBytes(Encoding.UTF8.GetBytes(data), passPhrase);
    }

    private static byte[] Generate256BitsOfRandomEntropy()
    {
      // 32 bytes from the cryptographic generator, used for both the salt and the IV.
      var randomBytes = new byte[32];
      using (var rng = new RNGCryptoServiceProvider())
      {
        rng.GetBytes(randomBytes);
      }
      return randomBytes;
    }
  }
}
