using System;
using System.Windows.Forms;

namespace TORNEVAN
{
	/// <summary>
	/// Base of the screens that the main window opens as MDI children. The main window reaches
	/// the protected hooks through the public methods.
	/// </summary>
	public class CommonForm : System.Windows.Forms.Form
	{
		protected bool DirtyForm;

		public bool IsDirty()
		{
			return OnIsDirty();
		}

		public bool Save()
		{
			return OnSave();
		}

		/// <summary>
		/// The screens close themselves in OnClose.
		/// </summary>
		public void CloseScreen()
		{
			OnClose();
		}

		public void Delete()
		{
			OnDelete();
		}

		protected virtual bool OnIsDirty()
		{
			return DirtyForm;
		}

		protected virtual bool OnSave()
		{
			DirtyForm = false;
			return true;
		}

		protected virtual void OnClose()
		{
			this.Close();
		}

		protected virtual void OnDelete()
		{
		}

		protected virtual void OnCommunication_Event()
		{
		}

		protected virtual void OnDeviceChanged()
		{
		}
	}
}
