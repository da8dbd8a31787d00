using System;

public static class EnumUtils
{
    /// <summary>
    /// The member's name, as stored in saves and compared with tags.
    /// </summary>
    public static string ParseToString(this Enum value)
    {
        return value.ToString();
    }
}
