/*
 * Base for external-client session data: subclasses supply extSource through the protected
 * constructor, and ExtSource exposes it read-only, though subclasses can still reassign the field.
 */
namespace Selnomex.Tara.BSInterface
{
	/// <summary>
	/// User data of external client container
	/// </summary>
	public abstract class AbstractExternalSessionData
	{
		#region Variables
		protected string _extSource;
		#endregion

		#region Attributes
		public string ExtSource { get { return _extSource; }}
		#endregion

		#region Constructors

		protected AbstractExternalSessionData(string extSource)
		{
			_extSource = extSource;
		}
		#endregion
	}
}
