/*
 * Declares the service contract: file conversion with a logger, working-directory deletion, a Poke
 * call and a self-test on a named document.
 */
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraServiceIntf
{
	public interface TaraService
	{
		FileParameter[] PerformFileConversion(IFileLogger flog, string conversionType, bool isLocal, string workingDir, FileParameter[] inputFiles, string conversionOptions);

		void DeleteWorkingDir(string conversionType, string workingDir);

		void Poke();

		void SelfTest_ProcessDocument(string tempDir, string documentName);
	}
}
