/*
 * Its three empty nested classes carry no members or state and serve only as type markers.
 */
namespace Telerik.CodeWeaver.Hook
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ClassMatcher
	{
		public class AllClasses
		{
		}

		public class PublicClasses
		{
		}

		public class InternalClasses
		{
		}
	}
}
