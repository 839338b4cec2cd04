// Stand-in for the Access database engine's SQL dialect, used where the OS is not Windows: the
// Access functions that the program's SQL uses (Cint, Mid, len, left, right, REPLACE) and its
// double-quoted text, brought to SQLite.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Rewrites Access SQL for SQLite and registers the Access functions on a connection.
    /// </summary>
    internal static class AccessSql
    {
        /// <summary>
        /// left( and right( are join keywords in SQLite, so those calls go to AccessLeft and
        /// AccessRight.
        /// </summary>
        private static readonly Regex rxLeftRight = new Regex(@"\b(left|right)\s*\(", RegexOptions.IgnoreCase);

        /// <summary>
        /// Outside quoted text: left( and right( become AccessLeft( and AccessRight(, and each "?"
        /// becomes @p1, @p2... in order. Double-quoted text becomes single-quoted text, since SQLite
        /// reads "x" as a column name. Single-quoted text is kept.
        /// </summary>
        internal static string Translate(string strSql)
        {
            StringBuilder sbSql = new StringBuilder();
            int intParameter = 0;
            int intPos = 0;
            while (intPos < strSql.Length)
            {
                char chQuote = strSql[intPos];
                if (chQuote == '\'' || chQuote == '"')
                {
                    // A doubled quote inside the text stands for one quote character.
                    StringBuilder sbText = new StringBuilder();
                    intPos++;
                    while (intPos < strSql.Length)
                    {
                        if (strSql[intPos] == chQuote)
                        {
                            if (intPos + 1 < strSql.Length && strSql[intPos + 1] == chQuote)
                            {
                                intPos++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        sbText.Append(strSql[intPos]);
                        intPos++;
                    }
                    // Past the closing quote.
                    intPos++;
                    sbSql.Append('\'').Append(sbText.ToString().Replace("'", "''")).Append('\'');
                }
                else
                {
                    int intNext = strSql.IndexOfAny(new char[] { '\'', '"' }, intPos);
                    if (intNext < 0)
                    {
                        intNext = strSql.Length;
                    }
                    string strPlain = rxLeftRight.Replace(strSql.Substring(intPos, intNext - intPos), "Access$1(");
                    foreach (char chPlain in strPlain)
                    {
                        sbSql.Append(chPlain == '?' ? "@p" + (++intParameter) : chPlain.ToString());
                    }
                    intPos = intNext;
                }
            }
            return sbSql.ToString();
        }

        /// <summary>
        /// Registers the Access functions with Access's behaviour: Cint rounds half to even and
        /// fails on text that is not a number or outside the 16-bit range; Mid is 1-based; REPLACE
        /// compares text without regard to case, as an Access database does.
        /// </summary>
        internal static void RegisterFunctions(SqliteConnection conSqlite)
        {
            conSqlite.CreateFunction("Cint", (object objValue) => (long)Convert.ToInt16(Convert.ToDouble(objValue, CultureInfo.InvariantCulture)), true);
            conSqlite.CreateFunction("Mid", (string strText, int intStart, int intLength) =>
                intStart > strText.Length ? string.Empty : strText.Substring(intStart - 1, Math.Min(intLength, strText.Length - intStart + 1)), true);
            conSqlite.CreateFunction("len", (string strText) => strText.Length, true);
            conSqlite.CreateFunction("AccessLeft", (string strText, int intLength) => strText.Substring(0, Math.Min(intLength, strText.Length)), true);
            conSqlite.CreateFunction("AccessRight", (string strText, int intLength) => strText.Substring(strText.Length - Math.Min(intLength, strText.Length)), true);
            conSqlite.CreateFunction("REPLACE", (string strText, string strFind, string strReplacement) =>
                strFind.Length == 0 ? strText : strText.Replace(strFind, strReplacement, StringComparison.OrdinalIgnoreCase), true);
        }
    }
}
