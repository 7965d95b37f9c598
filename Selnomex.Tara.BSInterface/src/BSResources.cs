namespace Selnomex.Tara.BSInterface
{
	#region BSResources

	#region BSResources Service
	public class BSResources
	{
		public interface Methods
		{
			/// <summary>
			/// Looks up a stored resource by its name.
			/// </summary>
			string GetBSResource(string name);
		}
	}
	#endregion    

	#endregion
}
