using System;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
	/// <summary>
	/// Conversion counters and the times of the last request and the last failure; only this
	/// assembly can change them.
	/// </summary>
	public class ConversionHistory
	{
		public int NumOfConversions { get; internal set; }

		public DateTime? LastFailure { get; internal set; }

		public int NumOfFailures { get; internal set; }

		public DateTime? LastRequest { get; internal set; }
	}
}
