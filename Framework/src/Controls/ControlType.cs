/*
 * An internal enum listing the kinds of control: edit, button, label, picture box.
 */
namespace Framework.Controls
{
	#region ControlType
	internal enum ControlType
	{
		Edit,
		Button,
		Label,
		PictureBox,
	}
	#endregion
} // End namespace
