using System;
using System.Runtime.InteropServices;

namespace ObleDor {
    /// <summary>
    /// Types of DA devices, based on the firmware version.  IP7, SW7
    /// and SR7 devices all use EVENT_IMIN when they are found and EVENT_SETC 
    /// when their configuration is written.
    /// </summary>
    public enum DeviceType {
        /// <summary>
        /// TYPE_WIFI is not a device family. It tells updateDevice that the payload is a WiFi
        /// settings packet.
        /// </summary>
        TYPE_IP7 = 0,
        TYPE_SW7,
        TYPE_SR7,
        TYPE_WIFI
    };

    /// <summary>
    /// Enumeration of events thrown by the <see cref="DADeviceClass "/>class.
    /// </summary>
    public enum DAEvent {
        /// <summary>
        /// A string was logged inside the DADeviceClass library.  The string is <see cref="DAEventArgs.PrintString "/>.
        /// </summary>
        EVENT_PRINT_STRING = 0,
        EVENT_NEW_CONNECTION,
        EVENT_RECV_DATA,
        EVENT_DEVICE_HEALTH_INFO,
        EVENT_AUDIO_LOW_MARK,
        EVENT_AUDIO_HIGH_MARK,
        EVENT_AUDIO_UNDERFLOW,
        EVENT_AUDIO_DONE,
        EVENT_INTERCOM_DONE_TALKING,
        EVENT_RECONNECT,
        EVENT_INTERCOM_KEYPRESS,
        EVENT_GPIO_STATE_CHANGE,
        EVENT_INTERCOM_LISTENING,
        EVENT_INTERCOM_TALKING,
        EVENT_DISCONNECT,
        EVENT_STOP,
        EVENT_INTERCOM_STATUS,
        EVENT_AUDIO_WATERMARK,
        EVENT_SENT_MIC_DATA,

        /// <summary>
        /// Events are grouped in blocks with explicit start values. A value added to a block must
        /// not run into the next block's start. In block 40, for example, IMIN=40, SETC=41,
        /// FIRM_STATUS=42, IMIA=43, INTERCOM_SELECT=45 and WIFI_INFORMATION=46.
        /// </summary>
        EVENT_CALL_QUEUE_NEW = 20,
        EVENT_CALL_QUEUE_UPDATE,
        EVENT_CALL_QUEUE_DELETE,
        EVENT_CALL_QUEUE_AUDIO,
        EVENT_CALL_QUEUE_AUDIO_DONE,
        EVENT_CALL_QUEUE_PLAY_STATUS,

        EVENT_CONSOLE_CONNECTION = 30,
        EVENT_CONSOLE_DISCONNECT,
        EVENT_CONSOLE_SERVER_TIME,
        EVENT_CONSOLE_SERVER_LICENSE,

        EVENT_IMIN = 40,
        EVENT_SETC,
        EVENT_FIRM_STATUS,
        EVENT_IMIA,
        EVENT_INTERCOM_SELECT=45,  /* device, set intercom destination */
        EVENT_WIFI_INFORMATION,

        EVENT_RELAY_STATE = 50,
        EVENT_INTERCOM_EXT_RELAY,

        /// <summary>
        /// These continue from block 50, so EXT_REPORT=52 and EXT_SERIAL_DATA=53.
        /// </summary>
        EVENT_EXT_REPORT,
        EVENT_EXT_SERIAL_DATA,

        EVENT_EOL_STATUS = 60,
        EVENT_KEY_DEBOUNCE,

        EVENT_CALL_QUEUE_MEMBERSHIP = 70,
        EVENT_CALL_QUEUE_STATUS,

        EVENT_GROUP_REPORT = 80,
        EVENT_GROUP_MEMBER,
        EVENT_GROUP_MESSAGE,
        EVENT_GROUP_PLAYING,

        EVENT_RTP_STATUS = 90,

        EVENT_CONSOLE_READY = 100,
        EVENT_CONSOLE_UPDATE_AVAILABLE,
        /// <summary>
        /// Explicit value, so UPDATE_AVAILABLE=101, SYSTEM_VARIABLE_INFO=104 and OVERRIDE=105.
        /// </summary>
        EVENT_CONSOLE_SYSTEM_VARIABLE_INFO = 104,
        EVENT_CONSOLE_OVERRIDE,

        EVENT_CONSOLE_VIDEO_SOURCE = 110,
        EVENT_CONSOLE_VIDEO_TEMPLATE,

