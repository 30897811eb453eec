/*
 * Bit values for item display styles, which can be combined.
 */
using Framework;
using Framework.Controls;

namespace Framework.Controls.OLBar
{
	#region ItemsStyle
	public enum ItemsStyle
	{ 
		 FullSelect   = 0x0001, 
		 IconSelect	  = 0x0002, 
		 SmallIcon    = 0x0004,
		 /// <summary>
		 /// 1 + 2 + 4 = 7, so all three style bits are set.
		 /// </summary>
		 UseDefault	  = FullSelect + IconSelect + SmallIcon
		} 
	#endregion
}
