/*
 * Entry point that allows one running copy per session. The first copy creates a shared memory
 * block, shows the splash screen for about two seconds, and then runs MainForm. A later copy reads
 * a window handle from that block instead. If the handle is nonzero, it maximizes that window,
 * brings it to the front and exits. Both paths rely on a named mutex built from the assembly name
 * to tell them apart.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using Framework;
using System.Threading;
using ErrorLogger;

namespace TORNEVAN
{
    public class StartupObject
    {
        #region Variables
        /// <summary>
        /// Sequential layout keeps the four ints in declaration order, matching the native
        /// rectangle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public override string ToString()
            {
                return "Left :" + left + ",Top :" + top + ",Right :" + right + ",Bottom :" + bottom;
            }
        }


        const int WM_QUERYENDSESSION = 0x11;
        const int IDANI_CAPTION = 3;

        const int SW_HIDE = 0;
        const int SW_MAX = 10;
        const int SW_MAXIMIZE = 3;
        const int SW_MINIMIZE = 6;
        const int SW_NORMAL = 1;
        const int SW_RESTORE = 9;
        const int SW_SHOW = 5;
        const int SW_SHOWDEFAULT = 10;
        const int SW_SHOWMAXIMIZED = 3;
        const int SW_SHOWMINIMIZED = 2;
        const int SW_SHOWMINNOACTIVE = 7;
        const int SW_SHOWNA = 8;
        const int SW_SHOWNOACTIVATE = 4;
        const int SW_SHOWNORMAL = 1;
        /// <summary>
        /// Shared block that lets a later copy find the window of the first one. It is created only
        /// by the first copy.
        /// </summary>
        public static MemoryMappedFile sharedMemory;
        #endregion

        #region Native Methods
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern bool UpdateWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, [MarshalAs(UnmanagedType.LPTStr)] string lpszClass, [MarshalAs(UnmanagedType.LPTStr)] string lpszWindow);

        [DllImport("User32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        #endregion

        #region EnterPoint
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                ErrorLogger.ErrorLog.ApplicationName = AppUtil.ApplicationName;
                bool aIsNewInstance = false;

                // Name the Mutex using the current Assembly name
                String aUniqueMutexName = "Local\\" + Assembly.GetExecutingAssembly().GetName().Name;


                // aIsNewInstance is true only when this call created the mutex. The using block
                // holds it while MainForm runs.
                using (Mutex aMutex = new Mutex(false, aUniqueMutexName, out aIsNewInstance))
                {
                    if (aIsNewInstance)
                    {
                        lock (typeof(MainForm))
                        {
                            // Opens an 8-byte read/write block named "Local\sharedMemoryMainForm",
                            // the name that the second branch reads.
                            sharedMemory = MemoryMappedFile.CreateMMF("Local\\sharedMemoryMainForm", MemoryMappedFile.FileAccess.ReadWrite, 8);
                        }
                        TORNEVAN.SplashScreen.ShowSplashScreen();

                        Application.DoEvents();
                        // Blocks the main thread for two seconds while the splash thread fades in,
                        // before MainForm is created.
                        System.Threading.Thread.Sleep(2000);
                        Application.Run(new MainForm());

                    }
                    else
                    {
                        try
                        {
                            IntPtr hWnd = IntPtr.Zero;
                            lock (typeof(MainForm))
                            {
                                // Reads from the block that the first copy created under the same
                                // name.
                                hWnd = MemoryMappedFile.ReadHandle("Local\\sharedMemoryMainForm");
                            }
                            // A zero handle means none could be read, so this copy just exits
                            // without touching any window.
                            if (hWnd != IntPtr.Zero)
                            {
                                //Bring the main form to foreground in case the previous instance exists
                                ShowWindow(hWnd, SW_MAXIMIZE);
                                SetForegroundWindow(hWnd);
                                UpdateWindow(hWnd);
                            }

                            // Leaves Main, so the code below runs only if the catch block returns.
                            return;
                        }
                        catch (Exception ex)
                        {
                            // The error is written to the log file but not shown, and the process
                            // exits.
                            ErrorLog.Write(LogType.FILE, ex);
                            Environment.Exit(0);
                        }

                        GC.KeepAlive(aMutex);

                        aMutex.ReleaseMutex();
                    }
                }

            }
            catch (Exception ex)
            {
                // Any other failure during startup is logged, shown to the user and ends the
                // process.
                GC.Collect();
                ErrorLog.Write(LogType.FILE, ex);
                ErrorLog.Show(LogType.FILE, ex);
                Environment.Exit(0);
            }
        }
        #endregion
    }
}
