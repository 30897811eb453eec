/*
 * An item-click handler signature; handlers return a bool to the caller.
 */
namespace Framework.Controls.OLBar
{
	public delegate bool ItemClickedEventHandler(object sender, ItemClicked_EventArgs e);
}
