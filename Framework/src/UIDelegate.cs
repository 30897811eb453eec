/*
 * Declares event handler signatures for view-style changes and for validation.
 */
namespace Framework
{
	public delegate void ViewStyleChangedEventHandler(object sender, ViewStyle_EventArgs e);
	public delegate void Validate_EventHandler(object sender,Validate_EventArgs e);
}
