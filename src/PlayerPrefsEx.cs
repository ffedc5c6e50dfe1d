/*
 * PlayerPrefs with bools and dates. A bool is kept as 1 or 0; a DateTime as a round-trip ("o")
 * string, so the saved date stays readable and editable in the prefs file.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsEx
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        DateTime value;
        return PlayerPrefs.HasKey(key) && DateTime.TryParse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value) ? value : defaultValue;
    }

    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }
}
