namespace Framework.Controls
{
	/// <summary>
	/// The window frame a screen is opened in, handed to the screens' constructors.
	/// </summary>
	public class Frame
	{
	}
}
