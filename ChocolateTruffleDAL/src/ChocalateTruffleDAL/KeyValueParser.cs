/*
 * Splits text into key/value pairs. Commas separate entries, each entry splits at its first '='
 * only, and entries without '=' are dropped. For example, "a = <x y>, b=c=d, junk" gives
 * ("a","xy") and ("b","c=d").
 */
using System;
using System.Collections.Generic;

namespace ChocalateTruffleDAL
{
    public class KeyValueParser
    {
        public static List<KeyValuePair<string, string>> Parse(string input)
        {
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
            string[] pairs = input.Split(',');

            foreach (string pair in pairs)
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2)
                {
                    // All spaces and line breaks are removed rather than just trimmed, so keys and
                    // values cannot hold spaces, and values cannot hold commas.
                    string key = parts[0].Trim().Replace(" ", "").Replace("\r","").Replace("\n","");
                    string value = parts[1].Trim().Replace(" ", "").Replace("\r", "").Replace("\n", "");
                    // Angle brackets around a value are stripped.
                    if (value.StartsWith("<") && value.EndsWith(">"))
                    {
                        value = value.Substring(1, value.Length - 2).Trim();
                    }
                    result.Add(new KeyValuePair<string, string>(key, value));
                }
            }

            return result;
        }
    }
}