        EVENT_FILE_DATA=121
    };

    /// <summary>
    /// Signature of the event handler for events accompanied by <see cref="DeviceInterface "/> device.
    /// </summary>
    /// <param name="sender">The <see cref="DADeviceClass "/> class that threw the event.</param>
    /// <param name="e">The event parameters with additional information.</param>
    public delegate void DeviceEventHandler(Object sender, DAEventArgs e);

    /// <summary>
    /// Signature of the event handler for events not related to a device, such as a debug string or console output.
    /// </summary>
    /// <param name="sender">The <see cref="DADeviceClass "/> class that threw the event.</param>
    /// <param name="e">The event parameters with additional information.</param>
    public delegate void GeneralEventHandler(Object sender, DAEventArgs e);

    /// <summary>
    /// Bit masks for several separate configuration fields. The _0 and _1 suffixes mark the low and
    /// high byte of a 16-bit field. The OPMODE, OPNIC and ICOM groups reuse the same bit values, so
    /// a mask only has meaning against the field it names. As one example,
    /// ICOM_MORE_BLIND_OPS2_0_FORCE_DOMAIN_NAME equals OPMODE_0_SUPPORTS_DLE_AUDIO (both 1).
    /// </summary>
    public enum DAConfigBits : uint {
        OPMODE_0_SUPPORTS_DLE_AUDIO = 0x0001,
        OPMODE_0_REMLISTN_DISA = 0x0002,
        OPMODE_0_INPUT = 0x0004,
        OPMODE_0_WAKEMON = 0x0008,
        OPMODE_0_RELAY = 0x0010,
        OPMODE_0_RELAYON_LISTEN = 0x0020,
        OPMODE_0_NOBEEP = 0x0040,
        OPMODE_0_NOMON = 0x0080,
        OPMODE_1_RELAYON_TALK = 0x0100,
        OPMODE_1_ALWAYS_DISPLAY = 0x0200,
        OPMODE_1_CALL_BUTTON = 0x0400,
        OPMODE_1_RELAYON_PTT = 0x0800,
        OPMODE_1_MONITOR_MODE = 0x1000,
        OPMODE_1_DISPLAY_ONLY_AS_GROUP = 0x2000,
        OPMODE_1_ENABLE_SECURITY = 0x4000,
        OPMODE_1_GENERAL_SENSOR = 0x8000,

        OPNIC_0_SENSOR_ACTIVE_HIGH = 0x0002,
        OPNIC_0_INPUT_LINE_IN = 0x0004,
        OPNIC_0_FULL_DUPLEX = 0x0008,
        OPNIC_0_ST_MODE = 0x0010,
        OPNIC_0_ST_ADA_MODE = 0x0020,
        OPNIC_0_BACKGROUND_MUSIC = 0x0040,
        OPNIC_0_ICC2 = 0x0080,

        OPNIC_2_SUPPORTS_RTP_AUDIO = 0x0200,
        OPNIC_2_ALLOW_RTP_AUDIO = 0x0400,
        OPNIC_2_HANDSET = 0x0800,
        OPNIC_2_HANDSET_SPEAKER = 0x1000,
        OPNIC_2_SUPPORTS_TCP_CONFIG = 0x2000,
        OPNIC_2_SINGLEWIRE_ENABLED = 0x2000,
        OPNIC_2_ICC3 = 0x4000,
        OPNIC_2_SUPPORTS_SIP = 0x8000,

