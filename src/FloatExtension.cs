using System.Globalization;

/// <summary>
/// Number formatting for the UI. ToStrCommas gives whole numbers with thousands separators, for
/// example 1234567 gives "1,234,567" and 1234.6f gives "1,235".
/// </summary>
public static class FloatExtension
{
    public static string ToStrCommas(this float value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static string ToStrCommas(this int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }
}
