// Stand-in for the outside grid library SourceGrid2, which no registry serves: the data models
// (what editor a cell gets), visual models (how it is painted) and behaviour models (what it does
// on focus, clicks, keys and edits), written from the callers in TORNEVAN.
using System;
using System.Drawing;

namespace SourceGrid2.DataModels
{
	public interface IDataModel
	{
		bool EnableEdit { get; set; }
		EditableMode EditableMode { get; set; }
	}

	/// <summary>
	/// Text editor, or a list editor when Items is set. It holds no state of a cell.
	/// </summary>
	public class EditorModel : IDataModel
	{
		private bool _enableEdit = true;
		private EditableMode _editableMode = EditableMode.DoubleClick | EditableMode.F2Key | EditableMode.AnyKey;
		internal string[] Items;
		internal bool LimitToList;

		public bool EnableEdit { get { return _enableEdit; } set { _enableEdit = value; } }
		public EditableMode EditableMode { get { return _editableMode; } set { _editableMode = value; } }
	}
}

namespace SourceGrid2.VisualModels
{
	public class VisualModelBase
	{
		private Color _backColor = Color.White;

		public Color BackColor { get { return _backColor; } set { _backColor = value; } }
	}

	public class Common : VisualModelBase
	{
		private static Common _default = new Common();
		private Color _foreColor = Color.Black;
		private Font _font;
		private ContentAlignment _textAlignment = ContentAlignment.MiddleLeft;

		public Common()
		{
		}

		public Common(bool readOnly)
		{
		}

		public Common(Common src, bool readOnly)
		{
			BackColor = src.BackColor;
			_foreColor = src._foreColor;
			_font = src._font;
			_textAlignment = src._textAlignment;
		}

		public static Common Default { get { return _default; } }
		public Color ForeColor { get { return _foreColor; } set { _foreColor = value; } }
		public Font Font { get { return _font; } set { _font = value; } }
		public ContentAlignment TextAlignment { get { return _textAlignment; } set { _textAlignment = value; } }
	}

	public class Header : Common
	{
		private static Header _default = new Header();

		public Header()
		{
			BackColor = SystemColors.Control;
			TextAlignment = ContentAlignment.MiddleCenter;
		}

		public Header(bool readOnly) : this()
		{
		}

		internal static new Header Default { get { return _default; } }
	}

	public class CheckBox : Common
	{
		private static CheckBox _default = new CheckBox();
		private ContentAlignment _checkBoxAlignment = ContentAlignment.MiddleLeft;

		private CheckBox()
		{
		}

		public CheckBox(CheckBox src, bool readOnly) : base(src, readOnly)
		{
			_checkBoxAlignment = src._checkBoxAlignment;
		}

		public static new CheckBox Default { get { return _default; } }
		public ContentAlignment CheckBoxAlignment { get { return _checkBoxAlignment; } set { _checkBoxAlignment = value; } }
	}
}

namespace SourceGrid2.BehaviorModels
{
	public interface IBehaviorModel
	{
		void OnFocusEntered(PositionEventArgs e);
		void OnClick(PositionEventArgs e);
		void OnMouseUp(PositionMouseEventArgs e);
		void OnDoubleClick(PositionEventArgs e);
		void OnKeyDown(PositionKeyEventArgs e);
		void OnContextMenuPopUp(PositionContextMenuEventArgs e);
		void OnEditStarting(PositionCancelEventArgs e);
		void OnEditEnded(PositionCancelEventArgs e);
	}

	/// <summary>
	/// Every hook does nothing; subclasses override what they handle.
	/// </summary>
	public class BehaviorModelGroup : IBehaviorModel
	{
		public virtual void OnFocusEntered(PositionEventArgs e) {}
		public virtual void OnClick(PositionEventArgs e) {}
		public virtual void OnMouseUp(PositionMouseEventArgs e) {}
		public virtual void OnDoubleClick(PositionEventArgs e) {}
		public virtual void OnKeyDown(PositionKeyEventArgs e) {}
		public virtual void OnContextMenuPopUp(PositionContextMenuEventArgs e) {}
		public virtual void OnEditStarting(PositionCancelEventArgs e) {}
		public virtual void OnEditEnded(PositionCancelEventArgs e) {}
	}

	public class Resize : BehaviorModelGroup
	{
		public Resize(CellResizeMode m)
		{
		}
	}

	public class Button : BehaviorModelGroup
	{
	}

	/// <summary>
	/// A cell with this behaviour takes neither focus nor selection.
	/// </summary>
	public class Unselectable : BehaviorModelGroup
	{
		private static Unselectable _default = new Unselectable();

		public static Unselectable Default { get { return _default; } }
	}

	public class Header : BehaviorModelGroup
	{
		private static Header _default = new Header();

		public static Header Default { get { return _default; } }
	}

	/// <summary>
	/// Column header; with an Unselectable part it takes no focus. Sorting is not done.
	/// </summary>
	public class ColumnHeader : BehaviorModelGroup
	{
		private static ColumnHeader _sortableHeader = new ColumnHeader(true, null, null, null, null, null);
		internal bool Unselectable;

		public ColumnHeader(bool sortable, IRangeLoader a, IRangeLoader b, Resize resize, Button button, Unselectable unselectable)
		{
			Unselectable = (unselectable != null);
		}

		public static ColumnHeader SortableHeader { get { return _sortableHeader; } }
	}

	/// <summary>
	/// A click toggles the check box, unless its data model forbids editing.
	/// </summary>
	public class CheckBox : BehaviorModelGroup
	{
		public CheckBox(bool b)
		{
		}

		public override void OnClick(PositionEventArgs e)
		{
			Cells.ICell cell = e.Grid.GetCell(e.Position);
			if (cell.DataModel.EnableEdit)
				cell.Value = !Convert.ToBoolean(cell.Value);
		}
	}

	public class CustomEvents : BehaviorModelGroup
	{
		public event PositionMouseEventHandler MouseUp;
		public event PositionEventHandler Click;

		public override void OnMouseUp(PositionMouseEventArgs e)
		{
			if (MouseUp != null)
				MouseUp(e.Grid, e);
		}

		public override void OnClick(PositionEventArgs e)
		{
			if (Click != null)
				Click(e.Grid, e);
		}
	}
}
