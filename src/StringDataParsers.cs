/*
 * Turns numbers into display text. The long formatters group thousands with the "n0" pattern and
 * replace commas with dots, so 1234567 becomes 1.234.567 under a culture that groups with commas.
 * The float helpers use custom numeric format strings.
 */
using TelviRio;
using UnityEngine;

public class StringDataParsers
{
    public static string CrunchFormat(long value)
    {
        if (value > 10000)
        {
        }
        else
        {
            return string.Format("{0:n0}", value).Replace(",", ".");
        }

        return string.Format("{0:n0}", value).Replace(",", ".");
    }

    public static string FormatByThousand(long value)
    {
        return string.Format("{0:n0}", value).Replace(",", ".");
    }

    public static string ParseFloatToStringFormat(long value)
    {
        return string.Format("{0:n0}", value).Replace(",", ".");
    }

    public static string ParseFloat(float value)
    {
        return value.ToString("0#");
    }

    public static string FloatToString(float value)
    {
        // "0.#" keeps at most one decimal place and drops a trailing zero: 2.56 gives "2.6" and
        // 3.0 gives "3".
        return value.ToString("0.#");
    }
}
