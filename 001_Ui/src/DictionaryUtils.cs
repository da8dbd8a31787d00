using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads typed values out of string-keyed persistence dictionaries.
/// </summary>
public static class DictionaryUtils
{
    /// <summary>
    /// The value under key as T (enums by name); a missing or unparsable key gives default(T).
    /// </summary>
    public static T SafeCastSelectValue<T, TValue>(Dictionary<string, TValue> data, string key)
    {
        TValue value;
        if (!data.TryGetValue(key, out value) || value == null)
        {
            return default(T);
        }
        try
        {
            if (typeof(T).IsEnum)
            {
                return (T)Enum.Parse(typeof(T), value.ToString());
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
        {
            return default(T);
        }
    }
}
