using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Game.Common.KPI
{
    public class Actions
    {
        public Actions()
        {
        }

        /// <summary>
        /// hashing using the SHA1 Hashing algo
        /// </summary>
        /// <param name="input">string: the data to be hashed</param>
        /// <returns>string: the data hashed</returns>
        public static string CreateHash(string input)
        {
            // UTF-8 is used so the same text always gives the same bytes, and so the same hash, on
            // every platform.
            UTF8Encoding encoder = new System.Text.UTF8Encoding();

            byte[] textBytes = encoder.GetBytes(input);
            SHA1CryptoServiceProvider sHA1 = new SHA1CryptoServiceProvider();
			byte[] hashBytes = sHA1.ComputeHash(textBytes);
            // SHA-1 gives 20 bytes. BitConverter turns them into "AB-CD-…", and this line makes
            // them 40 lowercase hex characters with no dashes.
            string return_value = BitConverter.ToString(hashBytes).Replace("-", string.Empty).ToLower();
            return return_value;
        }

        /// <summary>
        /// saving data to the unity standard saving system (PlayerPrefs)
        /// </summary>
        /// <param name="key">strng: the key name to be saved in the system</param>
        /// <param name="value">string: the value of that key</param>
        public static void SetKey(string key, string value)
        {
            try
            {
                //save data
                PlayerPrefs.SetString(key, value);
            }
            catch (Exception)
            {
                // Any PlayerPrefs failure becomes an ApplicationException, and the original
                // exception is dropped.
                throw new ApplicationException("Could not save in PlayerPrefs");
            }
        }

        /// <summary>
        /// check if the key exists in the system
        /// </summary>
        /// <param name="key">string: the key name to be saved in the system</param>
        /// <returns>boolean: flag to return the existence of the key</returns>
        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// delete the key in the system
        /// </summary>
        /// <param name="key">string: the key name to be saved in the system</param>
        public static void DeleteKey(string key)
        {
            try
            {
                //delete key
                PlayerPrefs.DeleteKey(key);
            }
            catch (Exception)
            {
                throw new ApplicationException("Could not delete in PlayerPrefs");
            }
        }

        /// <summary>
        /// get the value of the key in the system
        /// </summary>
        /// <param name="key">string: the key name to be saved in the system</param>
        /// <returns>string: the value of the key in the system</returns>
        public static string GetValue(string key)
        {
            // PlayerPrefs.GetString returns an empty string for a missing key, so callers test
            // IsNullOrEmpty rather than null.
            return PlayerPrefs.GetString(key);
        }
    }
}
