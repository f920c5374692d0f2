using System;

/// <summary>
/// The FpConvert class provides implementation for several of the static convert methods defined in the Convert class.</summary>
public static class FpConvert
{
    /// <summary>
    /// Converts the specified string to a Boolean value.</summary>
    /// <param name="aValue">The string to convert.</param>
    /// <returns>The converted string.</returns>
    public static bool ToBoolean( string aValue )
    {
        // Accepts only "True" or "False" in any case; other text throws FormatException.
        return Convert.ToBoolean( aValue );
    }

    /// <summary>
    /// Converts the specified string to a float value.</summary>
    /// <param name="aValue">The string to convert.</param>
    /// <returns>The converted string.</returns>
    public static float ToSingle( string aValue )
    {
        // Parses with the current culture, so the decimal separator depends on locale.
        return Convert.ToSingle( aValue );
    }
}