        /// <summary>
        /// The ICOM masks span 32 bits, and the ICOM_MORE ones occupy the upper 16. The underlying
        /// type is uint so that 0x80000000 fits.
        /// </summary>
        ICOM_BLIND_OPS_0_USING_VAD = 0x00000001,
        ICOM_BLIND_OPS_0_VAD_MICROPHONE = 0x00000002,
        ICOM_BLIND_OPS_0_DISABLE_AGC = 0x00000004,
        ICOM_BLIND_OPS_0_TALK_PTT_ENDS_CALL = 0x00000008,
        ICOM_BLIND_OPS_0_SENSOR_ENDS_CALL = 0x000000010,
        ICOM_BLIND_OPS_0_SIP_OUTDIAL_QUEUE_OVERFLOW = 0x00000020,
        ICOM_BLIND_OPS_0_SIP_DEFAULT_TO_LISTEN = 0x00000040,
        ICOM_BLIND_OPS_0_DISABLE_VOLUME_UP_DOWN_BUTTONS = 0x00000080,
        ICOM_BLIND_OPS_1_DISABLE_MUTE_AMPLIFIER = 0x00000100,
        ICOM_BLIND_OPS_1_TALK_PTT_SENDS_MULTICAST = 0x00000200,
        ICOM_BLIND_OPS_1_ENABLE_FAIL_FORWARD_RETRIEVE = 0x00000400,
        ICOM_BLIND_OPS_1_ENABLE_FAST_DISCONNECT = 0x00000800,
        ICOM_BLIND_OPS_1_VERSION_512K_HARDWARE = 0x00001000,
        ICOM_BLIND_OPS_1_ENABLE_RECORDING_TONE = 0x00002000,
        ICOM_BLIND_OPS_1_DISABLE_REPEATING_SENSOR = 0x00004000,
        ICOM_BLIND_OPS_1_CONNECT_LINEIN_TO_SPEAKER = 0x00008000,
        ICOM_MORE_BLIND_OPS_0_ALWAYS_CONNECTED = 0x00010000,
        ICOM_MORE_BLIND_OPS_0_RELAY_FOLLOWS_SENSOR = 0x00020000,
        ICOM_MORE_BLIND_OPS_0_AMBIENT_NOISE_DETECTION = 0x00040000,
        ICOM_MORE_BLIND_OPS_0_AMBIENT_NOISE_DETECTOR = 0x00080000,
        ICOM_MORE_BLIND_OPS_0_AMBIENT_NOISE_LEVEL = 0x00100000,
        ICOM_MORE_BLIND_OPS_0_SIP_REGISTRAR_PROXY = 0x00200000,
        ICOM_MORE_BLIND_OPS_0_SIP_USE_EXTERNAL_ADDR = 0x00400000,
        ICOM_MORE_BLIND_OPS_0_SIP_USE_STUN = 0x00800000,
        ICOM_MORE_BLIND_OPS_1_SIP_TCP = 0x01000000,
        ICOM_MORE_BLIND_OPS_1_ZONE_CONTROLLER = 0x02000000,
        ICOM_MORE_BLIND_OPS_1_ZONE_CONTROLLER_HANDSET = 0x04000000,
        ICOM_MORE_BLIND_OPS_1_WIFI_CHECKED = 0x08000000, //Web Page has been checked. (set by SW7 Only)
        ICOM_MORE_BLIND_OPS_1_WIFI_FOUND = 0x10000000, //Wifi Hardware Module Found. (set by SW7 Only)
        ICOM_MORE_BLIND_OPS_1_WIFI_DISABLED = 0x20000000, //Do not use Wireless (set by SW7 Only)
        ICOM_MORE_BLIND_OPS_1_WIFI_IN_USE = 0x40000000, //Set When Wifi is Connected (read only by SW7)
        ICOM_MORE_BLIND_OPS_1_SIP_FRESH_CREDENTIALS = 0x80000000, // SIP Fresh CREDENTIALS have been set.
        ICOM_MORE_BLIND_OPS2_0_FORCE_DOMAIN_NAME = 0x00000001
    };

    public enum DASipBits : int {
        ENABLED = 0x0001,
        OUTDIAL = 0x0002,
        FULL_DUPLEX = 0x0004,
        PEER_TO_PEER = 0x0008
    };

