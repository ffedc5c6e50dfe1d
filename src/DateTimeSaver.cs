/*
 * Keeps PlayerData's dates in PlayerPrefs through PlayerPrefsEx.
 */
using System;

/// <summary>
/// Forwards date reads and writes to PlayerPrefsEx unchanged.
/// </summary>
public static class DateTimeSaver
{
    /// <summary>
    /// Returns defaultValue when the key is missing or its stored text does not parse as a date.
    /// </summary>
    public static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        return PlayerPrefsEx.GetDateTime(key, defaultValue);
    }

    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefsEx.SetDateTime(key, value);
    }
}
