/*
 * tagFONTSIGNATURE: the Win32 FONTSIGNATURE structure (Unicode subset and
 * code page bit fields), laid out for P/Invoke as part of CHARSETINFO.
 */
namespace DataReports
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential)]
    public struct tagFONTSIGNATURE
    {
        /// <summary>
        /// 128-bit Unicode subset bitfield.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] fsUsb;

        /// <summary>
        /// 64-bit code page bitfield.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] fsCsb;
    }
}