    /// <summary>
    /// ulong underlying type. CFG_0 and CFG_1 masks apply to two different words, and their values
    /// overlap, for example CFG_0_BY_SW_DEBUG_FLAG and CFG_1_BY_SW_ZONE_EXPECTED are both 1.
    /// </summary>
    public enum DAWrittenBySingleWireConfigFile : ulong {
        CFG_0_BY_SW_DEBUG_FLAG = 0x0001,
        CFG_0_BY_SW_DEBUG_ADDR = 0x0002,
        CFG_0_BY_SW_WEB_USERNAME = 0x0004,
        CFG_0_BY_SW_WEB_PASSWORD = 0x0008,
        CFG_0_BY_SW_RELAY = 0x0010,
        CFG_0_BY_SW_BEEP = 0x0020,
        CFG_0_BY_SW_SIP_ENABLED = 0x0040,
        CFG_0_BY_SW_SIP_REGISTRAR1 = 0x0080,
        CFG_0_BY_SW_SIP_REGISTRAR1_PORT = 0x0100,
        CFG_0_BY_SW_SIP_SERVER1 = 0x0200,
        CFG_0_BY_SW_SIP_SERVER1_PORT = 0x0400,
        CFG_0_BY_SW_SIP_REGISTRAR2 = 0x0800,
        CFG_0_BY_SW_SIP_REGISTRAR2_PORT = 0x1000,
        CFG_0_BY_SW_SIP_SERVER2 = 0x2000,
        CFG_0_BY_SW_SIP_SERVER2_PORT = 0x4000,
        CFG_0_BY_SW_SIP_OUTDIAL = 0x8000,
        CFG_0_BY_SW_SIP_FULL_DUPLEX = 0x10000,
        CFG_0_BY_SW_SIP_PEER_TO_PEER = 0x20000,
        CFG_0_BY_SW_SIP_TCP = 0x40000,
        CFG_0_BY_SW_SIP_REGISTRAR_IS_PROXY = 0x80000,
        CFG_0_BY_SW_SIP_HANDSET = 0x100000,
        CFG_0_BY_SW_SIP_SENSOR_ENDS_CALL = 0x200000,
        CFG_0_BY_SW_SIP_PTT_ENDS_CALL = 0x400000,
        CFG_0_BY_SW_SIP_LOCAL_PORT = 0x800000,
        CFG_0_BY_SW_SIP_RTP_PORT = 0x1000000,
        CFG_0_BY_SW_SIP_EXTENSION = 0x2000000,
        CFG_0_BY_SW_SIP_PASSWORD = 0x4000000,
        CFG_0_BY_SW_SIP_AUTHENTICATION = 0x8000000,
        CFG_0_BY_SW_SIP_OUTDIAL_EXTENSION = 0x10000000,
        CFG_0_BY_SW_SIP_DOOR_CODE = 0x20000000,
        CFG_0_BY_SW_SIP_CALL_TIMEOUT = 0x40000000,

        CFG_1_BY_SW_ZONE_EXPECTED = 0x00000001,
        CFG_1_BY_SW_ZG1 = 0x00000002,
        CFG_1_BY_SW_ZG2 = 0x00000004,
        CFG_1_BY_SW_ZG3 = 0x00000008,
        CFG_1_BY_SW_ZG4 = 0x00000010,
        CFG_1_BY_SW_ZG5 = 0x00000020,
        CFG_1_BY_SW_ZG6 = 0x00000040,
        CFG_1_BY_SW_ZG7 = 0x00000080,
        CFG_1_BY_SW_ZG8 = 0x00000100,
        CFG_1_BY_SW_IDLE_AUDIO_ADDRESS = 0x00040000,
        CFG_1_BY_SW_IDLE_AUDIO_PORT = 0x00080000,
        CFG_1_BY_SW_IDLE_AUDIO_VOLUME = 0x00100000,
    };

    /// <summary>
    /// Each external board occupies a 2-bit field. To read one, mask then shift, for example (value
    /// &amp; EXTERNAL_BOARD_1) &gt;&gt; EXTERNAL_BOARD_1_SHIFT gives 0 to 3. The serial, type and
    /// shift entries reuse the same small numbers, so they are meaningful only in their own field.
    /// </summary>
    public enum DAExternalBoard : uint {
        EXTERNAL_BOARD_0 = 0x03,
        EXTERNAL_BOARD_1 = 0x0C,
        EXTERNAL_BOARD_2 = 0x30,
        EXTERNAL_BOARD_3 = 0xC0,

        /// <summary>
        /// Three bits give an index of 0 to 7, which maps to a baud rate. Shift the masked value
        /// right by 5 to get the index.
        /// </summary>
        EXTERNAL_SERIAL_BAUD = 0b11100000, // Three bits returning 0-7 --> 300-115200 bps //UInt16
        EXTERNAL_SERIAL_RECV = 0b00010000,
        EXTERNAL_SERIAL_HW_FLOW = 0b00001000,
        EXTERNAL_SERIAL_SW_FLOW = 0b00000100,
        EXTERNAL_SERIAL_WORDLEN = 0b00000011, // Two bits returning 5-8 bits / word

        EXTERNAL_BOARD_TYPE_NONE = 0b0,
        EXTERNAL_BOARD_TYPE_1_BANK = 0b1,
        EXTERNAL_BOARD_TYPE_2_BANK = 0b10,

