/*
 * Declares the handler signature for a bar click, carrying BarClicked_EventArgs.
 */
namespace Framework.Controls.OLBar
{
	public delegate void BarClickedEventHandler(object sender, BarClicked_EventArgs e);
}
