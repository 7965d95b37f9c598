using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SelnoMex.Tara.AdminClient;
using Xunit;

namespace Tara.Tests.AdminClient
{
    public class AdminClientRulesTests
    {
        /// <summary>
        /// "Save as" on the log list zips the ticked log files: each stored under its bare file
        /// name, a file that has gone since the list was filled is skipped.
        /// </summary>
        [Fact]
        public void AddListToZipStoresFileNamesOnlyAndSkipsMissingFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tara-admin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "log"));
            try
            {
                string log = Path.Combine(dir, "log", "taraweb.log");
                File.WriteAllText(log, "web log line");
                string zip = Path.Combine(dir, "logs.zip");

                string result = Program.AddListToZip(new ArrayList { log, Path.Combine(dir, "log", "gone.log") }, zip);

                Assert.Equal(zip, result);
                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    Assert.Equal(new[] { "taraweb.log" }, archive.Entries.Select(en => en.FullName).ToArray());
                    using (StreamReader reader = new StreamReader(archive.Entries[0].Open()))
                        Assert.Equal("web log line", reader.ReadToEnd());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
