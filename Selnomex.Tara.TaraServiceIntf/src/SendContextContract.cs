namespace Selnomex.Tara.TaraServiceIntf
{
	/// <summary>
	/// Contract name for the context sent along with calls to the Tara service. The business
	/// services import the name only; no member of it is called.
	/// </summary>
	public interface SendContextContract
	{
	}
}
