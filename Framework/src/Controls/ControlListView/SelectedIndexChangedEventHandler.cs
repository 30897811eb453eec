/*
 * Declares the handler signature that reports a selection change with its TileListItem.
 */
using Framework;
using Framework.Controls;

namespace Framework.Controls.ControlListView
{
	public delegate void SelectedIndexChangedEventHandler(object sender, TileListItem item);
}
