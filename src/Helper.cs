/*
 * Static string helpers: one turns a character code into a one-character string, the other splits
 * text on a regular expression pattern.
 */
using System;
using System.Text.RegularExpressions;

namespace FolderLockerFree
{
    public static class Helper
    {
        public static string Chr(int i)
        {
            return Convert.ToChar(i).ToString();
        }

        public static string[] Split(string input, string pattern)
        {
            return System.Text.RegularExpressions.Regex.Split(input, pattern);
        }
    }
}
