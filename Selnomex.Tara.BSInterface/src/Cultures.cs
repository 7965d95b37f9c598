/*
 * Declares the culture contract: one parameterless call returning a CultureDTO.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
	public class Cultures
	{
		#region constructor
		public Cultures()
		{
		}
		#endregion

		public interface Methods
		{
			CultureDTO GetCulture();
		}
	}
}
