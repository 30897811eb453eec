/*
 * Lists the COM ports Windows reports and holds the settings chosen for one serial port.
 * QueryCOMPorts gets all DOS device names through the Win32 QueryDosDevice call, growing the
 * buffer until the list fits, and keeps those starting with COM. The instance stores rate, data
 * bits, stop bits, parity, flow control and port name, with parity and flow control kept as
 * localized display text; the Get..._uint methods turn those into small numeric codes, falling
 * back to 0 for anything unrecognised.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace FileManager
{
	public class PortSettings
	{
        // COMポート名をQueryDosDeviceの戻り値から探す。
        [DllImport("kernel32.dll", EntryPoint = "QueryDosDevice", SetLastError=true)]
        static extern uint QueryDosDevice(string lpDeviceName, IntPtr lpTargetPath, uint ucchMax);

        // すべてのDosデバイス名の一覧を取得する
        private static string[] QueryDosDevice() 
        {
            // Passing a null device name asks Windows for every device name at once, returned as
            // null-terminated strings with an extra null at the end.
            int returnValue = 0;
            // The first try uses 100 bytes; each insufficient-buffer failure multiplies the size
            // by 10, so tries go 100, 1000, 10000 bytes until the list fits.
            int size = 100;
            string allNames = null;
            IntPtr ptr;
            string[] names = null;

            // 領域の大きさを少しずつ大きくしてゆき、十分なサイズで、文字列バッファを取り終わるまで繰り返す。
            while (returnValue == 0) 
            {
                // 文字列バッファを取る
                ptr = Marshal.AllocHGlobal(size);
                if (ptr != IntPtr.Zero)
                {
                    // The finally block frees the buffer on every path, including the break after
                    // success, which is fine because the names have already been copied into a
                    // managed string.
                    try
                    {
                        // WIN32APIのQueryDosDeviceを呼び出す。戻り値が0のときは、デバイスの取り出しに失敗しているから、リトライする
                        returnValue = (int)QueryDosDevice(null, ptr, (uint)size);
                        if (returnValue != 0)
                        {
                            // The return value is the count of characters stored, terminators
                            // included, so the split leaves empty entries at the end of the array.
                            allNames = Marshal.PtrToStringAnsi(ptr, returnValue);
                            names = allNames.Split(new char[] { '\0'});
                            break;
                        }

                        // エラーコードの取得。領域が足りないようだったら、もっと大きな領域を取る
                        int errorCode = Marshal.GetLastWin32Error();
    
                        // １０倍分、次回領域を取る
                        if (errorCode == 122)
                        {
                            // 122 is the Win32 ERROR_INSUFFICIENT_BUFFER code; any other error is
                            // turned into an exception, which ends the loop.
                            size *= 10;
                        }
                        else
                        {
                        // 領域が足りないと判断した以外OSがセットしたエラーのサマリーを参照して例外処理を行う
                            Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                        }
                    }
                    finally
                    {
                    // 確保していた領域開放
                        Marshal.FreeHGlobal(ptr);
                    }

                }
                else
                {
                    // メモリーが足りないエラーの表示
                    throw new System.OutOfMemoryException();
                }
            }

            return (names);
        }

        // ポート一覧の中からCOMポートの一覧を渡す
        public static ArrayList QueryCOMPorts()
        {
            // すべてのポートをDosデバイスオブジェクトで得て、COM○を文字列で探す。
            string[] allDevices = QueryDosDevice();

            ArrayList arDevices = new ArrayList();

            for (int i = 0; i < allDevices.Length; i++)
            {
                // Only names beginning with COM are kept, in the order Windows returned them; the
                // empty trailing entries never match.
                if (allDevices[i].StartsWith("COM"))
                {
                    arDevices.Add(allDevices[i]);
                }
            }

            return (arDevices);
        }

        public PortSettings()
        {
            // Parity, flow control and port name defaults come from the message resources, so they
            // are in the same localized text the Get..._uint methods compare against.
            _comPort = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_COMPORT");
            _transmissionRate = FileManagerUtil.DefaultTxRate;
            _parity = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_PARITY");
            _stopBits = FileManagerUtil.DefaultStopBits;
            _dataBits = FileManagerUtil.DefaultDataBits;
            _flowControl = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_FLOWCONTROL");
        }

        /// <summary>
        /// Maps the parity text to 0 none, 1 odd, 2 even, 3 mark, the same numbers as the Win32
        /// NOPARITY to MARKPARITY constants; any other text also gives 0.
        /// </summary>
        public uint GetParity_uint()
        {
            // パリティ情報をリソースから得てゆかないと、国際化が正しくできない
            if (_parity == FileManagerUtil.GetMessage("ID_PARITY_NONE")) return 0;
            if (_parity == FileManagerUtil.GetMessage("ID_PARITY_ODD"))  return 1;
            if (_parity == FileManagerUtil.GetMessage("ID_PARITY_EVEN")) return 2;
            if (_parity == FileManagerUtil.GetMessage("ID_PARITY_MARK")) return 3;
            return 0;
        }

        public uint GetFlowControl_uint()
        {
            // The string comparison is exact and case-sensitive: none gives 0, hardware 1,
            // software 2, and any other text 0.
            if (_flowControl == FileManagerUtil.GetMessage("ID_FLW_NONE")) return 0;
            if (_flowControl == FileManagerUtil.GetMessage("ID_FLW_HW")) return 1;
            if (_flowControl == FileManagerUtil.GetMessage("ID_FLW_SW")) return 2;
            return 0;
        }

        public uint GetStopBit_uint()
        {
            // A count of 1 gives 0 and 2 gives 2; every other value gives 0.
            if (_stopBits == 1) return 0;
            if (_stopBits == 1.5) return 1;
            if (_stopBits == 2) return 2;
            return 0;
        }

        private ulong _transmissionRate;
        private ulong _dataBits;
        private ulong _stopBits;
        private string _parity;
        private string _flowControl;
        private string _comPort;

        public ulong TransmissionRate
        {
            get
            {
                return (_transmissionRate);
            }
            set
            {
                _transmissionRate = value;
            }
        }
        public ulong DataBits
        {
            get
            {
                return (_dataBits);
            }
            set
            {
                _dataBits = value;
            }
        }
        public ulong StopBits
        {
            get
            {
                return (_stopBits);
            }
            set
            {
                _stopBits = value;
            }
        }

        public string Parity
        {
            get
            {
                return (_parity);
            }
            set
            {
                _parity = value;
            }
        }

        public string FlowControl
        {
            get
            {
                return (_flowControl);
            }
            set
            {
                _flowControl = value;
            }
        }

        public string ComPort
        {
            get
            {
                return (_comPort);
            }
            set
            {
                _comPort = value;
            }
        }
    }
}
