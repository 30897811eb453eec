/*
 * Shows a borderless splash form that fades in and out, running on its own background STA thread
 * with its own message loop. ShowSplashScreen starts that thread, and CloseForm later switches the
 * fade direction. The timer then lowers the opacity until it reaches zero and closes the form,
 * which ends that thread's loop.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Framework;

namespace TORNEVAN
{
	/// <summary>
	/// Summary description for SplashScreen.
	/// </summary>
    public class SplashScreen : System.Windows.Forms.Form
	{
        /// <summary>
        /// Timer tick length in milliseconds. With the 0.05 step, fading in takes 20 ticks, about
        /// one second.
        /// </summary>
        private const Int32 TIMER_INTERVAL = 50;

        /// <summary>
        /// Static handle to the single splash instance. ShowForm sets it and CloseForm clears it.
        /// </summary>
        private static SplashScreen _frmSplash = null;
        private static Thread _oThread = null;

        /// <summary>
        /// Amount added to Opacity on each tick. CloseForm makes it negative to switch from fading
        /// in to fading out.
        /// </summary>
        private double _dblOpacityIncrement = .05;
        private double _dblOpacityDecrement = .08;

        private System.Windows.Forms.Timer tmrSplash;
        private System.ComponentModel.IContainer components;

        public SplashScreen()
		{
            //
            // Required for Windows Form Designer support
            //
			InitializeComponent();

			this.Opacity = 0;
			this.tmrSplash.Interval = TIMER_INTERVAL;
			this.tmrSplash.Start();

			// Sizes the client area to the background image, replacing the size loaded from
			// resources.
			this.ClientSize = this.BackgroundImage.Size;
        }

        #region Dispose

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
                {
					components.Dispose();
                }
			}
			base.Dispose( disposing );
		}
        #endregion

		#region Windows Form Designer generated code

		// <summary>
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplashScreen));
			this.tmrSplash = new System.Windows.Forms.Timer(this.components);
			// 
			// tmrSplash
			// 
			this.tmrSplash.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// SplashScreen
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.LightGray;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "SplashScreen";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.DoubleClick += new System.EventHandler(this.SplashScreen_DoubleClick);
		}

		#endregion

		/// <summary>
		/// Returns at once if a splash form has already been recorded. Otherwise it runs ShowForm
		/// on a new thread.
		/// </summary>
		public static void ShowSplashScreen() 
		{ 
			// Make sure it is only launched once. 
			if (_frmSplash != null) 
				return; 
			// A background thread does not keep the process alive, and STA is needed for a Windows
			// Forms message loop.
			_oThread = new Thread(new ThreadStart(SplashScreen.ShowForm)); 
			_oThread.IsBackground = true; 
			_oThread.ApartmentState = ApartmentState.STA; 
			_oThread.Start(); 
		} 

		public static SplashScreen SplashForm 
		{ 
			get 
			{ 
				return _frmSplash; 
			} 
		} 

		private static void ShowForm() 
		{ 
			_frmSplash = new SplashScreen(); 
			Application.Run(_frmSplash); 
		} 
 
		/// <summary>
		/// Starts the fade-out instead of closing at once, then clears the static references so
		/// SplashForm returns null.
		/// </summary>
		public static void CloseForm() 
		{ 
			if (_frmSplash != null && !_frmSplash.IsDisposed) 
			{ 
				// Example: the increment becomes -0.08, so from full opacity the form reaches zero
				// after about 13 ticks, roughly 650 ms.
				_frmSplash._dblOpacityIncrement = -_frmSplash._dblOpacityDecrement; 
			} 
			_oThread = null;  
			_frmSplash = null; 
		} 

		/// <summary>
		/// Fades in until Opacity reaches 1. Once the increment is negative, it fades down until
		/// Opacity is no longer above 0, then closes.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e) 
		{ 
			if (_dblOpacityIncrement > 0) 
			{ 
				if (this.Opacity < 1) 
				{ 
					this.Opacity += _dblOpacityIncrement; 
				} 
			} 
			else 
			{ 
				if (this.Opacity > 0) 
				{ 
					this.Opacity += _dblOpacityIncrement; 
				} 
				else 
				{ 
					// We're finished; close and cleanup the splash screen 
					this.Close(); 
				} 
			} 
		} 

		/// <summary>
		/// Double-clicking starts the same fade-out that CloseForm triggers.
		/// </summary>
		private void SplashScreen_DoubleClick(object sender, System.EventArgs e) 
		{ 
			CloseForm(); 
		} 

	}
}
