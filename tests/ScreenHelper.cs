using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Framework.Controls.OLBar;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// A new project in the main window, with a user's clicks and typing on the screens.
	/// </summary>
	public class ScreenHelper : IDisposable
	{
		public readonly string Dir;
		public readonly MainForm Main;

		public ScreenHelper()
		{
			Dir = Path.Combine(Path.GetTempPath(), "tornevan-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			MainForm.ExeInstalledDir = AppDomain.CurrentDomain.BaseDirectory;
			Main = new MainForm();
			Main.Show();
			Main.NewProject(Path.Combine(Dir, "Demo.prj"));
		}

		public void Dispose()
		{
			if (_answerer != null)
				_answerer.Dispose();
			Main.HasProjectChanged = false;
			Main.Close();
			Main.Dispose();
			Directory.Delete(Dir, true);
		}

		/// <summary>
		/// Answers each message box that comes up with this button, until Dispose.
		/// </summary>
		public void Answer(DialogResult answer)
		{
			if (_answerer == null)
			{
				_answerer = new Timer();
				_answerer.Interval = 100;
				_answerer.Tick += delegate
				{
					foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
					{
						if (form.GetType().Name != "MessageBoxForm")
							continue;
						Asked++;
						foreach (Control control in form.Controls)
						{
							Button button = control as Button;
							if (button != null && button.Text.Replace("&", "") == _answer.ToString())
								button.PerformClick();
						}
					}
				};
				_answerer.Start();
			}
			_answer = answer;
		}

		/// <summary>
		/// Runs the action once on the next form of that type that comes up (a modal dialog).
		/// </summary>
		public void When<T>(Action<T> action, string typeName = null) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 150;
			timer.Tick += delegate
			{
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
				{
					if (form is T && form.Visible && (typeName == null || form.GetType().Name == typeName))
					{
						timer.Dispose();
						try
						{
							action((T)form);
						}
						catch (Exception ex)
						{
							Failure = ex;
							form.Close();
						}
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Types the path into the next file dialog that comes up and presses its Save or Open
		/// button.
		/// </summary>
		public void FileDialog(string path)
		{
			// Mono's dialog starts in the folder it showed last, which an earlier run may have deleted.
			typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
				.Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetDirectoryName(path) });
			When<Form>(delegate(Form dialog)
			{
				foreach (Control control in dialog.Controls)
				{
					ComboBox name = control as ComboBox;
					if (name != null && control.GetType() == typeof(ComboBox) && name.DropDownStyle == ComboBoxStyle.DropDown)
						name.Text = path;
				}
				foreach (Control control in dialog.Controls)
					if (control is Button && (control.Text == "Save" || control.Text == "Open"))
						((Button)control).PerformClick();
			}, "DialogForm");
		}

		/// <summary>
		/// Runs the action once from the message loop that is running then.
		/// </summary>
		public static void Later(Action action)
		{
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				timer.Dispose();
				action();
			};
			timer.Start();
		}

		/// <summary>
		/// What went wrong inside an action on a dialog; the dialog is then closed.
		/// </summary>
		public Exception Failure;

		private Timer _answerer;
		private DialogResult _answer;
		public int Asked;

		public static void Pump()
		{
			for (int i = 0; i < 20; i++)
				Application.DoEvents();
		}

		public static object Field(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
					return field.GetValue(owner);
			}
			return null;
		}

		internal static void Raise(Control control, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		/// <summary>
		/// Saves the project, closes it and opens it again from its files.
		/// </summary>
		public FileManager.Project Reopen()
		{
			Xunit.Assert.True(Main.SaveProject());
			Xunit.Assert.True(Main.CloseProject());
			Xunit.Assert.True(Main.OpenProject(Path.Combine(Dir, "Demo", "Demo.prj")));
			return Main.GetActiveProject();
		}

		/// <summary>
		/// Clicks the item of the main window's bar that opens a screen (0 weekly, 1 yearly, ...).
		/// </summary>
		public Form OpenScreen(int item)
		{
			OLBar bar = (OLBar)Field(Main, "olBar");
			Raise(bar, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 50, 24 + item * 28 + 10, 0));
			Pump();
			return Main.ActiveMdiChild;
		}

		/// <summary>
		/// Clicks the middle of a cell: rows are 20 pixels high.
		/// </summary>
		public static void Key(Control control, Keys keys)
		{
			Raise(control, "OnKeyDown", new KeyEventArgs(keys));
			Pump();
		}

		public static void DoubleClick(SourceGrid2.Grid grid, int row, int col)
		{
			Click(grid, row, col);
			Raise(grid, "OnDoubleClick", EventArgs.Empty);
			Pump();
		}

		public static void Click(SourceGrid2.Grid grid, int row, int col)
		{
			int x = 3;
			for (int c = 0; c < col; c++)
				x += grid.Columns[c].Width;
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, row * 20 + 10 + grid.AutoScrollPosition.Y, 0);
			Raise(grid, "OnMouseDown", e);
			Raise(grid, "OnMouseUp", e);
			Pump();
		}

		public static void Link(LinkLabel link)
		{
			typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
			Pump();
		}

		/// <summary>
		/// Clicks a day of a month panel, in the middle of its cell.
		/// </summary>
		public static void Click(Pabo.Calendar.MonthCalendar month, int day)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			DateTime first = (DateTime)typeof(Pabo.Calendar.MonthCalendar).GetMethod("FirstCell", flags).Invoke(month, null);
			int index = (new DateTime(month.ActiveMonth.Year, month.ActiveMonth.Month, day) - first).Days;
			System.Drawing.Rectangle cell = (System.Drawing.Rectangle)typeof(Pabo.Calendar.MonthCalendar).GetMethod("CellBounds", flags).Invoke(month, new object[] { index });
			Raise(month, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0));
			Pump();
		}

		/// <summary>
		/// Clicks a cell, types the text into its editor (or picks it from its list) and presses
		/// Enter.
		/// </summary>
		public static void Type(SourceGrid2.Grid grid, int row, int col, string text)
		{
			Click(grid, row, col);
			if (grid.Controls.Count == 0)
				Key(grid, Keys.F2);
			Control editor = grid.Controls[0];
			if (editor is ComboBox)
				((ComboBox)editor).SelectedItem = text;
			else
				editor.Text = text;
			Raise(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Pump();
		}
	}
}
