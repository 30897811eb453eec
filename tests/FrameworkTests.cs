/*
 * Hosts the program's custom controls on one Form per test and shows it. Mouse events are fed by
 * calling the protected OnMouseDown and OnMouseUp through reflection, so no real input is needed.
 * Click points are computed from each control's layout. The assertions then read selection state,
 * the tile callback, and the events the controls raise.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Framework.Controls.ControlListView;
using Framework.Controls.HalfYearCalendar;
using Framework.Controls.OLBar;
using Xunit;

namespace TORNEVAN.Tests
{
	/// <summary>
	/// The program's own controls of 002, shown on a form and clicked as a user would.
	/// </summary>
	public class FrameworkTests : IDisposable
	{
		private readonly Form _form = new Form();

		public void Dispose()
		{
			_form.Dispose();
		}

		private static void MouseDown(Control control, MouseButtons button, Point pt)
		{
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control, new object[] { new MouseEventArgs(button, 1, pt.X, pt.Y, 0) });
		}

		private static void MouseUp(Control control, Point pt)
		{
			typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0) });
		}

		/// <summary>
		/// Clicks the middle of a day's cell: 7 columns, and 6 rows under the caption and weekday bands.
		/// </summary>
		private static void ClickDay(Pabo.Calendar.MonthCalendar calendar, int day)
		{
			DateTime first = new DateTime(calendar.ActiveMonth.Year, calendar.ActiveMonth.Month, 1);
			// Cell index from the top left: the first day's offset from the culture's first
			// weekday, plus day - 1. With Sunday first, 1 May 2026 is a Friday (offset 5), so day
			// 10 is cell 14, row 2, column 0.
			int cell = ((int)first.DayOfWeek - (int)calendar.Culture.DateTimeFormat.FirstDayOfWeek + 7) % 7 + day - 1;
			int width = calendar.ClientSize.Width / 7, height = (calendar.ClientSize.Height - 36) / 6;
			// Clicks the cell's centre: column cell % 7, row cell / 7, below the top 36 pixels.
			MouseDown(calendar, MouseButtons.Left, new Point((cell % 7) * width + width / 2, 36 + (cell / 7) * height + height / 2));
		}

		private HalfYearCalendar ShowCalendar(int year, int month)
		{
			HalfYearCalendar calendar = new HalfYearCalendar();
			_form.Controls.Add(calendar);
			_form.Show();
			// Set after Show on all four views so they hold consecutive months. Callers pass 5 and
			// 9, which keeps month + 3 within 12.
			for (int i = 0; i < 4; i++)
			{
				calendar.CalanderMonth[i].ActiveMonth.Year = year;
				calendar.CalanderMonth[i].ActiveMonth.Month = month + i;
			}
			return calendar;
		}

		[Fact]
		public void SelectedDaysGetThePatternAndClearAllSelectionForgetsThem()
		{
			HalfYearCalendar calendar = ShowCalendar(2026, 5);
			ClickDay(calendar.CalanderMonth[0], 10);
			ClickDay(calendar.CalanderMonth[0], 11);
			ClickDay(calendar.CalanderMonth[1], 3);
			Assert.Equal(3, calendar.getNumberOfCurrentSelected());
			// Clicking a selected day again deselects it, leaving May 11 and June 3.
			ClickDay(calendar.CalanderMonth[0], 10);
			Assert.Equal(2, calendar.getNumberOfCurrentSelected());
			// Zero-based month and day, so {4, 10} is May 11, the same indexing patternTbl uses
			// below.
			Assert.Equal(new int[] { 4, 10 }, calendar.getSelectedCalendarInfo());

			// Assigns Morning to every selected day and clears the selection. June 3 is
			// patternTbl[5, 2], and the deselected May 10 stays null.
			calendar.UpdatePatternInformation("Morning");
			Assert.Equal("Morning", calendar.patternTbl[4, 10]);
			Assert.Equal("Morning", calendar.patternTbl[5, 2]);
			Assert.Null(calendar.patternTbl[4, 9]);
			Assert.Equal(0, calendar.getNumberOfCurrentSelected());

			ClickDay(calendar.CalanderMonth[2], 1);
			calendar.ClearAllSelection();
			Assert.Equal(0, calendar.getNumberOfCurrentSelected());
			// With nothing selected the info reads {255, 255}.
			Assert.Equal(new int[] { 255, 255 }, calendar.getSelectedCalendarInfo());
		}

		[Fact]
		public void TheFirstViewHoldsTheCurrentMonth()
		{
			HalfYearCalendar calendar = new HalfYearCalendar();
			_form.Controls.Add(calendar);
			_form.Show();
			Assert.Contains(calendar.CalanderMonth, month => month.ActiveMonth.Year == DateTime.Now.Year && month.ActiveMonth.Month == DateTime.Now.Month);
		}

		[Fact]
		public void PagingCrossesTheYearEnd()
		{
			HalfYearCalendar calendar = ShowCalendar(2026, 9);
			ClickDay(calendar.CalanderMonth[0], 1);
			// Paging moves all four views by four months and drops the selection, so September to
			// December 2026 becomes January to April 2027.
			calendar.MoveNext();
			Assert.Equal(0, calendar.getNumberOfCurrentSelected());
			Assert.Equal(1, calendar.CalanderMonth[0].ActiveMonth.Month);
			Assert.Equal(2027, calendar.CalanderMonth[0].ActiveMonth.Year);
			Assert.Equal(4, calendar.CalanderMonth[3].ActiveMonth.Month);
			// Two steps back from January 2027 go eight months back, to May 2026.
			calendar.MovePrevious();
			calendar.MovePrevious();
			Assert.Equal(5, calendar.CalanderMonth[0].ActiveMonth.Month);
			Assert.Equal(2026, calendar.CalanderMonth[0].ActiveMonth.Year);
			Assert.Equal(8, calendar.CalanderMonth[3].ActiveMonth.Month);
		}

		[Fact]
		public void ClickingATileSelectsItAloneAndCallsBack()
		{
			ControlListView list = new ControlListView();
			list.Size = new Size(170, 400);
			_form.Controls.Add(list);
			_form.Show();
			TileListItem[] tiles = new TileListItem[3];
			string called = null;
			for (int i = 0; i < 3; i++)
			{
				tiles[i] = new TileListItem();
				tiles[i].Title = "Day" + i;
				// The callback receives the tile's title when the tile is clicked.
				tiles[i].m_callback = new TileListItem.m_chimeListReinitializeCallback(delegate(string title) { called = title; });
				list.Add(tiles[i]);
			}
			TileListItem raised = null;
			list.SelectedIndexChanged += delegate(object sender, TileListItem item) { raised = item; };
			Assert.Null(list.SelectedItem);
			Assert.False(list.Selected);

			// This point lies inside the second tile. The click selects tiles[1], raises
			// SelectedIndexChanged with it and calls its callback with Day1.
			MouseDown(list, MouseButtons.Left, new Point(20, 5 + 77 + 30));
			Assert.Same(tiles[1], raised);
			Assert.Same(tiles[1], list.SelectedItem);
			Assert.Equal("Day1", called);
			Assert.True(list.Selected);

			// Selecting through the property deselects the previous tile, so the list keeps a
			// single selection.
			tiles[2].Selected = true;
			Assert.False(tiles[1].Selected);
			Assert.Same(tiles[2], list.SelectedItem);
			// The indexer returns null past the last tile.
			Assert.Null(list[3]);
		}

		[Fact]
		public void ClickingAnItemRaisesItemClicked()
		{
			OLBar bar = new OLBar();
			bar.Size = new Size(120, 400);
			_form.Controls.Add(bar);
			_form.Show();
			bar.AddBar("Screens");
			bar.AddItem(0, "Weekly", "weekly");
			bar.AddItem(0, "Yearly", "yearly");
			bar.AddBar("Tools");
			ItemClicked_EventArgs clicked = null;
			// ItemClicked handlers return a bool; this one returns true and keeps the last
			// arguments.
			bar.ItemClicked += delegate(object sender, ItemClicked_EventArgs e) { clicked = e; return true; };
			int barClicked = -1;
			bar.BarClicked += delegate(object sender, BarClicked_EventArgs e) { barClicked = e.BarIndex; };

			// Released over the second item of the first bar, so the item tagged yearly is
			// reported at index 1.
			MouseUp(bar, new Point(50, 24 + 28 + 10));
			Assert.Equal("yearly", clicked.Item.Tag);
			Assert.Equal(1, clicked.ItemIndex);

			// The point near the bottom edge hits the second bar, Tools, and BarClicked reports
			// index 1.
			MouseUp(bar, new Point(50, 390));
			Assert.Equal(1, barClicked);
			clicked = null;
			// With Tools open, the point that hit yearly no longer hits an item, so no ItemClicked
			// is raised.
			MouseUp(bar, new Point(50, 24 + 28 + 10));
			Assert.Null(clicked);
		}
	}
}
