namespace Selnomex.Tara.OfficeServiceCore.Configuration
{
    /// <summary>
    /// Folder settings; relative paths are resolved against the assembly folder before they are
    /// stored here.
    /// </summary>
    public class CommonConfig
    {
        public string WorkingDirectory { get; private set; }
        public string TestInputDirectory { get; private set; }
        public string TestOutputDirectory { get; private set; }

        public CommonConfig(string workingDirectory, string testInputDirectory, string testOutputDirectory)
        {
            WorkingDirectory = workingDirectory;
            TestInputDirectory = testInputDirectory;
            TestOutputDirectory = testOutputDirectory;
        }
    }
}