        EXTERNAL_BOARD_BANK1_TYPE = 0b01, //1 ext1 = 16 gpio | 2 ext1+2=24 gpio
        EXTERNAL_BOARD_BANK2_TYPE = 0b10, //External Board Bank 2 Type 0b11 is Invalid

        EXTERNAL_BOARD_0_SHIFT = 0, //External_board_0 = Bank 1 Low
        EXTERNAL_BOARD_1_SHIFT = 2, //External_board_1 = Bank 1 High
        EXTERNAL_BOARD_2_SHIFT = 4, //External_board_2 = Bank 2 Low
        EXTERNAL_BOARD_3_SHIFT = 6, //External_board_3 = Bank 2 High

        EXTERNAL_BOARD_4_SHIFT = 0, //External_board_4 = Bank 1
        EXTERNAL_BOARD_5_SHIFT = 2, //External_board_5 = Bank 2
        EXTERNAL_BOARD_6_SHIFT = 4, //External_board_6 = Unused no shift
        EXTERNAL_BOARD_7_SHIFT = 6, //External_board_7 = Unused no shift
    };

    /// <summary>
    /// ushort masks. _0 is the low byte and _1 the high byte of the zone controller options word.
    /// </summary>
    public enum DAZoneControllerConfig : ushort {
        ZONE_CONTROLLER_OPS_0_OFF_HOOK = 0b00000001, //Handset is off hook
        ZONE_CONTROLLER_OPS_0_ZONE_ACTIVE = 0b00000010, //Zone Unmuted
        ZONE_CONTROLLER_OPS_0_DISABLE_HANDSET = 0b00000100, //Disable the Handset
        ZONE_CONTROLLER_OPS_0_ENABLE_AUX_IN = 0b00001000, //Enable the Auxilary Inputs
        ZONE_CONTROLLER_OPS_0_ENABLE_AUX_SENSOR_LOW = 0b00010000, // Aux Sensor Low Active will SW Mute the audio
        ZONE_CONTROLLER_OPS_0_TEST_MODE_SW_ENABLED = 0b00100000, // Enable Testing for 3 seconds when Relay is on
        ZONE_CONTROLLER_OPS_0_ANALOG_LOOP_BACK_ENABLED = 0b01000000, // Once Mute has been off for 5 seconds, perform an analog loopback on the output audio.
        ZONE_CONTROLLER_OPS_1_OFF_HOOK_SETS_RELAY = 0b00000001_00000000, //Hook Follows the Relay
        ZONE_CONTROLLER_OPS_1_ON_HOOK_RESTORES_ZONES = 0b00000010_00000000, //Enable the Mute Relay when on hook
        ZONE_CONTROLLER_OPS_1_OFF_HOOK_ACTIVATES_PTT = 0b00000100_00000000, //When off hook, all SW7's in the zone will activate their GPIO's but not their speakers.
        ZONE_CONTROLLER_OPS_1_OFF_HOOK_MUTES_ZONES = 0b00001000_00000000, //When Off Hook, Mute the Zone
    };

    /// <summary>
    /// Return codes of the Windows multimedia (winmm) API. MMSYSERR_LASTERROR is an alias of the
    /// highest code, 21.
    /// </summary>
    internal enum MMRESULT : int {
        MMSYSERR_NOERROR = 0,
        MMSYSERR_ERROR = 1,
        MMSYSERR_BADDEVICEID = 2,
        MMSYSERR_NOTENABLED = 3,
        MMSYSERR_ALLOCATED = 4,
        MMSYSERR_INVALHANDLE = 5,
        MMSYSERR_NODRIVER = 6,
        MMSYSERR_NOMEM = 7,
        MMSYSERR_NOTSUPPORTED = 8,
        MMSYSERR_BADERRNUM = 9,
        MMSYSERR_INVALFLAG = 10,
        MMSYSERR_INVALPARAM = 11,
        MMSYSERR_HANDLEBUSY = 12,
        MMSYSERR_INVALIDALIAS = 13,
        MMSYSERR_BADDB = 14,
        MMSYSERR_KEYNOTFOUND = 15,
        MMSYSERR_READERROR = 16,
        MMSYSERR_WRITEERROR = 17,
        MMSYSERR_DELETEERROR = 18,
        MMSYSERR_VALNOTFOUND = 19,
        MMSYSERR_NODRIVERCB = 20,
        MMSYSERR_MOREDATA = 21,
        MMSYSERR_LASTERROR = 21
    };

