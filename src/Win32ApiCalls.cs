/*
 * Declares P/Invoke signatures for the Windows waveform audio API in winmm.dll and for IP Helper
 * route lookup in iphlpapi.dll, together with the constants, message enum and socket address
 * structs they need. Callers open an input or output device with a pointer to a wave format,
 * prepare each buffer header, queue it with waveInAddBuffer or waveOutWrite, and unprepare it once
 * the device returns it, then reset and close the handle. The class keeps no state, so callers own
 * every handle and buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace ObleDor
{
#pragma warning disable 1591

    internal static class Win32ApiCalls
    {

        #region Constants

        /// <summary>
        /// Window message numbers that winmm posts for device open, close and buffer completion;
        /// WaveMessage carries the same values as a typed enum.
        /// </summary>
        public const int MM_WOM_OPEN = 0x3BB;
        public const int MM_WOM_CLOSE = 0x3BC;
        public const int MM_WOM_DONE = 0x3BD;
        public const int MM_WIM_OPEN = 0x3BE;
        public const int MM_WIM_CLOSE = 0x3BF;
        public const int MM_WIM_DATA = 0x3C0;

        #endregion

        #region Structures

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct InAddr
        {
            public uint S_addr;
        }

        /// <summary>
        /// Mirrors the IPv4 sockaddr_in layout: 2 + 2 + 4 + 8 bytes gives the 16 bytes the native
        /// side expects, so field order and the fixed sin_zero length must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SockAddr
        {
            public short sin_family;
            /// <summary>
            /// Holds the port in network byte order, so on a little-endian machine port 80 is
            /// stored as 0x5000.
            /// </summary>
            public ushort sin_port;
            public InAddr sin_addr;
            /// <summary>
            /// Marshals as exactly eight inline bytes; the array must have length 8 or marshalling
            /// fails.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] sin_zero;
        }

        #endregion

        #region Winmm.dll

        /// <summary>
        /// DestAddr is an IPv4 address in network byte order; a return of 0 means success and
        /// BestIfIndex holds the interface index.
        /// </summary>
        [DllImport("iphlpapi.dll", SetLastError = true)]
        internal static extern int GetBestInterface([In] uint DestAddr, out uint BestIfIndex);

        /// <summary>
        /// Takes the address as a full socket address struct rather than a bare uint, so the family
        /// field tells the native call how to read it.
        /// </summary>
        [DllImport("iphlpapi.dll", SetLastError = true)]
        internal static extern int GetBestInterfaceEx(ref SockAddr DestAddr, out uint BestIfIndex);

        /// <summary>
        /// When a delegate is passed to an open call, the caller must keep a reference to it while
        /// the device is open, or the garbage collector can reclaim it while winmm still calls it.
        /// </summary>
        internal delegate void WaveOutCallback(uint handle, WaveMessage message, IntPtr user, IntPtr waveHeader, IntPtr reserved);
        public enum WaveMessage : uint
        {
            OutClose = 0x3BC,
            OutDone = 0x3BD,
            OutOpen = 0x3BB,
            InClose = 0x3BF,
            InData = 0x3C0,
            InOpen = 0x3BE,
        }

        /// <summary>
        /// Valid device IDs for the caps calls run from 0 to this count minus one; a count of 0
        /// means there is no input device.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveInGetNumDevs")]
        internal static extern int waveInGetNumDevs();

        [DllImport("winmm.dll", EntryPoint = "waveInGetDevCaps")]
        internal static extern int waveInGetDevCapsA(int uDeviceID, ref WaveInCaps lpCaps, int uSize);

        public const ushort WAVE_FORMAT_PCM = 1;
        public const uint CALLBACK_WINDOW = 0x00010000;
        public const uint CALLBACK_NULL = 0x00000000;
        /// <summary>
        /// Buffer length in characters to pass as cchText to waveInGetErrorTextA, so any error
        /// message fits.
        /// </summary>
        public const uint MAXERRORLENGTH = 256;

        /// <summary>
        /// On success phwi receives the device handle that all later waveIn calls take; pwfx must
        /// point to unmanaged memory holding the wave format.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveInOpen")]
        internal static extern MMRESULT waveInOpen(
            ref IntPtr phwi,
            int uDeviceID,
            IntPtr pwfx,
            WaveOutCallback Callback,
            uint dwInstance,
            uint fdwOpen
        );

        /// <summary>
        /// A header must be prepared before waveInAddBuffer accepts it, and it stays prepared until
        /// waveInUnprepareHeader, which only succeeds after the device has finished with the
        /// buffer.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveInPrepareHeader")]
        internal static extern MMRESULT waveInPrepareHeader(
            IntPtr hwi,
            IntPtr pwh,
            uint cbwh
        );

        [DllImport("winmm.dll", EntryPoint = "waveInUnprepareHeader")]
        internal static extern MMRESULT waveInUnprepareHeader(
            IntPtr hwi,
            IntPtr pwh,
            uint cbwh
        );

        [DllImport("winmm.dll", EntryPoint = "waveInAddBuffer")]
        internal static extern MMRESULT waveInAddBuffer(
            IntPtr hwi,
            IntPtr pwh,
            uint cbwh
        );

        [DllImport("winmm.dll", EntryPoint = "waveInStart")]
        internal static extern MMRESULT waveInStart(
            IntPtr hwi
        );

        [DllImport("winmm.dll", EntryPoint = "waveInStop")]
        internal static extern MMRESULT waveInStop(
            IntPtr hwi
        );

        /// <summary>
        /// Stops input and returns every queued buffer to the caller marked as done, which lets
        /// those headers be unprepared before waveInClose.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveInReset")]
        internal static extern MMRESULT waveInReset(
            IntPtr hwi
        );

        [DllImport("winmm.dll", EntryPoint = "waveInGetPosition")]
        internal static extern MMRESULT waveInGetPosition(
            IntPtr hwi,
            ref MMTIME pmmt,
            uint cbmmt
        );

        [DllImport("winmm.dll", EntryPoint = "waveInClose")]
        internal static extern MMRESULT waveInClose(
            IntPtr hwi
        );

        /// <summary>
        /// Fills pszText with the message for mmrError; cchText is the array length in characters.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveInGetErrorText")]
        internal static extern MMRESULT waveInGetErrorTextA(
            MMRESULT mmrError,
            [Out] char[] pszText,
            uint cchText
        );

        [DllImport("winmm.dll", EntryPoint = "waveOutGetNumDevs")]
        internal static extern int waveOutGetNumDevs();

        [DllImport("winmm.dll", EntryPoint = "waveOutGetDevCaps")]
        internal static extern int waveOutGetDevCapsA(int uDeviceID, ref WaveOutCaps lpCaps, int uSize);

        [DllImport("winmm.dll", EntryPoint = "waveOutOpen")]
        internal static extern MMRESULT waveOutOpen(
            ref IntPtr phwo,
            int uDeviceID,
            IntPtr pwfx,
            WaveOutCallback Callback,
            uint dwInstance,
            uint fdwOpen
        );

        [DllImport("winmm.dll", EntryPoint = "waveOutClose")]
        internal static extern MMRESULT waveOutClose(
             IntPtr hwo
        );

        /// <summary>
        /// Same prepare, write, unprepare cycle as for input: the buffer memory and header must
        /// stay pinned or unmanaged until the device returns them.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveOutPrepareHeader")]
        internal static extern MMRESULT waveOutPrepareHeader(
            IntPtr hwo,
            IntPtr pwh,
            uint cbwh
        );

        [DllImport("winmm.dll", EntryPoint = "waveOutUnprepareHeader")]
        internal static extern MMRESULT waveOutUnprepareHeader(
            IntPtr hwo,
            IntPtr pwh,
            uint cbwh
        );

        [DllImport("winmm.dll", EntryPoint = "waveOutWrite")]
        internal static extern MMRESULT waveOutWrite(
            IntPtr hwo,
            IntPtr pwh,
            uint cbwh
        );

        /// <summary>
        /// Stops playback at once and hands back all pending buffers as done; call it before
        /// waveOutClose so no buffer is still queued.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveOutReset")]
        internal static extern MMRESULT waveOutReset(
            IntPtr hwo
        );

        [DllImport("winmm.dll", EntryPoint = "waveOutGetDevCaps")]
        internal static extern MMRESULT waveOutGetDevCaps(
            uint uDeviceID,
            ref WaveOutCaps pwoc,
            uint cbwoc
        );

        /// <summary>
        /// Pauses playback while keeping buffers queued; waveOutRestart resumes from the same
        /// position.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveOutPause")]
        internal static extern MMRESULT waveOutPause(
            IntPtr hwo
        );

        [DllImport("winmm.dll", EntryPoint = "waveOutRestart")]
        internal static extern MMRESULT waveOutRestart(
            IntPtr hwo
        );

        [DllImport("winmm.dll", EntryPoint = "waveOutGetPosition")]
        internal static extern MMRESULT waveOutGetPosition(
            IntPtr hwo,
            ref MMTIME pmmt,
            uint cbmmt
        );

        /// <summary>
        /// winmm reads cbvol as the volume value itself, not as a pointer to it: the low word is
        /// the left channel and the high word the right, so 0xFFFF0000 sets the right channel to
        /// full and the left to silent.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveOutSetVolume")]
        internal static extern MMRESULT waveOutSetVolume(
            IntPtr hwo,
            IntPtr cbvol
        );

        [DllImport("winmm.dll", EntryPoint = "waveOutGetVolume")]
        internal static extern MMRESULT waveOutGetVolume(
             IntPtr hwo,
             ref IntPtr cbvol
        );

        #endregion

    }

#pragma warning restore 1591
}
