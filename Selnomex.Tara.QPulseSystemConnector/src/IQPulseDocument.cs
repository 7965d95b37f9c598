using System;

namespace Selnomex.Tara.QPulseSystemConnector
{
	/// <summary>
	/// The document service contract as a disposable client, so callers can hold it in a using
	/// block and substitute a test double.
	/// </summary>
	public interface IQPulseDocument : Selnomex.Tara.QPulseSystemConnector.QPulseDocWS.IDocument, IDisposable
	{
	}
}
