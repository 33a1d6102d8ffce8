/*
 * Keeps process-wide values (account, hall, country, language, currency) and helpers for settings,
 * translation, reflective dispatch, a version check and standings. LoadLanguage fills the private
 * translation table that GetString reads. TranslateWindow, CheckVersion and round names elsewhere
 * all go through GetString, so LoadLanguage has to run before any of them. ReadFromRegistry and
 * StoreToRegistry walk the same key path under the current user, creating missing keys, so a value
 * written by one is read by the other. The two standings methods turn result rows from the
 * database into ranked SerieResult lists.
 */
using MahApps.Metro.Controls;
using Microsoft.Win32;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace PoolTournament2.Classes
{
    public static class Session
    {
        public static long AccountID { get; set; }
        public static long HallID { get; set; }
        public static long CountryID { get; set; }
        public static string Language { get; set; }
        public static string Currency { get; set; }
        /// <summary>
        /// Maps each string code to its text; it is null until the first LoadLanguage call and is
        /// replaced as a whole by each later call.
        /// </summary>
        private static Dictionary<string, string> DictLanguage { get; set; }
        /// <summary>
        /// Reads Software\PoolTournament\2.0\&lt;Section&gt;\&lt;Name&gt; under the current user,
        /// creating any missing key on the way. A missing value makes GetValue return null, so
        /// ToString throws and the catch stores DefaultValue and returns it. The first read of a
        /// setting therefore also writes its default. Values of other types come back through
        /// ToString.
        /// </summary>
        public static string ReadFromRegistry(string Section, string Name, string DefaultValue)
        {
            // Keys are opened writable because CreateSubKey and SetValue below need write access.
            var PT = Registry.CurrentUser.OpenSubKey("Software", true);
            var PTPATH = PT.OpenSubKey("PoolTournament", true);
            if (PTPATH == null) { PTPATH = PT.CreateSubKey("PoolTournament"); }
            PT = PTPATH;
            var VER = PT.OpenSubKey("2.0", true);
            if (VER == null) { VER = PT.CreateSubKey("2.0"); }
            PT = VER;
            var SEC = PT.OpenSubKey(Section, true);
            if (SEC == null) { SEC = PT.CreateSubKey(Section); }
            PT = SEC;
            string sz = string.Empty;
            try { sz = PT.GetValue(Name).ToString(); }
            catch { PT.SetValue(Name, DefaultValue); sz = DefaultValue; }
            return sz;
        }
        /// <summary>
        /// Writes DefaultValue as the value of Name at the path ReadFromRegistry uses. Returns
        /// false if opening, creating or writing fails, and true otherwise.
        /// </summary>
        public static bool StoreToRegistry(string Section, string Name, string DefaultValue)
        {
            try
            {
                var PT = Registry.CurrentUser.OpenSubKey("Software", true);
                var PTPATH = PT.OpenSubKey("PoolTournament", true);
                if (PTPATH == null) { PTPATH = PT.CreateSubKey("PoolTournament"); }
                PT = PTPATH;
                var VER = PT.OpenSubKey("2.0", true);
                if (VER == null) { VER = PT.CreateSubKey("2.0"); }
                PT = VER;
                var SEC = PT.OpenSubKey(Section, true);
                if (SEC == null) { SEC = PT.CreateSubKey(Section); }
                PT = SEC;
                string sz = string.Empty;
                try { PT.SetValue(Name, DefaultValue); }
                catch { return false; }
            }
            catch { return false; }
            return true;
        }
        /// <summary>
        /// Fills the translation table for the language with that code. A code with no
        /// translation in that language gets its default text; of several, the last one stored.
        /// </summary>
        public static void LoadLanguage(string LanguageCode)
        {
            using (var db = new PoolTournamentDataContext())
            {
                // Sorting by ID before the in-memory GroupBy keeps each group in ID order, which
                // is what makes Last pick the row with the highest ID.
                var Translations = (from a in db.LanguageStrings where a.Language.Code == LanguageCode orderby a.ID select a).ToList().GroupBy(a => a.StringCodeID).ToDictionary(a => a.Key, a => a.Last().Translation);
                // The table is replaced before it is filled, so the previous language's texts are
                // gone even if a later step throws.
                DictLanguage = new Dictionary<string, string>();
                foreach (var Code in db.StringCodes.ToList())
                {
                    string Translation;
                    // TryGetValue leaves Translation null when the code has no row in this
                    // language, and the next line treats that like an empty text.
                    Translations.TryGetValue(Code.ID, out Translation);
                    // Example: a code with translation "" and default "Close" gets "Close". The
                    // indexer, unlike Add, lets a repeated code overwrite the earlier entry
                    // instead of throwing.
                    DictLanguage[Code.Code] = string.IsNullOrEmpty(Translation) ? Code.DefaultString : Translation;
                }
            }
        }
        /// <summary>
        /// Returns the code itself when it has no entry or an empty text, so an untranslated label
        /// shows e.g. ST0000001 rather than nothing. Throws a NullReferenceException if
        /// LoadLanguage has not run yet.
        /// </summary>
        public static string GetString(string Code)
        {
            string outValue = string.Empty;
            DictLanguage.TryGetValue(Code, out outValue);
            if (string.IsNullOrEmpty(outValue))
            {
                return Code;
            }
            else
            {
                return outValue;
            }
        }
        /// <summary>
        /// Translates the window title and listed controls whose text starts with the marker
        /// TRANS:, looking up the rest as a code; e.g. "TRANS:ST0000010" becomes
        /// GetString("ST0000010"). Only the listed items of the types tested below are handled, not
        /// their children. Replace removes every TRANS: in the text, not just the leading one. A
        /// translated text no longer starts with the marker, so a second call leaves it alone. A
        /// null title, Content or Header on a tested control throws.
        /// </summary>
        public static void TranslateWindow(MetroWindow Parent, List<Visual> ListToTranslate)
        {

            if (Parent.Title.ToString().StartsWith("TRANS:"))
            {
                Parent.Title = GetString(Parent.Title.ToString().Replace("TRANS:", ""));
            }
            if (ListToTranslate != null && ListToTranslate.Count > 0)
            {
                foreach (Visual oItem in ListToTranslate)
                {
                    if (oItem is Label && (oItem as Label).Content.ToString().StartsWith("TRANS:"))
                    {
                        (oItem as Label).Content = GetString((oItem as Label).Content.ToString().Replace("TRANS:", ""));
                    }
                    if (oItem is Button && (oItem as Button).Content.ToString().StartsWith("TRANS:"))
                    {
                        (oItem as Button).Content = GetString((oItem as Button).Content.ToString().Replace("TRANS:", ""));
                    }
                    if (oItem is CheckBox && (oItem as CheckBox).Content.ToString().StartsWith("TRANS:"))
                    {
                        (oItem as CheckBox).Content = GetString((oItem as CheckBox).Content.ToString().Replace("TRANS:", ""));
                    }
                    if (oItem is RadioButton && (oItem as RadioButton).Content.ToString().StartsWith("TRANS:"))
                    {
                        (oItem as RadioButton).Content = GetString((oItem as RadioButton).Content.ToString().Replace("TRANS:", ""));
                    }
                    if (oItem is TabItem && (oItem as TabItem).Header.ToString().StartsWith("TRANS:"))
                    {
                        (oItem as TabItem).Header = GetString((oItem as TabItem).Header.ToString().Replace("TRANS:", ""));
                    }
                    if (oItem is GroupBox && (oItem as GroupBox).Header.ToString().StartsWith("TRANS:"))
                    {
                        (oItem as GroupBox).Header = GetString((oItem as GroupBox).Header.ToString().Replace("TRANS:", ""));
                    }
                    if (oItem is ListView && (oItem as ListView).View is GridView)
                    {
                        // Only a GridView has column headers; a ListView with another view, or
                        // with none, is skipped.
                        foreach (GridViewColumn oColumn in ((oItem as ListView).View as GridView).Columns)
                        {
                            if (oColumn.Header.ToString().StartsWith("TRANS:"))
                            {
                                oColumn.Header = GetString(oColumn.Header.ToString().Replace("TRANS:", ""));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Calls a method by name through reflection on oParams.TournamentSystem, using
        /// oParams.Type to find it, with either no argument or one int. Params must be a GoParams.
        /// Any failure, such as a bad cast, an unknown method or a throwing method, is swallowed
        /// and nothing is reported.
        /// </summary>
        public static void GoRefresh(object Params)
        {
            try
            {
                Object[] MethodArgs = new object[1];
                var oParams = (GoParams)Params;
                // Found method with "(" and ")", so calling method with parameter
                if (oParams.MethodName.IndexOf("(") > 0 && oParams.MethodName.IndexOf(")") > 0)
                {
                    // IndexOf("(") > 0 in the test above needs a name before the bracket. Example
                    // "Draw(2)": "(" at 4 and ")" at 6 give Substring(5, 1) = "2". Text that is
                    // not an int throws a FormatException, which the catch swallows.
                    MethodArgs[0] = Convert.ToInt32(oParams.MethodName.Substring(oParams.MethodName.IndexOf("(") + 1, oParams.MethodName.IndexOf(")") - oParams.MethodName.IndexOf("(") - 1));
                    // The name is cut back to the part before "(" so InvokeMember looks up the
                    // bare method name.
                    oParams.MethodName = oParams.MethodName.Substring(0, oParams.MethodName.IndexOf("("));
                    oParams.Type.InvokeMember(oParams.MethodName, System.Reflection.BindingFlags.InvokeMethod, null, oParams.TournamentSystem, MethodArgs);
                }// No "(" or ")" found, so calling method without parameter
                else
                {
                    oParams.Type.InvokeMember(oParams.MethodName, System.Reflection.BindingFlags.InvokeMethod, null, oParams.TournamentSystem, null);
                }
            }
            catch  // Something went wrong with the parameters passed
            {
            }
        }
        /// <summary>
        /// Compares this assembly's version text with the Versions rows, highest ID first, and
        /// returns false only when a mandatory row comes before the running version. The walk stops
        /// at the row equal to the running version, at the first mandatory row, or when the index
        /// runs past the end. Example: rows 1.3, 1.2 (mandatory), 1.1 while running 1.1 give newest
        /// 1.3, mandatory 1.2, message ST0000012 and false. Running 1.3 gives an empty message and
        /// true.
        /// </summary>
        public static bool CheckVersion(out string Message)
        {
            bool isOldVersion = false;
            bool isMandatory = false;
            bool result = false;
            var asm = System.Reflection.Assembly.GetExecutingAssembly();
            var ver = asm.GetName().Version;
            string asmVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string mandatoryVer = string.Empty;
            string newestVer = string.Empty;
            using (var db = new PoolTournamentDataContext())
            {
                var items = db.Versions.OrderByDescending(a => a.ID).ToList();
                int i = 0;
                while (!result)
                {
                    try
                    {
                        if (asmVer == items[i].Number)
                        {
                            result = true;
                        }
                        else
                        {
                            isOldVersion = true;
                            // Only the first non-matching row, the one with the highest ID, is
                            // kept as the newest version.
                            if (newestVer.Length == 0)
                            {
                                newestVer = items[i].Number;
                            }
                            if (items[i].Mandatory)
                            {
                                isMandatory = true;
                                mandatoryVer = items[i].Number;
                                result = true;
                            }
                        }
                    }
                    catch
                    {
                        // Reached when i runs past the last row, or at once on an empty table,
                        // which leaves isOldVersion false and reports no update.
                        result = true;
                    }
                    i++;
                }
            }
            if (isMandatory)
            {
                Message = string.Format(GetString("ST0000012"), asmVer, mandatoryVer, newestVer);
                // Stored texts hold the two characters backslash and n; they are turned into real
                // line breaks.
                Message = Message.Replace("\\n", "\n");
                return false;
            }
            else if (isOldVersion)
            {
                // Argument {1} is empty here, since no mandatory row was met.
                Message = string.Format(GetString("ST0000013"), asmVer, mandatoryVer, newestVer);
                Message = Message.Replace("\\n", "\n");
                return true;
            }
            else
            {
                Message = string.Empty;
                return true;
            }
        }
        /// <summary>
        /// Ranks players over the closed tournaments of one series and season. Results arrive best
        /// first by points, then ratio, and a result counts only while fewer than BestTournaments
        /// of that player's results are counted, so each player keeps their best ones; a null or 0
        /// limit counts all. Example: limit 2 and results 30, 20, 10 give Points 50 and Lowest 20.
        /// Single throws if SerieID does not exist.
        /// </summary>
        public static List<SerieResult> EvaluateSerieSeason(long SerieID, long SeasonID)
        {
            List<SerieResult> L = new List<SerieResult>();
            using (var db = new PoolTournamentDataContext())
            {
                var Serie = db.Series.Where(a => a.ID == SerieID).Single();
                var BestToGet = Serie.BestTournaments;
                if (!BestToGet.HasValue) { BestToGet = 0; }
                var Results = (from a in db.Tournaments join b in db.Results on a.ID equals b.TournamentID where a.SeasonID == SeasonID && a.SerieID == SerieID && a.Closed == true select b).ToList().OrderByDescending(a => a.Points).ThenByDescending(a => a.Ratio);
                if (Results.Count() == 0) { return L; }
                foreach (var res in Results)
                {
                    SerieResult PlayerResult = L.Where(a => a.PlayerID == res.PlayerID).SingleOrDefault();
                    if (PlayerResult == null)
                    {
                        PlayerResult = new SerieResult();
                        L.Add(PlayerResult);
                    }
                    if ((BestToGet == 0 || PlayerResult.Tournaments < BestToGet))
                    {
                        PlayerResult.PlayerID = res.PlayerID;
                        PlayerResult.Name = res.Player.FullName;
                        PlayerResult.Tournaments++;
                        PlayerResult.Matches += res.Matches;
                        PlayerResult.Wins += res.Wins;
                        PlayerResult.Loses += res.Loses;
                        // Results come in falling points order, so the last counted result is the
                        // lowest of those counted.
                        PlayerResult.Lowest = res.Points;
                        PlayerResult.Points += res.Points;
                    }
                }
            }
            int i = 1;
            // Places run 1, 2, 3 … by points, then points per tournament, points per match and
            // ratio; tied players still get different places.
            foreach (var item in L.OrderByDescending(a => a.Points).ThenByDescending(a => a.PointsPerTournament).ThenByDescending(a => a.PointsPerMatch).ThenByDescending(a => a.Ratio).ToList())
            {
                item.Place = i;
                i++;
            }
            L = L.OrderBy(a => a.Place).ToList();
            return L;
        }
        /// <summary>
        /// Builds the standing of one tournament from its results, in the order of its Results
        /// tab (place, points, ratio, wins). Each player is listed once with places 1, 2, 3 …
        /// Returns an empty list when there are no results.
        /// </summary>
        public static List<SerieResult> EvaluateTournament(long TournamentID)
        {
            List<SerieResult> L = new List<SerieResult>();
            using (var db = new PoolTournamentDataContext())
            {
                var Results = db.Results.Where(a => a.TournamentID == TournamentID).ToList().OrderBy(a => a.Place).ThenByDescending(a => a.Points).ThenByDescending(a => a.Ratio).ThenByDescending(a => a.Wins);
                foreach (var res in Results)
                {
                    // A player with several rows keeps only the first in this order; the stored
                    // Place only sorts, and the place given is the list position.
                    if (L.Any(a => a.PlayerID == res.PlayerID)) { continue; }
                    SerieResult PlayerResult = new SerieResult();
                    PlayerResult.PlayerID = res.PlayerID;
                    PlayerResult.Name = res.Player.FullName;
                    PlayerResult.Tournaments = 1;
                    PlayerResult.Matches = res.Matches;
                    PlayerResult.Wins = res.Wins;
                    PlayerResult.Loses = res.Loses;
                    PlayerResult.Points = res.Points;
                    // Only one result counts per player here, so Lowest equals Points.
                    PlayerResult.Lowest = res.Points;
                    PlayerResult.Place = L.Count + 1;
                    L.Add(PlayerResult);
                }
            }
            return L;
        }
    }
}
