/*
 * Reference value carrying an Action that defaults to Add. ShouldSerializeAction makes Json.NET
 * omit the Action when it is None.
 */
namespace SCIM.DTOs
{
	public class ScimValue
	{
		public string Value { get; set; }

		public ValueAction Action { get; set; } = ValueAction.Add;

		public bool ShouldSerializeAction()
		{
			return Action != ValueAction.None;
		}

		public enum ValueAction
		{
			Add,
			Delete,
			None
		}
	}
}
