/*
 * Declares the archiving contract: a nested interface with one bool-returning call per review.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
	public class Archive
	{
		#region constructor
		public Archive()
		{
		}
		#endregion

		public interface Methods
		{
			bool PerformArchiving(LoginContext loginContext, int reviewId);
		}
	}
}
