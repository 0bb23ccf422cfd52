/*
 * Encrypts and decrypts strings with AES-GCM, keyed by a passphrase run through PBKDF2-SHA256 with
 * 100,000 iterations, and carries the result as Base64. Encrypt packs a random nonce, the tag and
 * the cipher text in that order, and Decrypt splits the bytes the same way. A wrong key or altered
 * data makes AesGcm throw on decryption.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace DorbeNor.Utils.Core.Security.Cryptography
{
    public static class Crypto
    {
        private const string SaltPrefix = "DorbeNor.Utils.Crypto:";
        private const int Iterations = 100_000;
        private const int KeySize = 32;
        private const int NonceSize = 12;
        private const int TagSize = 16;

        /// <summary>
        /// Derived keys are cached per passphrase, so the slow derivation runs once per distinct
        /// key. Entries are never removed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte[]> Keys = new();

        public static string Encrypt(string plainText, string key)
        {
            var plain = Encoding.UTF8.GetBytes(plainText ?? throw new ArgumentNullException(nameof(plainText)));
            // Layout is 12 nonce bytes, 16 tag bytes, then the cipher text. A 5-byte plain text
            // gives 33 bytes, which is 44 Base64 characters.
            var data = new byte[NonceSize + TagSize + plain.Length];
            var nonce = data.AsSpan(0, NonceSize);
            RandomNumberGenerator.Fill(nonce);

            using (var aes = new AesGcm(DeriveKey(key), TagSize))
            {
                aes.Encrypt(nonce, plain, data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize));
            }

            return Convert.ToBase64String(data);
        }

        public static string Decrypt(string cipherText, string key)
        {
            var data = Convert.FromBase64String(cipherText ?? throw new ArgumentNullException(nameof(cipherText)));
            // Data of fewer than 28 bytes cannot hold nonce and tag. Exactly 28 bytes decrypts to
            // an empty string.
            if (data.Length < NonceSize + TagSize)
            {
                throw new CryptographicException("The cipher text is too short.");
            }

            var plain = new byte[data.Length - NonceSize - TagSize];
            using (var aes = new AesGcm(DeriveKey(key), TagSize))
            {
                aes.Decrypt(data.AsSpan(0, NonceSize), data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize), plain);
            }

            return Encoding.UTF8.GetString(plain);
        }

        private static byte[] DeriveKey(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            return Keys.GetOrAdd(key, k =>
            {
                // The salt is computed from the passphrase itself and is not stored, so the same
                // passphrase gives the same AES key in any process, which Decrypt depends on.
                var salt = SHA256.HashData(Encoding.UTF8.GetBytes(SaltPrefix + k));
                return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(k), salt, Iterations, HashAlgorithmName.SHA256, KeySize);
            });
        }
    }
}
