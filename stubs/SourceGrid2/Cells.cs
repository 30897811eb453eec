// Stand-in for the outside grid library SourceGrid2, which no registry serves: the cells, written
// from the callers in TORNEVAN. A cell keeps its value as given, with a text that is never null.
using System;
using System.Collections;

namespace SourceGrid2.Cells
{
	public interface ICell
	{
		BehaviorCollection Behaviors { get; }
		VisualModels.VisualModelBase VisualModel { get; set; }
		object Value { get; set; }
		string DisplayText { get; }
		DataModels.IDataModel DataModel { get; }
		string ToolTipText { get; set; }
		int ColumnSpan { get; set; }
		bool Select { set; }
		object GetValue(Position p);
		void SetValue(Position p, object v);
		string GetDisplayText(Position p);
		void Invalidate();
		void BindToGrid(Grid g, Position p);
	}

	/// <summary>
	/// Behaviours in the order they were added; Remove works by instance.
	/// </summary>
	public class BehaviorCollection
	{
		private ArrayList _list = new ArrayList();

		public void Add(BehaviorModels.IBehaviorModel b)
		{
			_list.Add(b);
		}

		public void Remove(BehaviorModels.IBehaviorModel b)
		{
			_list.Remove(b);
		}

		internal BehaviorModels.IBehaviorModel[] ToArray()
		{
			return (BehaviorModels.IBehaviorModel[])_list.ToArray(typeof(BehaviorModels.IBehaviorModel));
		}
	}
}

namespace SourceGrid2.Cells.Real
{
	public abstract class CellBase : ICell
	{
		private BehaviorCollection _behaviors = new BehaviorCollection();
		private VisualModels.VisualModelBase _visualModel;
		private object _value;
		private DataModels.IDataModel _dataModel;
		private int _columnSpan = 1;
		internal Grid Grid;
		internal RowInfo Row;
		internal int Column;

		protected CellBase(object value, DataModels.IDataModel dataModel, VisualModels.VisualModelBase visualModel)
		{
			_value = value;
			_dataModel = dataModel;
			_visualModel = visualModel;
		}

		public BehaviorCollection Behaviors { get { return _behaviors; } }

		/// <summary>
		/// Assigning a model, even the same one, repaints the cell.
		/// </summary>
		public VisualModels.VisualModelBase VisualModel
		{
			get { return _visualModel; }
			set { _visualModel = value; Invalidate(); }
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; Invalidate(); }
		}

		public string DisplayText
		{
			get { return (_value == null) ? "" : _value.ToString(); }
		}

		public DataModels.IDataModel DataModel { get { return _dataModel; } }
		public string ToolTipText { get; set; }

		public int ColumnSpan
		{
			get { return _columnSpan; }
			set { _columnSpan = value; Invalidate(); }
		}

		public bool Select
		{
			set
			{
				if (Grid != null)
					Grid.Selection.SetRow(Row, value);
			}
		}

		public object GetValue(Position p) { return Value; }
		public void SetValue(Position p, object v) { Value = v; }
		public string GetDisplayText(Position p) { return DisplayText; }

		public void Invalidate()
		{
			if (Grid != null)
				Grid.Invalidate();
		}

		/// <summary>
		/// Puts the cell at the position; harmless when it is already there.
		/// </summary>
		public void BindToGrid(Grid g, Position p)
		{
			if (g[p.Row, p.Column] != this)
				g[p.Row, p.Column] = this;
		}

		public override string ToString()
		{
			return DisplayText;
		}
	}

	public class Cell : CellBase
	{
		/// <summary>
		/// A cell that is shown, not edited.
		/// </summary>
		public Cell() : this(null)
		{
		}

		public Cell(object v) : base(v, ReadOnlyModel(), null)
		{
		}

		/// <summary>
		/// An editable text cell.
		/// </summary>
		public Cell(object v, Type t) : base(v, new DataModels.EditorModel(), null)
		{
		}

		public Cell(object v, DataModels.IDataModel m) : base(v, m, null)
		{
		}

		private static DataModels.IDataModel ReadOnlyModel()
		{
			DataModels.EditorModel model = new DataModels.EditorModel();
			model.EnableEdit = false;
			return model;
		}
	}

	public class Header : CellBase
	{
		public Header(object v) : base(v, null, VisualModels.Header.Default)
		{
			Behaviors.Add(BehaviorModels.Header.Default);
		}

		public Header(object v, VisualModels.Header vm, BehaviorModels.IBehaviorModel bm) : base(v, null, vm)
		{
			Behaviors.Add(bm);
		}
	}

	public class ColumnHeader : CellBase
	{
		public ColumnHeader(string v) : base(v, null, VisualModels.Header.Default)
		{
			Behaviors.Add(BehaviorModels.ColumnHeader.SortableHeader);
		}
	}

	/// <summary>
	/// A cell edited with a list of values.
	/// </summary>
	public class ComboBox : CellBase
	{
		public ComboBox(string v, Type t, string[] values, bool limitToList) : base(v, ListModel(values, limitToList), null)
		{
		}

		private static DataModels.IDataModel ListModel(string[] values, bool limitToList)
		{
			DataModels.EditorModel model = new DataModels.EditorModel();
			model.Items = values;
			model.LimitToList = limitToList;
			model.EditableMode = EditableMode.SingleClick | EditableMode.F2Key;
			return model;
		}
	}

	/// <summary>
	/// Value is the checked state, so DisplayText is "True" or "False".
	/// </summary>
	public class CheckBox : CellBase
	{
		internal string Caption;

		public CheckBox(string caption, bool check) : base(check, new DataModels.EditorModel(), VisualModels.CheckBox.Default)
		{
			Caption = caption;
			DataModel.EditableMode = 0;
		}
	}

	/// <summary>
	/// Raises Click when the cell is clicked.
	/// </summary>
	public class Link : CellBase
	{
		public event PositionEventHandler Click;

		public Link(string v) : base(v, null, null)
		{
		}

		internal void RaiseClick(PositionEventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}
	}
}
