/*
 * Tests the console's argument parser and Main's return value by reaching the internal Program
 * type through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tara.Tests.x86DataAccess
{
    /// <summary>
    /// The console's switches (x86DataAccess's Program is internal, so it is reached by reflection): the forms
    /// ParseArgument accepts, and the 0 Main returns when a switch is missing or the command is
    /// unknown.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// With throwOnError set to true, a missing type throws while the class is set up, so every
        /// test fails at once.
        /// </summary>
        private static readonly Type ProgramType = Assembly.Load("x86DataAccess").GetType("x86DataAccess.Program", true);

        private static Dictionary<string, string> Parse(params string[] args)
        {
            // GetMethod with no binding flags finds only public methods. The argument array is
            // wrapped so that it arrives as Main's single string[] parameter.
            return (Dictionary<string, string>)ProgramType.GetMethod("ParseArgument").Invoke(null, new object[] { args });
        }

        private static int Run(params string[] args)
        {
            // Console output is swapped out and restored in finally, so the run's printing stays
            // hidden even when Invoke throws.
            TextWriter console = Console.Out;
            Console.SetOut(new StringWriter());
            try
            {
                return (int)ProgramType.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ParseArgumentReadsEachSwitchForm()
        {
            // Covers several forms: '=' and ':' separators; one or two dashes, or a slash; a
            // quoted value in the next argument with its quotes removed; a bare /Verbose read as
            // "true"; a value that itself holds '='; and a repeated CommandType, where the first
            // value is kept.
            Dictionary<string, string> dic = Parse("-CommandType=CopyTable", "--AppDir:/srv/tara", "/Query", "'SELECT 1'",
                "-TargetDbConStr=Data Source=db:1521/TARA;User Id=Tara", "/Verbose", "-CommandType=SelectSingleIntColumn");

            Assert.Equal("CopyTable", dic["CommandType"]);
            Assert.Equal("/srv/tara", dic["AppDir"]);
            Assert.Equal("SELECT 1", dic["Query"]);
            Assert.Equal("Data Source=db:1521/TARA;User Id=Tara", dic["TargetDbConStr"]);
            Assert.Equal("true", dic["Verbose"]);
        }

        [Fact]
        public void ParseArgumentKeepsAValueGivenAfterASpaceWhole()
        {
            // Values after a space are kept whole, including backslashes and '='.
            Dictionary<string, string> dic = Parse("/AppDir", "C:\\tara", "-TargetDbConStr", "Data Source=db:1521/TARA");

            Assert.Equal("C:\\tara", dic["AppDir"]);
            Assert.Equal("Data Source=db:1521/TARA", dic["TargetDbConStr"]);
        }

        [Fact]
        public void MainReturnsZeroWhenASwitchIsMissingOrTheCommandIsUnknown()
        {
            Assert.Equal(0, Run());
            Assert.Equal(0, Run("-CommandType=CopyTable", "-TargetDbType=access", "-TargetDbConStr=x", "-Query=SELECT 1"));
            // Every switch is present here, so the lower-case command name is expected to count as
            // unknown.
            Assert.Equal(0, Run("-CommandType=copytable", "-TargetDbType=access", "-TargetDbConStr=x", "-Query=SELECT 1", "-AppDir=."));
        }
    }
}
