/*
 * Persists objects as AES-CBC encrypted JSON in local storage files, one file per name. Each
 * file's 32-byte key is kept as base64 in the platform secure storage, under the name plus
 * EncryptionKeySuffix. Save serialises, encrypts and writes base64; Get reverses this and returns
 * the type's default on any failure. A missing or unreadable key is replaced by a new random one,
 * after which data written under the old key no longer decrypts and reads as default. Clear
 * removes both the file and its key.
 */
using CyveTo.Core.BL;
using Newtonsoft.Json;
using PCLCrypto;
using PCLStorage;
using System;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace CyveTo.Core.Controllers
{
    public class SecureStorageController
    {
        public static readonly SecureStorageController Instance = new SecureStorageController();

        /// <summary>
        /// A new provider is opened on each access. PKCS7 padding lets plaintext of any length be
        /// encrypted.
        /// </summary>
        private ISymmetricKeyAlgorithmProvider EncryptionProvider => WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);

        private async Task<ICryptographicKey> GetEncryptionKey(string keyName)
        {
            try
            {
                var keyString = await SecureStorage.GetAsync(keyName);

                // An empty stored key is treated like a missing one: throwing sends it into the
                // catch below, which creates a new key.
                if (string.IsNullOrWhiteSpace(keyString))
                    throw new NoIdentityKeyException("Key retrieved equals null");

                return EncryptionProvider.CreateSymmetricKey(Convert.FromBase64String(keyString));
            }
            catch(Exception)
            {
                // Any failure here, including a malformed base64 key, ends with a new key
                // replacing the old one.
                return await CreateEncryptionKey(keyName);
            }
        }

        private async Task<ICryptographicKey> CreateEncryptionKey(string keyName, bool retry = false)
        {
            try
            {
                // 32 random bytes give an AES-256 key.
                var key = WinRTCrypto.CryptographicBuffer.GenerateRandom(32);

                var cryptographicKey = EncryptionProvider.CreateSymmetricKey(key);

                // The old secure storage entry is removed before the new key is written.
                DeleteEncryptionKey(keyName);

                await SecureStorage.SetAsync(keyName, Convert.ToBase64String(key));

                return cryptographicKey;
                
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                // Key creation is tried twice. A second failure is rethrown, and Get and Save turn
                // it into default or false.
                if (!retry) 
                    return await CreateEncryptionKey(keyName, true);
                throw e;
            }
        }

        private bool DeleteEncryptionKey(string keyName)
        {
            return SecureStorage.Remove(keyName);
        }

        private string GetEncryptionKeyName(string name)
        {
            return $"{name}{Constants.EncryptionKeySuffix}";
        }

        //
        // Method which retrieves encrypted items from the local storage.
        //
        public async Task<T> Get<T>(string name)
        {
            try
            {
                // The key is loaded or created before the file check, so reading an absent item
                // still leaves a key in secure storage.
                var key = await GetEncryptionKey(GetEncryptionKeyName(name));
                var fileExists = await FileSystem.Current.LocalStorage.CheckExistsAsync(name) != ExistenceCheckResult.NotFound;

                if (!fileExists)
                {
                    return default(T);
                }

                var file = await FileSystem.Current.LocalStorage.GetFileAsync(name);

                if (file == null)
                {
                    return default(T);
                }

                var text = await file.ReadAllTextAsync();

                var contents = WinRTCrypto.CryptographicEngine.Decrypt(key, Convert.FromBase64String(text));
                // A file written under a replaced key fails here and lands in the catch, which
                // returns default.
                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(contents));
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        //
        // Method which stores items encrypted to the local storage.
        //
        public async Task<bool> Save<T>(string name, T item)
        {
            try
            {
                string json = JsonConvert.SerializeObject(item);

                var key = await GetEncryptionKey(GetEncryptionKeyName(name));
                var bytes = WinRTCrypto.CryptographicEngine.Encrypt(key, Encoding.UTF8.GetBytes(json));
                // ReplaceExisting overwrites the previous ciphertext, so each name holds one item.
                var file = await FileSystem.Current.LocalStorage.CreateFileAsync(name, CreationCollisionOption.ReplaceExisting);
                await file.WriteAllTextAsync(Convert.ToBase64String(bytes));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //
        // Method which removes items from the local storage.
        //
        public async Task<bool> Delete(string name)
        {
            try
            {
                var file = await FileSystem.Current.LocalStorage.GetFileAsync(name);

                if (file == null)
                {
                    return true;
                }

                await file.DeleteAsync();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The results of both deletions are ignored.
        /// </summary>
        public async Task Clear(string name)
        {
            await Delete(name);
            DeleteEncryptionKey(GetEncryptionKeyName(name));
        }
    }
}