    /// <summary>
    /// Mirrors the native union. wType says which member is valid, and the members at offset 4
    /// overlap. Offsets must not move, or marshalled values land in the wrong fields.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct MMTIME {
        [FieldOffset(0)]
        public uint wType;
        [FieldOffset(4)]
        public uint ms;
        [FieldOffset(4)]
        public uint sample;
        [FieldOffset(4)]
        public uint cb;
        [FieldOffset(4)]
        public uint ticks;
        [FieldOffset(4)]
        public ushort hour;
        [FieldOffset(6)]
        public ushort min;
        [FieldOffset(8)]
        public ushort sec;
        [FieldOffset(10)]
        public ushort frame;
        [FieldOffset(12)]
        public ushort fps;
        [FieldOffset(14)]
        public ushort dummy;
        [FieldOffset(16)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public ushort[] pad;
        [FieldOffset(4)]
        public uint songptrpos;
    }

    /// <summary>
    /// Field order, sizes and Pack = 4 must match the native WAVEFORMATEX, because the struct is
    /// marshalled by layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct WAVEFORMATEX {
        public short wFormatTag;
        public short nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        public short cbSize;
    }

    /// <summary>
    /// Passed to the native wave API. The IntPtr members follow the process bitness, so the struct
    /// size differs between 32-bit and 64-bit processes.
    /// </summary>
    internal struct WAVEHDR {
        public IntPtr lpData;
        public uint dwBufferLength;
        public uint dwBytesRecorded;
        public IntPtr dwUser;
        public uint dwFlags;
        public uint dwLoops;
        public IntPtr lpNext;
        public IntPtr reserved;
    }

    internal enum WAVEHDR_FLAG : int {
        WHDR_DONE = 0x01,
        WHDR_PREPARED = 0x02,
        WHDR_BEGINLOOP = 0x04,
        WHDR_ENDLOOP = 0x08,
        WHDR_INQUEUE = 0x10
    };

    /// <summary>
    /// Apart from PCM and ULAW, these are capability bits as reported in dwFormats. WAVE_FORMAT_PCM
    /// and WAVE_FORMAT_1M08 share the value 1, so context decides which one is meant.
    /// </summary>
    internal enum WAVE_FORMAT : short {
        WAVE_FORMAT_PCM = 1,
        WAVE_FORMAT_ULAW = 7,
        WAVE_FORMAT_1M08 = 0x0001,
        WAVE_FORMAT_1S08 = 0x0002,
        WAVE_FORMAT_1M16 = 0x0004,
        WAVE_FORMAT_1S16 = 0x0008,
        WAVE_FORMAT_2M08 = 0x0010,
        WAVE_FORMAT_2S08 = 0x0020,
        WAVE_FORMAT_2M16 = 0x0040,
        WAVE_FORMAT_2S16 = 0x0080,
        WAVE_FORMAT_4M08 = 0x0100,
        WAVE_FORMAT_4S08 = 0x0200,
        WAVE_FORMAT_4M16 = 0x0400,
        WAVE_FORMAT_4S16 = 0x0800
    };

    /// <summary>
    /// The format tags sit in the low byte and the sample rates in the high byte, so one of each
    /// can be combined without overlap. For example, PCM with WAVE_SAMPLE_16K gives 0x0201.
    /// </summary>
    public enum WAVE_FORMATS : short {
        WAVE_FORMAT_PCM = 1,
        WAVE_FORMAT_ULAW = 7,
        WAVE_SAMPLE_8K = 0x0000,
        WAVE_SAMPLE_11K = 0x0100,
        WAVE_SAMPLE_16K = 0x0200,
        WAVE_SAMPLE_22K = 0x0300,
        WAVE_SAMPLE_44K = 0x0400
    };

    /// <summary>
    /// szPname is a fixed 32-element inline array. SizeConst must match the native buffer, or the
    /// fields after it are misread.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct WaveInCaps {
        public short wMid;
        public short wPid;
        public int vDriverVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] szPname;
        public uint dwFormats;
        public short wChannels;
        public short wReserved1;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct WaveOutCaps {
        public short wMid;
        public short wPid;
        public int vDriverVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] szPname;
        public uint dwFormats;
        public short wChannels;
        public short wReserved1;
        public uint dwSupport;
    }
}
