/*
 * Names what a hit test can land on: bar, item, a scroll button, or none.
 */
namespace Framework.Controls.OLBar
{
	#region HittedObject
	public enum HittedObject
	{
		Bar=1,
		Item=2,
		UpScrollButton=3,
		DownScrollButton=4,
		None=5
	};
	#endregion
}
