/*
 * Declares the control-set contract: locating the repository file named by REPOSITORY_FILE_NAME,
 * resolving a workgroup's group name, and fetching a group's XML for a location.
 */
namespace Selnomex.Tara.BSInterface
{
		public class ControlSets
	{
		#region constructor
		public ControlSets() { }
		#endregion

		public const string REPOSITORY_FILE_NAME = "ControlSetRepository.xml";

		public interface Methods
		{
			string GetControlSetRepositoryFilePath(LoginContext loginContext);
			string GetControlSetGroupName(LoginContext loginContext, int workgroupId);
			string GetControlSetGroupXML(LoginContext loginContext, string controlSetGroupName, string locationName);
		}
	}
}
