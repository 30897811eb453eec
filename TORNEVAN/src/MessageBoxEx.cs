/*
 * Shows a fixed-size modal question with a message label and four answer buttons in one row. Each
 * button closes the dialog with its own DialogResult, which the caller reads from ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORNEVAN
{
	/// <summary>
	/// A question with four answers: Yes (this one), Yes to all (OK), No (skip this one) and
	/// Cancel (stop).
	/// </summary>
	public class MessageBoxEx : Form
	{
		private Label lblMessage;

		public MessageBoxEx()
		{
			this.lblMessage = new Label();
			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Size = new Size(376, 60);
			this.Controls.Add(this.lblMessage);
			AddButton("Yes", DialogResult.Yes, 0);
			// Yes to all returns OK rather than Yes, so callers must test for OK.
			AddButton("Yes to all", DialogResult.OK, 1);
			AddButton("No", DialogResult.No, 2);
			// Setting CancelButton makes the Escape key press Cancel.
			this.CancelButton = AddButton("Cancel", DialogResult.Cancel, 3);
			this.ClientSize = new Size(400, 120);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		private Button AddButton(string text, DialogResult result, int index)
		{
			Button button = new Button();
			button.Text = text;
			button.DialogResult = result;
			// Buttons are spaced 96 pixels apart, so index 3 starts at x = 300 and ends at 388,
			// inside the 400-pixel client width.
			button.Location = new Point(12 + index * 96, 84);
			button.Size = new Size(88, 24);
			this.Controls.Add(button);
			return button;
		}

		public string Title
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		public string Message
		{
			get { return this.lblMessage.Text; }
			set { this.lblMessage.Text = value; }
		}
	}
}
