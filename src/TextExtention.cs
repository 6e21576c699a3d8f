/*
 * Returns the localized text for a key from ConfigLanguageDictionary; a missing key logs an error
 * and returns the key unchanged.
 */
using UnityEngine;
    public static class TextExtention
    {
        public static string ConvertKeyToLocString(this string key)
        {
            var locDict = CMS.GetConfig<ConfigLanguageDictionary>().dict;
            if (locDict.ContainsKey(key))
            {
                return locDict[key].ToString();
            }
            Debug.LogError($"Key '{key}' not found in localization dictionary!");
            return key;
        }
    }
