/*
 * Command-line entry point that turns its arguments into a string dictionary, checks that five
 * named settings are present, and then either copies data into a target database or prints the
 * result of a query run on that target. ParseArgument builds the key/value pairs, and Main looks
 * up each ArgumentKey by its enum name and dispatches on the CommandType name. Every problem is
 * reported on the console, and the exit code is 1 only when a command finishes without an
 * exception, 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Linq;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Xml;

namespace x86DataAccess
{
    /// <summary>
    /// Member names are compared with the CommandType argument value by ordinal string equality
    /// against ToString, so spelling and case must match exactly.
    /// </summary>
    enum CommandType
    {
        CopyTable,
        SelectSingleIntColumn,
        CopyTableUsingXmlFile
    }

    /// <summary>
    /// Member names are the dictionary keys Main looks up; the dictionary uses the default
    /// case-sensitive comparer, so "-query" does not satisfy Query.
    /// </summary>
    enum ArgumentKey
    {
        CommandType,
        Query,
        AppDir,
        TargetDbType,
        TargetDbConStr
    }

    class Program
    {
        static int Main(string[] args)
        {
            Dictionary<string, string> dic = ParseArgument(args);

            {
                // CommandType is checked first so a caller with no command sees the list of valid
                // names; each missing setting ends the run with exit code 0 before any database
                // work.
                if (!dic.ContainsKey(ArgumentKey.CommandType.ToString()))
                {
                    Console.WriteLine("The CommandType parameter is needed. Options available: ");
                    foreach (var item in Enum.GetValues(typeof(CommandType)))
                    {
                        Console.WriteLine(item);
                    }

                    return 0;
                }

                if (!dic.ContainsKey(ArgumentKey.TargetDbType.ToString()))
                {
                    Console.WriteLine("Missing TargetDbType parameter.");
                    return 0;
                }

                if (!dic.ContainsKey(ArgumentKey.TargetDbConStr.ToString()))
                {
                    Console.WriteLine("Missing TargetDbConStr parameter.");
                    return 0;
                }

                if (!dic.ContainsKey(ArgumentKey.Query.ToString()))
                {
                    Console.WriteLine("Missing Query parameter.");
                    return 0;
                }

                if (!dic.ContainsKey(ArgumentKey.AppDir.ToString()))
                {
                    Console.WriteLine("Missing AppDir parameter.");
                    return 0;
                }

                if (dic[ArgumentKey.CommandType.ToString()] == CommandType.CopyTable.ToString())
                {


                    try
                    {
                        // The source is the RdbManager of a BSManager created for AppDir; the
                        // target is a second RdbManager on the same BSManager, built from the
                        // given database type and connection string.
                        BSManager bsManager = new BSManager(dic[ArgumentKey.AppDir.ToString()], true, null);
                        RdbManager rdbCategory = bsManager.RdbManager;
                        RdbManager newCategory = new RdbManager(bsManager, dic[ArgumentKey.TargetDbType.ToString()], dic[ArgumentKey.TargetDbConStr.ToString()]);
                        rdbCategory.CopyTableTo(dic[ArgumentKey.Query.ToString()], newCategory);
                    }
                    catch (Exception ex)
                    {
                        // Any exception is printed in full and becomes exit code 0.
                        Console.WriteLine(ex);
                        return 0;
                    }

                    return 1;
                }
                else if (dic[ArgumentKey.CommandType.ToString()] == CommandType.SelectSingleIntColumn.ToString())
                {
                    try
                    {
                        BSManager bsManager = new BSManager(dic[ArgumentKey.AppDir.ToString()], true, null);
                        // Unlike the copy commands, the query runs on the target connection, not
                        // on the AppDir one; AppDir is still needed to build the BSManager.
                        RdbManager categoryRdbManager = new RdbManager(bsManager, dic[ArgumentKey.TargetDbType.ToString()], dic[ArgumentKey.TargetDbConStr.ToString()]);
                        var result = categoryRdbManager.SelectSingleIntColumn(null, dic[ArgumentKey.Query.ToString()]);
                        // Each element is converted to a string and joined with semicolons, so a
                        // result of 3 and 7 prints as 3;7 and an empty result prints an empty
                        // line.
                        string strResult = string.Join(";", Array.ConvertAll(result, Convert.ToString));

                        Console.WriteLine(strResult);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        return 0;
                    }

                    return 1;
                }
                else if (dic[ArgumentKey.CommandType.ToString()] == CommandType.CopyTableUsingXmlFile.ToString())
                {
                    try
                    {
                        BSManager bsManager = new BSManager(dic[ArgumentKey.AppDir.ToString()], true, null);
                        RdbManager rdbCategory = bsManager.RdbManager;
                        RdbManager newCategory = new RdbManager(bsManager, dic[ArgumentKey.TargetDbType.ToString()], dic[ArgumentKey.TargetDbConStr.ToString()]);

                        XmlDocument xmlDocument = new XmlDocument();
                        // For this command Query holds the path of an XML file rather than a
                        // statement.
                        xmlDocument.Load(dic[ArgumentKey.Query.ToString()]);
                        // GetElementsByTagName finds statement elements at any depth in document
                        // order; the first one that throws ends the loop, so the statements after
                        // it are not run.
                        foreach (XmlNode selectNode in xmlDocument.GetElementsByTagName("statement"))
                        {
                            rdbCategory.CopyTableTo(selectNode.InnerText, newCategory);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);

                        return 0;
                    }

                    return 1;
                }
                else
                {
                    // Reached when the CommandType value matches no enum name; the parsed pairs
                    // are echoed so a misspelt value can be seen.
                    Console.WriteLine("The console doesn't complete as expected. The parameters passed:");
                    foreach (var item in dic)
                    {
                        Console.WriteLine($"{item.Key}:{item.Value}");
                    }
                    return 0;
                }
            }
        }

        /// <summary>
        /// Turns arguments such as "-Key=Value", "--Key:Value", "/Key Value" or a bare "/Flag" into
        /// a dictionary. A switch waits in last until a following unprefixed argument supplies its
        /// value; if another switch or the end of the arguments comes first, it gets "true". The
        /// first value stored for a key wins and later ones are dropped.
        /// </summary>
        public static Dictionary<string, string> ParseArgument(string[] args)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Matches a leading "-", "--" or "/" and any "=" or ":", so a prefixed argument splits
            // into an empty first piece, the key, and the rest.
            Regex re = new Regex(@"^-{1,2}|^/|=|:",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // Strips at most one quote from each end, so 'abc' becomes abc while quotes inside the
            // value are kept.
            Regex trimQuote = new Regex(@"^['""]?(.*?)['""]?$",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            string last = null;
            foreach (var arg in args)
            {
                // An argument without a prefix is kept whole when a switch is waiting, so
                // "/AppDir C:\x" gives "C:\x". Otherwise a limit of 3 keeps any later ":" or "="
                // inside the value, so "-AppDir=C:\x" gives the value "C:\x".
                var items = (last != null && !Regex.IsMatch(arg, @"^(-{1,2}|/)")) ? new[] { arg } : re.Split(arg, 3);
                switch (items.Length)
                {
                    // A single piece means the argument had no prefix, and no separator unless a
                    // switch is waiting, so it is the value for the switch waiting in last.
                    case 1:
                        // Found a value (for the last parameter 
                        // found (space separator))
                        if (last != null)
                        {
                            if (!dic.ContainsKey(last))
                            {
                                items[0] = trimQuote.Replace(items[0], "$1");
                                dic.Add(last, items[0]);
                            }
                            // last is cleared even when the key already had a value, so a
                            // duplicate value is dropped.
                            last = null;
                        }
                        // else Error: no parameter waiting for a value (skipped)
                        break;

                    // A prefixed argument with no separator, such as "/Flag", splits into an empty
                    // string and the key; a switch still waiting is stored as "true" before this
                    // one takes its place.
                    case 2:
                        // Found just a switch 
                        if (last != null)
                        {
                            if (!dic.ContainsKey(last))
                                dic.Add(last, "true");
                        }
                        last = items[1];
                        break;

                    case 3:
                        // Found a parameter with a value
                        if (last != null)
                        {
                            // Add the last parameter 
                            // if the last parameter still haven't any value, 
                            // then add with value = "true"             
                            if (!dic.ContainsKey(last))
                                dic.Add(last, "true");
                        }
                        last = items[1];

                        // Add the parameter
                        if (!dic.ContainsKey(last))
                        {
                            // For -Mode='x' the pieces are "", "Mode" and "'x'", and the stored
                            // value is x.
                            items[2] = trimQuote.Replace(items[2], "$1");
                            dic.Add(last, items[2]);
                        }
                        // Cleared so the next unprefixed argument is not taken as a second value
                        // for this key.
                        last = null;
                        break;
                }
            }

            // in case the last parameter from the arguments
            // still have no value, then add with value = "true"
            if (last != null)
            {
                // A trailing switch, such as a final "/Verbose", is stored as "true".
                if (!dic.ContainsKey(last))
                    dic.Add(last, "true");
            }

            return dic;
        }
    }
}
