/*
 * Holds one IP7 intercom's configuration, decoded from a UDP configuration record, and exposes
 * each field through a property. Edits are written back into a copy of the same record. Both
 * constructors run updateDevice, which checks the record length against FindIminSize and unpacks
 * fields at fixed byte offsets, then fill the combo-box lists, some of which depend on the decoded
 * version. Objects start read-only; MakeCopy yields an editable clone whose setters work. Save
 * serializes through SaveToArray and, when anything differs from the stored record, sends it with
 * a "SETT" prefix by broadcast and to the device's address. Many boolean properties are single
 * bits in nIntercomOptions, nIntercomOptionsBlind, nNicOptions, nSipOptions or nDeviceMZCOptions.
 */
using DACoreClassLibrary;
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;

namespace ObleDor
{
    /// <summary>
    /// Settings live in typed fields between updateDevice and SaveToArray. byConfig keeps the raw
    /// record, so bytes this class never decodes are written back unchanged.
    /// </summary>
    public class IP7DeviceInterface
    {
        /// <summary>
        /// Thrown by the guarded setters and by Save while bReadOnly is set. The AudioProfile
        /// setter, updateWiFi and updateAudioProfile do not test bReadOnly.
        /// </summary>
        const string IP7ReadOnlyMessage = "IP7DeviceInterface is READONLY, must use DeviceInterface.MakeCopy() to create an editable object";
        /// <summary>
        /// Used by the LocalIpAddress, LocalSubnetMask, LocalGatewayAddress and DnsAddress setters,
        /// which refuse changes while isDHCP is true.
        /// </summary>
        const string IP7StaticAddressMessage = "IP7DeviceInterface: DHCP is set, only available to SET in static addressing mode";
        /// <summary>
        /// Thrown by MZC setters when isMzcDevice is false. isMzcEnabled does not make this check.
        /// </summary>
        const string IP7NotMZC = "IP7DeviceInterface: Can not set MZC settings on a non-MZC device";

        #region Private Variables
        /// <summary>
        /// Shared context set at construction. It supplies the adapters for Save, the device list
        /// and its lock for findDevice, and board names for BoardTypeString. The copy constructor
        /// shares the same reference instead of cloning it.
        /// </summary>
        internal Info classInfo;
        /// <summary>
        /// Starts true for every object, whether built from a packet or by the copy constructor.
        /// Only MakeCopy clears it, on the clone it returns.
        /// </summary>
        bool bReadOnly = true;

        /// <summary>
        /// Option lists for UI binding, each exposed by a DataSource property. loadComboBoxData
        /// fills them once per object; each entry pairs a label with a value, and a few lists carry
        /// a third number.
        /// </summary>
        List<ComboBoxData> relayTypes = new List<ComboBoxData>();
        List<ComboBoxData> sensorTypes = new List<ComboBoxData>();
        List<ComboBoxData> audioInputTypes = new List<ComboBoxData>();
        List<ComboBoxData> ambientNoiseTypes = new List<ComboBoxData>();
        List<ComboBoxData> ambientNoiseLevels = new List<ComboBoxData>();
        List<ComboBoxData> ambientNoiseSensitivities = new List<ComboBoxData>();
        List<ComboBoxData> deviceTypes = new List<ComboBoxData>();
        List<ComboBoxData> backGroundMusicRateTypes = new List<ComboBoxData>();
        List<ComboBoxData> micTypes = new List<ComboBoxData>();

        /// <summary>
        /// Optional sub-objects that stay null until updateAudioProfile, updateWiFi, the copy
        /// constructor or the AudioProfile setter assigns them. isWiFiDevice simply tests wiFi for
        /// null.
        /// </summary>
        IP7AudioProfile  audioProfile;
        IP7WiFiInterface wiFi;

        /// <summary>
        /// Two-bit masks for eight external I/O boards. Boards 0-3 and 4-7 reuse the same four bit
        /// positions, each group in its own byte as chosen by extBoardTypeIndex. For example, board
        /// 5 uses mask 3 &lt;&lt; 2 = 0x0C in byte 1.
        /// </summary>
        static uint[] extBoardMask = new uint[8] { 3, 3 << 2, 3 << 4, 3 << 6, 3, 3 << 2, 3 << 4, 3 << 6 };
        /// <summary>
        /// Bit offset of each board's two-bit field, equal to the position of the lowest set bit in
        /// the matching extBoardMask entry. Used to shift a field down when reading and up when
        /// writing.
        /// </summary>
        static int[] extBoardShift = new int[8] { 0, 2, 4, 6, 0, 2, 4, 6 };
        /// <summary>
        /// Selects which of the two bytes in byExtI2CioTypes and byExtI2CioConfig holds a board's
        /// field: 0 for boards 0-3, 1 for boards 4-7.
        /// </summary>
        static int[] extBoardTypeIndex = new int[8] { 0, 0, 0, 0, 1, 1, 1, 1 };

        /// <summary>
        /// Raw record last accepted by updateDevice. Its length fixes the size of SaveToArray's
        /// output, and Save compares new output against it. Save never updates it, so after a save
        /// the object still holds the old bytes.
        /// </summary>
        byte[] byConfig;
        MacAddress mac;
        /// <summary>
        /// Scratch values reused for each address during decoding; after updateDevice they hold
        /// whichever address was decoded last.
        /// </summary>
        uint address;
        IPAddress ipAddr;

        /// <summary>
        /// Address fields hold dotted text produced by IPAddress.ToString. SaveToArray parses them
        /// back with IPAddress.Parse, so a setter that stores unparsable text causes an exception
        /// only when the record is serialized.
        /// </summary>
        string sIPaddress;
        string sSubnetmask;
        string sGatewayAddress;
        /// <summary>
        /// Ports decoded with ntohs are stored in host order, and SaveToArray applies ntohs again
        /// to restore the record's order. Ambient noise, SIP and RTP ports are read without ntohs.
        /// </summary>
        ushort IPport;
        /// <summary>
        /// Byte 6 of the record, written back by SaveToArray through the ConfigType property.
        /// </summary>
        uint nConfigType;
        string sPeerAddress;
        ushort PeerPort;
        /// <summary>
        /// Packed version: byte 40 in bits 24-31, byte 41 in bits 16-23, byte 115 in bits 8-15 when
        /// present, and byte 122 added into the low byte. Version prints the four bytes dotted, and
        /// several lists and accessors compare VersionValue against packed constants.
        /// </summary>
        uint dwDeviceVersion;
        bool bDHCP;
        string sDeviceName;
        string sFF1IPaddress;
        ushort FF1port;
        string sFF2IPaddress;
        ushort FF2port;
        string sFF3IPaddress;
        ushort FF3port;
        /// <summary>
        /// Sixteen-bit flag word from offset 112, read and written without byte swapping. Relay,
        /// sensor, server-peer and call button properties are single bits of it.
        /// </summary>
        ushort nIntercomOptions;
        ushort nDoorSeconds;
        string sDnsAddress;
        uint nVolume;
        bool bDebugMulticast;
        string sDebugAddress;
        bool bIGMPv3;
        uint defaultMicrophone;
        string sMusicIpAddress;
        ushort MusicIpPort;
        /// <summary>
        /// Assembled from two bytes that are not next to each other: byte 116 is the low byte and
        /// byte 137 the high byte. Properties such as isUseRtp and hasHandset are bits of it.
        /// </summary>
        uint nNicOptions;
        uint nBoardType;
        uint nAgcMicLevel;
        /// <summary>
        /// Thirty-two-bit flag word. The low 16 bits come from offset 139 and the high 16 bits from
        /// offset 172 on records long enough to have them. MZC, SIP, WiFi and audio flags live
        /// here.
        /// </summary>
        uint nIntercomOptionsBlind;
        uint nFixedRtpPort;
        string sPassword;
        uint nAttemptsBeforeFailForward;
        uint nRecordingWarningDuration;
        uint nRecordingWarningDelayBetween;
        uint nBGMusicRate;
        ushort nAmbientNoisePort;
        uint nAmbientNoiseLevel;
        uint nAmbientNoiseSensitivity;
        ushort nSipOptions;
        string sSipRegistrar;
        ushort nSipRegistrarPort;
        string sSipServer;
        ushort nSipServerPort;
        ushort nSipLocalPort;
        ushort nRtpLocalPort;
        string sSipExtension;
        string sSipPassword;
        string sSipOutdialExtension;
        string sSipRegistrar2;
        ushort nSipRegistrarPort2;
        string sSipServer2;
        ushort nSipServerPort2;
        string sSipOpenDoor;
        uint nSipTimeout;
        string sSipAuthenticationName;
        string sSipStunServer;
        ushort nSipStunServerPort;
        uint nSipStunServerStatus;
        string sExternalAddress;

        uint nSipKeepAlivePeriod;
        uint nSipRegisterRetryTimeout;

        /// <summary>
        /// MZC option bits from offsets 761-762. The doesMzc and isMzc bit properties change single
        /// bits through the MzcOptions setter.
        /// </summary>
        ushort nDeviceMZCOptions;
        /// <summary>
        /// Read from offsets 763-764 with ntohs and exposed only through MzcVersion. SaveToArray
        /// never writes it back.
        /// </summary>
        ushort nMZCVersion;
        /// <summary>
        /// Byte 663, exposed read-only through MzcZoneCount and not written back.
        /// </summary>
        uint nMzcZoneCount;
        uint nMzcZonesSpecified;
        /// <summary>
        /// Eight zone groups of 12 bytes each, copied from offsets 664 to 759 (664 + 8 × 12 = 760).
        /// Null on records shorter than 760 bytes.
        /// </summary>
        byte[][] byMzcZones;

        /// <summary>
        /// Two bytes from offset 142 holding the two-bit type fields: byte 0 for boards 0-3 and
        /// byte 1 for boards 4-7.
        /// </summary>
        byte[] byExtI2CioTypes;
        /// <summary>
        /// Two bytes from offset 144 holding each board's two-bit config field, laid out like
        /// byExtI2CioTypes. Null on records of 144 bytes or less.
        /// </summary>
        byte[] byExtI2CioConfig;
        /// <summary>
        /// One byte per serial port, from offset 146. Bits 5-7 are the baud field, bit 4 receive,
        /// bit 3 hardware flow control, bit 2 software flow control, and bits 0-1 word length. Null
        /// on records of 144 bytes or less.
        /// </summary>
        byte[] byExtI2Cserial;
        
        #endregion

        /// <summary>
        /// Rebuilds the object by decoding the source's raw byConfig instead of copying its fields.
        /// Edits made on the source but not yet saved therefore do not carry over. The result is
        /// still read-only until MakeCopy unlocks it.
        /// </summary>
        public IP7DeviceInterface(IP7DeviceInterface device)
        {
            classInfo = device.classInfo;
            // Must run before loadComboBoxData, because the relay and audio input lists test
            // VersionValue, which updateDevice sets.
            updateDevice(device.byConfig);
            loadComboBoxData();

            // The WiFi and audio profile objects are cloned through their own copy constructors
            // when present and left null otherwise, so the copy never shares them with the source.
            if (device.WiFiInterface != null)
            {
                wiFi = new IP7WiFiInterface(device.WiFiInterface);
            }
            if (device.audioProfile != null)
            {
                this.audioProfile = new IP7AudioProfile(device.AudioProfile);
            }
        }

        /// <summary>
        /// Throws from updateDevice when the packet's length does not match the length its version
        /// bytes imply. The new object starts read-only.
        /// </summary>
        public IP7DeviceInterface(Info classInfo, byte[] config)
        {
            this.classInfo = classInfo;
            updateDevice(config);
            loadComboBoxData();
        }

        /// <summary>
        /// Returns the editable clone used for changes; the original stays read-only. The clone's
        /// WiFi and audio profile objects are unlocked here by clearing their own bReadOnly fields,
        /// because the copy constructor leaves them locked.
        /// </summary>
        public IP7DeviceInterface MakeCopy()
        {
            IP7DeviceInterface copy = new IP7DeviceInterface(this);

            if (copy.wiFi != null)
            {
                copy.wiFi.bReadOnly = false;
            }
            if (copy.audioProfile != null)
            {
                copy.audioProfile.bReadOnly = false;
            }

            copy.bReadOnly = false;
            return copy;
        }

        /// <summary>
        /// Serializes the current fields and returns true without sending when the bytes equal
        /// byConfig. Otherwise it sends the same packet twice: a broadcast through Adapter.SendTo
        /// over classInfo.Adapters, then a unicast from the best adapter. Only the unicast result
        /// decides the return value.
        /// </summary>
        public bool Save()
        {
            if (bReadOnly == true)
                throw new Exception(IP7ReadOnlyMessage);

            byte[] configArray = SaveToArray();

            // StructuralEqualityComparer compares element by element, so an unedited object counts
            // as unchanged even though SaveToArray produced a new array.
            if (System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(byConfig, configArray))
                return true;

            PacketUtils.displayDifferences(classInfo, byConfig, configArray);

            // Built from sIPaddress as it is now. If a static address was just changed, the
            // unicast goes to the new address rather than the one the device was found at.
            IPEndPoint remote = new IPEndPoint(IPAddress.Parse(sIPaddress), 1459);

            // Packet layout is the four ASCII bytes "SETT" followed by the whole record. For a
            // 1024-byte record the packet is 1028 bytes.
            byte[] packet = new byte[configArray.Length + 4];
            Buffer.BlockCopy(Encoding.ASCII.GetBytes("SETT"), 0, packet, 0, 4);
            Buffer.BlockCopy(configArray, 0, packet, 4, configArray.Length);

            IPEndPoint target = new IPEndPoint(IPAddress.Broadcast, 1459);
            Adapter.SendTo(classInfo.Adapters, packet, packet.Length, target);

            // True only when the unicast send reports the full packet length sent; the broadcast's
            // outcome is not checked.
            return (Adapter.SendFromBestAdapter(classInfo, packet, remote) == packet.Length);
        }

        /// <summary>
        /// Replaces any previous profile with one parsed from the packet. There is no read-only
        /// check, and nothing is kept from the old profile object.
        /// </summary>
        public void updateAudioProfile(byte[] packet)
        {
            audioProfile = new IP7AudioProfile(packet);
        }

        /// <summary>
        /// A settings report replaces the WiFi interface with no read-only check, and isWiFiDevice
        /// becomes true from here on. An access point report (266 bytes) goes to the WiFi
        /// interface already kept, which keeps its settings.
        /// </summary>
        public void updateWiFi(byte[] packet)
        {
            // 266 is the length isValidWifiPacket accepts for packet type 1. Any other length,
            // including the 522-byte type 0, builds a fresh WiFi interface.
            if (packet.Length == 266)
            {
                // When no WiFi interface exists yet, a 266-byte packet is ignored.
                if (wiFi != null)
                    wiFi.updateDevice(packet);
                return;
            }
            wiFi =new IP7WiFiInterface(packet);
        }

        /// <summary>
        /// Unpacks a record into the fields, block by block in offset order, returning early once
        /// the record ends. Addresses are read with getUInt32 and converted by IPAddress. Most
        /// ports go through ntohs. Strings use ArrayToString with a fixed slot width. The
        /// constructors call it first, and so does nothing else shown.
        /// </summary>
        public void updateDevice(byte[] config)
        {
            // The packet length must exactly match the size FindIminSize derives from the version
            // bytes at 40 and 41, or this throws. Because of that, each later "config.Length"
            // check works as a version gate: a 117-byte packet stops at the DNS block, 144 before
            // the I/O board config at 144, 192 before SIP, 512 before the STUN block, and 1024
            // reads everything.
            int desiredLen = FindIminSize(config);

            // FindIminSize returns zero only when the record is shorter than 42 bytes, too short
            // to hold the version bytes.
            if (desiredLen == 0)
                throw new Exception(string.Format("FindIminSize could not determine configuration size"));

            if (desiredLen != config.Length)
                throw new Exception(string.Format("updateDevice: udp packet was {0} bytes rather than expected {1} bytes for this version", config.Length, desiredLen));
            
            // byConfig gets its own copy, so later changes to the caller's array do not leak into
            // SaveToArray or Save's comparison.
            byConfig = new byte[desiredLen];

            Buffer.BlockCopy(config, 0, byConfig, 0, config.Length);

            nConfigType = config[6];

            // The MAC is read from offset 0. The config type byte follows at offset 6.
            mac = new MacAddress(config, 0);

            // IP address, subnet mask and gateway take four bytes each at offsets 7, 11 and 15.
            // SaveToArray writes them back to the same offsets with GetAddressBytes.
            address = PacketUtils.getUInt32(config, 7);
            ipAddr = new IPAddress(address);
            sIPaddress = ipAddr.ToString();

            address = PacketUtils.getUInt32(config, 11);
            ipAddr = new IPAddress(address);
            sSubnetmask = ipAddr.ToString();

            address = PacketUtils.getUInt32(config, 15);
            ipAddr = new IPAddress(address);
            sGatewayAddress = ipAddr.ToString();

            // The server port at offsets 19-20 and the peer port at 25-26 are converted to host
            // order; SaveToArray reverses this.
            IPport = PacketUtils.ntohs(PacketUtils.getUInt16(config, 19));

            address = PacketUtils.getUInt32(config, 21);
            ipAddr = new IPAddress(address);
            sPeerAddress = ipAddr.ToString();

            PeerPort = PacketUtils.ntohs(PacketUtils.getUInt16(config, 25));

            // The shifts are done as int and then cast. With byte 40 = 7 and byte 41 = 1 this
            // gives 0x07010000 before the lower version bytes are added.
            dwDeviceVersion = (uint)(config[40] << 24) + (uint)(config[41] << 16);

            // Byte 115 supplies the third version part. A 44-byte record has no byte 115, so its
            // third part stays 0.
            if (config.Length > 115)
            {
                dwDeviceVersion += (uint)(config[115] << 8);
            }

            // Any nonzero byte at offset 42 means DHCP; SaveToArray writes back exactly 1 or 0.
            bDHCP = (config[42] != 0);

            // Device name is a 48-byte slot at offsets 46-93.
            sDeviceName = PacketUtils.ArrayToString(config, 46, 48);

            // Three fail-forward pairs start at offsets 94, 100 and 106, each four address bytes
            // followed by a two-byte port.
            address = PacketUtils.getUInt32(config, 94);
            ipAddr = new IPAddress(address);
            sFF1IPaddress = ipAddr.ToString();

            FF1port = PacketUtils.ntohs(PacketUtils.getUInt16(config, 98));

            address = PacketUtils.getUInt32(config, 100);
            ipAddr = new IPAddress(address);
            sFF2IPaddress = ipAddr.ToString();

            FF2port = PacketUtils.ntohs(PacketUtils.getUInt16(config, 104));

            address = PacketUtils.getUInt32(config, 106);
            ipAddr = new IPAddress(address);
            sFF3IPaddress = ipAddr.ToString();

            FF3port = PacketUtils.ntohs(PacketUtils.getUInt16(config, 110));

            if (config.Length < 112)
                return;

            // Intercom options at offsets 112-113 are kept in the order getUInt16 returns and
            // written back the same way, with no ntohs on either side.
            nIntercomOptions = PacketUtils.getUInt16(config, 112);
            nDoorSeconds = config[114];

            if(config.Length <= 117)
                return;

            // DNS address at offsets 117-120, with the volume byte right after it at 121.
            address = PacketUtils.getUInt32(config, 117);
            ipAddr = new IPAddress(address);
            sDnsAddress = ipAddr.ToString();

            nVolume = config[121];

            if(config.Length < 122)
                return;

            // Fix for 1.3.0.0 through 1.3.0.3
            dwDeviceVersion += config[122];

            // Debug multicast flag at offset 123 and debug address at 124-127.
            bDebugMulticast = (config[123] != 0);

            address = PacketUtils.getUInt32(config, 124);
            ipAddr = new IPAddress(address);
            sDebugAddress = ipAddr.ToString();

            // IGMPv3 flag at offset 128 and default microphone at 129, followed by the music
            // address at 130-133 and its port at 134-135.
            bIGMPv3 = (config[128] != 0);

            defaultMicrophone = config[129];

            address = PacketUtils.getUInt32(config, 130);
            ipAddr = new IPAddress(address);
            sMusicIpAddress = ipAddr.ToString();

            MusicIpPort = PacketUtils.ntohs(PacketUtils.getUInt16(config, 134));

            if(config.Length < 137)
                return;

            // The NIC options word is assembled from two bytes. For example, 0x48 at offset 116
            // and 0x0C at offset 137 give 0x0C48.
            nNicOptions = config[116];
            nNicOptions += (ushort)(config[137] << 8);
            // Board type at offset 136. It is exposed read-only, never written back, and decides
            // isMzcDevice.
            nBoardType = config[136];

            if(config.Length < 139)
                return;

            // Only the low half of the blind options comes from offsets 139-140 here; the high
            // half is OR-ed in later from offset 172 when the record has it.
            nIntercomOptionsBlind = PacketUtils.getUInt16(config, 139);

            // AGC microphone level at offset 141, then the two external board type bytes at
            // 142-143.
            nAgcMicLevel = config[141];


            byExtI2CioTypes = new byte[2];
            Buffer.BlockCopy(config, 142, byExtI2CioTypes, 0, 2);

            // A 144-byte record ends here.
            if(config.Length <= 144)
                return;

            // Board config bytes at offsets 144-145 and four serial bytes at 146-149 exist only in
            // records longer than 144 bytes, so on 144-byte records these arrays stay null.
            byExtI2CioConfig = new byte[2];
            Buffer.BlockCopy(config, 144, byExtI2CioConfig, 0, 2);

            byExtI2Cserial = new byte[4];
            Buffer.BlockCopy(config, 146, byExtI2Cserial, 0, 4);

            // Fixed RTP port at offsets 150-151, read without byte swapping, then a 16-byte
            // password slot at 152-167.
            nFixedRtpPort = PacketUtils.getUInt16(config, 150);
            sPassword = PacketUtils.ArrayToString(config, 152, 16);

            // Three one-byte settings at offsets 168, 169 and 170: attempts before fail-forward,
            // recording warning duration and the delay between warnings.
            nAttemptsBeforeFailForward = config[168];
            nRecordingWarningDuration = config[169];
            nRecordingWarningDelayBetween = config[170];

            // One byte at offset 171. The matching option list offers values 0 to 3.
            nBGMusicRate = config[171];

            if(config.Length < 172)
                return;

            //Fix for 1.3.0.0 through 1.3.0.3
            nIntercomOptionsBlind |= (uint)(PacketUtils.getUInt16(config, 172) << 16);

            // Ambient noise port at offsets 176-177, read without ntohs, then level at 178 and
            // sensitivity at 179.
            nAmbientNoisePort = PacketUtils.getUInt16(config, 176);

            nAmbientNoiseLevel = config[178];
            nAmbientNoiseSensitivity = config[179];

            if(config.Length <= 192)
                return;

            // SIP options start at offset 192. Then come a 48-byte registrar at 194 with its port
            // at 242, a 48-byte server at 244, and ports at 292, 294 and 296; none of these ports
            // are byte-swapped.
            nSipOptions = PacketUtils.getUInt16(config, 192);
            sSipRegistrar = PacketUtils.ArrayToString(config, 194, 48);

            nSipRegistrarPort = PacketUtils.getUInt16(config, 242);
            sSipServer = PacketUtils.ArrayToString(config, 244, 48);

            nSipServerPort = PacketUtils.getUInt16(config, 292);
            nSipLocalPort = PacketUtils.getUInt16(config, 294);
            nRtpLocalPort = PacketUtils.getUInt16(config, 296);

            // Extension, password and out-dial extension are three 16-byte slots at offsets 298,
            // 314 and 330. Longer values continue in overflow areas read further down.
            sSipExtension = PacketUtils.ArrayToString(config, 298, 16);
            sSipPassword = PacketUtils.ArrayToString(config, 314, 16);
            sSipOutdialExtension = PacketUtils.ArrayToString(config, 330, 16);

            if (config.Length < 314)
                return;

            // The second registrar and server mirror the first pair, with names at offsets 346 and
            // 396 and ports at 394 and 444.
            sSipRegistrar2 = PacketUtils.ArrayToString(config, 346, 48);
            nSipRegistrarPort2 = PacketUtils.getUInt16(config, 394);

            sSipServer2 = PacketUtils.ArrayToString(config, 396, 48);
            nSipServerPort2 = PacketUtils.getUInt16(config, 444);

            // Open-door code is a 4-byte slot at offset 446, followed by a one-byte timeout at
            // 450.
            sSipOpenDoor = PacketUtils.ArrayToString(config, 446, 4);
            nSipTimeout = config[450];

            // Keep-alive and register retry bytes sit at offsets 499 and 500. They come after the
            // authentication name at 451-466 and the out-dial overflow at 467-498.
            nSipKeepAlivePeriod = config[499];
            nSipRegisterRetryTimeout = config[500];

            sSipAuthenticationName = PacketUtils.ArrayToString(config, 451, 16);

            if (config.Length < 544)
                return;

            //Fix for 1.4.0.1 through 1.4.0.8
            if (sSipExtension.Length == 16)
                sSipExtension += PacketUtils.ArrayToString(config, 512, 32);
            // Each string whose 16-byte slot came back full is extended from a 32-byte overflow
            // area: extension from 512, password from 544, out-dial from 467 and authentication
            // name from 576. This gives up to 48 characters; for example, a 20-character password
            // is 16 bytes at 314 plus 4 at 544.
            if (sSipPassword.Length == 16)
                sSipPassword += PacketUtils.ArrayToString(config, 544, 32);

            if (config.Length < 664)
                return;

            //Fix for 1.4.0.1 through 1.4.0.8
            if (sSipOutdialExtension.Length == 16)
                sSipOutdialExtension += PacketUtils.ArrayToString(config, 467, 32);
            if (sSipAuthenticationName.Length == 16)
                sSipAuthenticationName += PacketUtils.ArrayToString(config, 576, 32);

            // STUN server is a 48-byte slot at offset 608 with its port at 656. The status byte at
            // 658 and the external address at 659-662 are decoded, but SaveToArray leaves those
            // bytes as they were.
            sSipStunServer = PacketUtils.ArrayToString(config, 608, 48);
            nSipStunServerPort = PacketUtils.getUInt16(config, 656);
            nSipStunServerStatus = config[658];
            
            address = PacketUtils.getUInt32(config, 659);
            ipAddr = new IPAddress(address);
            sExternalAddress = ipAddr.ToString();

            // MZC options (761-762) and MZC version (763-764) are read here, along with the zone
            // count at 663. Only the version goes through ntohs.
            nDeviceMZCOptions = PacketUtils.getUInt16(config, 761);
            nMZCVersion = PacketUtils.ntohs(PacketUtils.getUInt16(config, 763));
            nMzcZoneCount = config[663];

            if (config.Length < 760)
                return;

            // Zones-specified byte at offset 760, directly after the zone table.
            nMzcZonesSpecified = config[760];
            byMzcZones = new byte[8][];

            // Group i starts at 664 + i × 12, so group 7 covers offsets 748 to 759.
            for (int i=0; i<8; i++)
            {
                byMzcZones[i] = new byte[12];
                Buffer.BlockCopy(config, 664 + (i * 12), byMzcZones[i], 0, 12);
            }
        }

        /// <summary>
        /// Starts from a copy of byConfig and overwrites only the fields this class owns, so
        /// unknown bytes pass through unchanged. It returns early at length thresholds that mirror
        /// updateDevice's, writing a block only when the record has room for it. Address text is
        /// parsed with IPAddress.Parse, which throws on malformed or null input. Strings go through
        /// PacketUtils.SaveString into fixed-width slots.
        /// </summary>
        internal byte[] SaveToArray()
        {
            int i;
            byte[] newConfig = new byte[byConfig.Length];

            Buffer.BlockCopy(byConfig, 0, newConfig, 0, byConfig.Length);

            PacketUtils.SaveString(this.sDeviceName, newConfig, 46, 48);

            // Only the low byte of ConfigType is stored, so values above 255 are truncated.
            newConfig[6] = (byte)ConfigType;

            Buffer.BlockCopy(IPAddress.Parse(this.sIPaddress).GetAddressBytes(), 0, newConfig, 7, 4);
            Buffer.BlockCopy(IPAddress.Parse(this.sSubnetmask).GetAddressBytes(), 0, newConfig, 11, 4);
            Buffer.BlockCopy(IPAddress.Parse(this.sGatewayAddress).GetAddressBytes(), 0, newConfig, 15, 4);

            // As with the standard ntohs, applying it a second time gives back the byte order the
            // port was read in, so an unedited port round-trips unchanged.
            PacketUtils.setUInt16(newConfig, 19, PacketUtils.ntohs(this.IPport));

            Buffer.BlockCopy(IPAddress.Parse(this.sPeerAddress).GetAddressBytes(), 0, newConfig, 21, 4);
            PacketUtils.setUInt16(newConfig, 25, PacketUtils.ntohs(this.PeerPort));

            // DHCP is normalized to exactly 1 or 0.
            newConfig[42] = (byte)(this.bDHCP == true ? 1 : 0);

            Buffer.BlockCopy(IPAddress.Parse(this.sFF1IPaddress).GetAddressBytes(), 0, newConfig, 94, 4);
            PacketUtils.setUInt16(newConfig, 98, PacketUtils.ntohs(this.FF1port));

            Buffer.BlockCopy(IPAddress.Parse(this.sFF2IPaddress).GetAddressBytes(), 0, newConfig, 100, 4);
            PacketUtils.setUInt16(newConfig, 104, PacketUtils.ntohs(this.FF2port));

            Buffer.BlockCopy(IPAddress.Parse(this.sFF3IPaddress).GetAddressBytes(), 0, newConfig, 106, 4);
            PacketUtils.setUInt16(newConfig, 110, PacketUtils.ntohs(this.FF3port));

            // DoorSeconds is a ushort but only its low byte is stored at offset 114; for example,
            // 300 would be saved as 44.
            PacketUtils.setUInt16(newConfig, 112, nIntercomOptions );
            newConfig[114] = (byte)this.nDoorSeconds;

            if (newConfig.Length <= 117)
                return newConfig;

            // Goes through the DnsAddress property, which returns the same field the setter guards
            // with the DHCP check.
            Buffer.BlockCopy(IPAddress.Parse(this.DnsAddress).GetAddressBytes(), 0, newConfig, 117, 4);
            newConfig[121] = (byte)this.nVolume;

            if (newConfig.Length < 122)
                return newConfig;

            // Byte 122, the low version byte, is not written, so the record keeps whatever the
            // device sent there.
            newConfig[123] = (byte)(this.bDebugMulticast == true ? 1 : 0);
            Buffer.BlockCopy(IPAddress.Parse(this.DebugAddress).GetAddressBytes(), 0, newConfig, 124, 4);

            newConfig[128] = (byte)(this.bIGMPv3 == true ? 1 : 0);
            newConfig[129] = (byte)this.defaultMicrophone;

            Buffer.BlockCopy(IPAddress.Parse(this.sMusicIpAddress).GetAddressBytes(), 0, newConfig, 130, 4);
            PacketUtils.setUInt16(newConfig, 134, PacketUtils.ntohs(this.MusicIpPort));

            if(newConfig.Length < 137)
                return newConfig;

            // NIC options are split back into byte 116 (low) and byte 137 (high). Bits above 15
            // are dropped.
            newConfig[116] = (byte)(this.nNicOptions & 0xFF);
            newConfig[137] = (byte)((this.nNicOptions >> 8) & 0xFF);

            if(newConfig.Length < 139)
                return newConfig;

            // The low half of the blind options goes to offsets 139-140. The high half is written
            // to 172 only when the record reaches that far.
            PacketUtils.setUInt16(newConfig, 139, (ushort)(this.nIntercomOptionsBlind & 0xFFFF));

            newConfig[141] = (byte)this.nAgcMicLevel;

            // The type bytes are written back as they are; setExternalIOBoardType edits this array
            // in place beforehand.
            Buffer.BlockCopy(byExtI2CioTypes, 0, newConfig, 142, 2);

            if (newConfig.Length <= 144)
                return newConfig;

            // Board config bytes are written back unchanged, since no setter edits
            // byExtI2CioConfig. The serial bytes carry whatever the serial setters changed.
            Buffer.BlockCopy(byExtI2CioConfig, 0, newConfig, 144, 2);
            Buffer.BlockCopy(byExtI2Cserial, 0, newConfig, 146, 4);
            
            // FixedRtpPort is a uint but only its low 16 bits are stored.
            PacketUtils.setUInt16(newConfig, 150, (ushort)this.nFixedRtpPort );
            // Uses the Password property, which returns sPassword, into a 16-byte slot.
            PacketUtils.SaveString(Password, newConfig, 152, 16);
            
            newConfig[168] = (byte)this.nAttemptsBeforeFailForward;
            newConfig[169] = (byte)this.nRecordingWarningDuration;
            newConfig[170] = (byte)this.nRecordingWarningDelayBetween;

            newConfig[171] = (byte)this.nBGMusicRate;

            if(newConfig.Length < 172)
                return newConfig;

            // The high half of the blind options is stored at offsets 172-173 to match how
            // updateDevice rebuilt it.
            PacketUtils.setUInt16(newConfig, 172, (ushort)(this.nIntercomOptionsBlind >> 16));

            // Ambient noise port, level and sensitivity are written without byte swapping; level
            // and sensitivity are cut to one byte.
            PacketUtils.setUInt16(newConfig, 176, this.AmbientNoisePort);
            newConfig[178] = (byte)this.AmbientNoiseLevel;
            newConfig[179] = (byte)this.AmbientNoiseSensitivity;

            if(newConfig.Length <= 192)
                return newConfig;

            // The SIP block mirrors updateDevice's layout. Ports are stored with setUInt16 and no
            // ntohs, so they round-trip as read.
            PacketUtils.setUInt16(newConfig, 192, this.nSipOptions);            
            PacketUtils.SaveString(this.sSipRegistrar, newConfig, 194, 48);

            PacketUtils.setUInt16(newConfig, 242, this.nSipRegistrarPort);
            PacketUtils.SaveString(this.sSipServer, newConfig, 244, 48);
            
            PacketUtils.setUInt16(newConfig, 292, this.nSipServerPort);
            PacketUtils.setUInt16(newConfig, 294, this.SipLocalPort);
            PacketUtils.setUInt16(newConfig, 296, this.RtpLocalPort);

            if (newConfig.Length < 314)
                return newConfig;

            // Only the first 16 characters of each long string fit in these slots; the remainder
            // goes to the overflow areas further down on large enough records.
            PacketUtils.SaveString(this.SipExtension, newConfig, 298, 16);
            PacketUtils.SaveString(this.SipPassword, newConfig, 314, 16);
            PacketUtils.SaveString(this.SipOutdialExtension, newConfig, 330, 16);


            PacketUtils.SaveString(this.SipRegistrar2, newConfig, 346, 48);
            PacketUtils.setUInt16(newConfig, 394, this.nSipRegistrarPort2);

            PacketUtils.SaveString(this.SipServer2, newConfig, 396, 48);
            PacketUtils.setUInt16(newConfig, 444, this.nSipServerPort2);

            PacketUtils.SaveString(this.sSipOpenDoor, newConfig, 446, 4);
            newConfig[450] = (byte)nSipTimeout;

            // Keep-alive and retry values are truncated to one byte each at offsets 499 and 500.
            newConfig[499] = (byte)nSipKeepAlivePeriod;
            newConfig[500] = (byte)nSipRegisterRetryTimeout;
            
            PacketUtils.SaveString(this.sSipAuthenticationName, newConfig, 451, 16);
            
            // A 512-byte record stops here, so overflow text, the STUN settings and MZC data are
            // written only on 1024-byte records.
            if (newConfig.Length < 576)
                return newConfig;

            // SaveRestOfString writes the part after the first 16 characters into each 32-byte
            // overflow area, the reverse of the appending in updateDevice.
            PacketUtils.SaveRestOfString(this.sSipAuthenticationName, 16, newConfig, 576, 32);
            PacketUtils.SaveRestOfString(this.sSipExtension, 16, newConfig, 512, 32);
            PacketUtils.SaveRestOfString(this.sSipPassword, 16, newConfig, 544, 32);
            PacketUtils.SaveRestOfString(this.sSipOutdialExtension, 16, newConfig, 467, 32);

            // STUN server name and port are written; the status byte and external address that
            // follow are left untouched.
            PacketUtils.SaveString(this.sSipStunServer, newConfig, 608, 48);
            PacketUtils.setUInt16(newConfig, 656, nSipStunServerPort);

            if (newConfig.Length < 760)
                return newConfig;

            // Zones-specified and MZC options are written, but the zone count at 663 and the MZC
            // version at 763 are not.
            newConfig[760] = (byte)nMzcZonesSpecified;
            PacketUtils.setUInt16(newConfig, 761, nDeviceMZCOptions);

            // Each of the eight entries must be an array of at least 12 bytes. MzcZones and
            // setMzcZone replace entries directly, with no length check on them.
            for (i = 0; i < 8; i++)
            {
                Buffer.BlockCopy(byMzcZones[i], 0, newConfig, 664 + (i * 12), 12);
            }

            return newConfig;
        }

        /// <summary>
        /// Appends to the lists without clearing them, so each call adds another full set. Both
        /// constructors call it once, after updateDevice has set the version.
        /// </summary>
        internal void loadComboBoxData()
        {

            loadDeviceTypesComboBoxData();
            loadRelayTypesComboBoxData();
            loadSensorTypesComboBoxData();
            loadAudioInputTypesComboBoxData();
            loadAmbientNoiseTypesComboBoxData();
            loadAmbientNoiseLevelsComboBoxData();
            loadAmbientNoiseSensitivitiesComboBoxData();
            loadBackGroundMusicRateTypesComboBoxData();
            loadMicTypesComboBoxData();
        }

        /// <summary>
        /// Device role options with values 0 to 3.
        /// </summary>
        internal void loadDeviceTypesComboBoxData()
        {
            deviceTypes.Add(new ComboBoxData("Client", 0));
            deviceTypes.Add(new ComboBoxData("Server-Peer (Direct Mode)", 1));
            deviceTypes.Add(new ComboBoxData("SIP Stand-alone", 2));
            deviceTypes.Add(new ComboBoxData("Audio Injector", 3));
        }

        internal void loadRelayTypesComboBoxData()
        {
            relayTypes.Add(new ComboBoxData("Factory Defaults", 0));
            relayTypes.Add(new ComboBoxData("Door / Relay Output", 1));
            relayTypes.Add(new ComboBoxData("Logic Input", 2));
            relayTypes.Add(new ComboBoxData("Activate On...", 3));
            relayTypes.Add(new ComboBoxData("Activate On PTT", 4));
            
            if (this.VersionValue > 0x06030200)
            {
                relayTypes.Add(new ComboBoxData("Activate On Server Sensor", 5));
            }

            // Removal goes by position, so it must follow all the Add calls. Afterwards positions
            // no longer equal values: value 3 sits at position 2.
            if (this.VersionValue > 0x05000000)
            {
                // Remove "Logic Input"
                relayTypes.RemoveAt(2);
            }
        }

        internal void loadSensorTypesComboBoxData()
        {
            // Four sensor modes with values 0 to 3, the same list for every version.
            sensorTypes.Add(new ComboBoxData("Activate when grounded(Door)", 0));
            sensorTypes.Add(new ComboBoxData("Activate when open to ground(Door)", 1));
            sensorTypes.Add(new ComboBoxData("Activate when grouned(Custom)", 2));
            sensorTypes.Add(new ComboBoxData("Activate when open to ground(Custom)", 3));
        }

        internal void loadAudioInputTypesComboBoxData()
        {
            audioInputTypes.Add(new ComboBoxData("Microphone", 0));
            audioInputTypes.Add(new ComboBoxData("Line in", 1));
            if (VersionValue >= 100860160)
                audioInputTypes.Add(new ComboBoxData("Line-In Idle Audio", 2));
        }

        internal void loadAmbientNoiseTypesComboBoxData()
        {
            // Three options, values 0 to 2.
            ambientNoiseTypes.Add(new ComboBoxData("No ALC", 0));
            ambientNoiseTypes.Add(new ComboBoxData("ALC Detector", 1));
            ambientNoiseTypes.Add(new ComboBoxData("ALC Enabled", 2));
        }

        internal void loadAmbientNoiseLevelsComboBoxData()
        {
            // Entries take a third number beside the index: 0, 15, 45 and 75 for indexes 0 to 3.
            ambientNoiseLevels.Add(new ComboBoxData("Quiet", 0,  0));
            ambientNoiseLevels.Add(new ComboBoxData("Mall", 1,  15));
            ambientNoiseLevels.Add(new ComboBoxData("highway", 2,  45));
            ambientNoiseLevels.Add(new ComboBoxData("Jet", 3, 75));
        }

        internal void loadAmbientNoiseSensitivitiesComboBoxData()
        {
            // Entries pair indexes 0 to 2 with the numbers 10, 32 and 63.
            ambientNoiseSensitivities.Add(new ComboBoxData("Low", 0,  10));
            ambientNoiseSensitivities.Add(new ComboBoxData("Medium", 1,  32));
            ambientNoiseSensitivities.Add(new ComboBoxData("High", 2,  63));
        }

        internal void loadBackGroundMusicRateTypesComboBoxData()
        {
            // The labels are rates, and the stored values are the indexes 0 to 3, not the rates
            // themselves.
            backGroundMusicRateTypes.Add(new ComboBoxData("8000", 0));
            backGroundMusicRateTypes.Add(new ComboBoxData("11025", 1));
            backGroundMusicRateTypes.Add(new ComboBoxData("16000", 2));
            backGroundMusicRateTypes.Add(new ComboBoxData("22050", 3));
        }

        internal void loadMicTypesComboBoxData()
        {
            // Two microphone codings; the third numbers are 0 and 7.
            micTypes.Add(new ComboBoxData("PCM", 0, 0));
            micTypes.Add(new ComboBoxData("uLaw", 1, 7));
        }
        
        /// <summary>
        /// Maps the major version at byte 40 and the minor at byte 41 to the record length
        /// updateDevice requires. Tests run top to bottom and the first match wins. Examples: 3.66
        /// gives 117, 3.67 gives 44, 3.65 falls through to 42, 5.2 gives 144 but 5.3 gives 192, 7.0
        /// gives 512 and 7.1 gives 1024.
        /// </summary>
        internal static int FindIminSize(byte[] config)
        {
            // Zero signals that the version bytes are missing; updateDevice throws on it.
            if (config.Length < 42)
                return 0;

            if (config[40] == 3 && (config[41] == 66 || config[41] >= 68))
                return 117;

            if (config[40] == 3 && (config[41] == 4 || config[41] == 67))
                return 44;

            if (config[40] == 4)
                return 144;

            if(config[40] == 5 && config[41] > 2)
                return 192;

            if (config[40] == 5)
                return 144;

            if(config[40] == 6)
                return 512;

            if(config[40] == 7 && config[41] == 0)
                return 512;

            if(config[40] == 7)
                return 1024;

            if(config[40] == 8)
                return 1024;

            // Fallback for any major version not listed above, such as 2 or 9.
            return 42;
        }

        /// <summary>
        /// Accepts a packet only if MacAddress.isValidMac passes and the packet's version implies
        /// at least 117 bytes, which rejects the 42- and 44-byte versions. It does not compare the
        /// actual length with the implied one; updateDevice does that.
        /// </summary>
        public static bool isValidPacket(byte[] packet)
        {
            if (MacAddress.isValidMac(packet) == false)
                return false;

            if(FindIminSize(packet) < 117)
                return false;
            
            return true;
        }

        /// <summary>
        /// Decodes the packet only to learn its MAC, then searches classInfo.Devices under
        /// oLockDevices for an IP7 device with the same MAC. It returns that existing entry or
        /// null. Throws like the constructor when the packet length does not fit its version.
        /// </summary>
        public static DeviceInterface findDevice(byte[] packet, Info classInfo)
        {
            IP7DeviceInterface deviceIn = new IP7DeviceInterface(classInfo, packet);

            lock (classInfo.oLockDevices)
            {
                foreach (DeviceInterface device in classInfo.Devices)
                {
                    // MACs are compared by their string form from MacAddress.ToString.
                    if (device.isIP7Device == true && device.IP7.Mac.ToString() == deviceIn.Mac.ToString())
                    {
                        return device;
                    }
                }
            }

            return null;
        }

        #region External accessors
        public bool isReadOnly {
            get {
                return bReadOnly;
            }
        }

        public IP7WiFiInterface WiFiInterface {
            get {
                return wiFi;
            }
        }

        public bool isWiFiDevice {
            get {
                return (wiFi != null);
            }
        }

        /// <summary>
        /// After the MAC check, reads a 32-bit packet type at offset 6. Type 0 is valid only at 522
        /// bytes and type 1 only at 266 bytes; any other type throws. A packet shorter than 10
        /// bytes throws only if it first passes the MAC check.
        /// </summary>
        public static bool isValidWifiPacket(byte[] packet)
        {
            if (MacAddress.isValidMac(packet) == false)
                return false;

            if (packet.Length < 10)
                throw new Exception(string.Format("IP7DeviceInterface: isValidWifiPacket: Invalid packet received of {0} bytes, must be larger than {1} bytes to determine validity", packet.Length, 10));

            uint nRetPacketType = PacketUtils.getUInt32(packet, 6);

            if (nRetPacketType == 0)
                return (packet.Length == 522);

            if (nRetPacketType == 1)
                return (packet.Length == 266);

            throw new Exception(string.Format("IP7DeviceInterface: isValidWifiPacket: Invalid packet received of {0} bytes, type {1} unknown", packet.Length, nRetPacketType));
        }


        #region Nic
        // Not changeable
        public string Mac
        {
            // No setter, since the MAC identifies the device in findDevice.
            get
            {
                return mac.ToString();
            }
        }

        /// <summary>
        /// Only the low byte is kept at offset 6 when saving.
        /// </summary>
        public uint ConfigType
        {
            get
            {
                return nConfigType;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                nConfigType = value;
            }
        }

        #endregion Nic

        #region Client
        /// <summary>
        /// Device role options for ConfigType, values 0 to 3.
        /// </summary>
        public List<ComboBoxData> DeviceTypeDataSource { get { return (deviceTypes); } }

        /// <summary>
        /// Saved into a 48-byte slot at offset 46.
        /// </summary>
        public string Name
        {
            get
            {
                return sDeviceName;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                sDeviceName = value;
            }
        }

        public string LocalIpAddress
        {
            get
            {
                return this.sIPaddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                // The DHCP test uses isDHCP's value at the time of the set, so clear isDHCP first
                // when switching to static addressing.
                if (isDHCP)
                    throw new Exception(IP7StaticAddressMessage);

                this.sIPaddress = value;
            }
        }

        public string LocalSubnetMask
        {
            get
            {
                return this.sSubnetmask;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isDHCP)
                    throw new Exception(IP7StaticAddressMessage);

                sSubnetmask = value;
            }
        }

        public string LocalGatewayAddress
        {
            get
            {
                return this.sGatewayAddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isDHCP)
                    throw new Exception(IP7StaticAddressMessage);

                sGatewayAddress = value;
            }
        }

        /// <summary>
        /// Backed by the port at offsets 19-20, stored in host order.
        /// </summary>
        public ushort P2PServerPort
        {
            get
            {
                return this.IPport;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.IPport = value;
            }
        }

        /// <summary>
        /// Backed by the peer address at offset 21; no DHCP check applies.
        /// </summary>
        public string ServerAddress
        {
            get
            {
                return this.sPeerAddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.sPeerAddress = value;
            }
        }

        public ushort ServerPort
        {
            get
            {
                return this.PeerPort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.PeerPort = value;
            }
        }

        /// <summary>
        /// Unpacks dwDeviceVersion one byte at a time; for example, 0x07010305 prints as 7.1.3.5.
        /// </summary>
        public string Version
        {
            get
            {
                return string.Format("{0}.{1}.{2}.{3}", dwDeviceVersion >> 24, (dwDeviceVersion >> 16) & 0xFF, (dwDeviceVersion >> 8) & 0xFF, dwDeviceVersion & 0xFF);
            }
        }

        /// <summary>
        /// Callers compare this against packed constants such as 0x05000000 for 5.0.0.0.
        /// </summary>
        public uint VersionValue
        {
            get
            {
                return dwDeviceVersion;
            }
        }

        /// <summary>
        /// Turning DHCP on leaves the static address fields in place, and SaveToArray still writes
        /// them.
        /// </summary>
        public bool isDHCP
        {
            get
            {
                return this.bDHCP;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                this.bDHCP = value;
            }
        }

        /// <summary>
        /// The three fail-forward pairs map to the address and port slots at offsets 94, 100 and
        /// 106.
        /// </summary>
        public string FailForward1Address
        {
            get
            {
                return this.sFF1IPaddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.sFF1IPaddress = value;
            }
        }

        public ushort FailForward1Port
        {
            get
            {
                return this.FF1port;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.FF1port = value;
            }
        }
        public string FailForward2Address
        {
            get
            {
                return this.sFF2IPaddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.sFF2IPaddress = value;
            }
        }

        public ushort FailForward2Port
        {
            get
            {
                return this.FF2port;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.FF2port = value;
            }
        }
        public string FailForward3Address
        {
            get
            {
                return this.sFF3IPaddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.sFF3IPaddress = value;
            }
        }

        public ushort FailForward3Port
        {
            get
            {
                return this.FF3port;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.FF3port = value;
            }
        }

        /// <summary>
        /// Setting the whole word replaces every relay, sensor and server-peer flag property that
        /// reads nIntercomOptions.
        /// </summary>
        public ushort IntercomOptions
        {
            get
            {
                return this.nIntercomOptions;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nIntercomOptions = value;
            }
        }

        public ushort DoorSeconds
        {
            get
            {
                return this.nDoorSeconds;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nDoorSeconds = value;
            }
        }

        /// <summary>
        /// Guarded like the local address setters: refused while isDHCP is true.
        /// </summary>
        public string DnsAddress
        {
            get
            {
                return this.sDnsAddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isDHCP)
                    throw new Exception(IP7StaticAddressMessage);

                this.sDnsAddress = value;
            }
        }

        /// <summary>
        /// Stored as one byte at offset 121, so values above 255 are truncated.
        /// </summary>
        public uint Volume
        {
            get
            {
                return this.nVolume;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nVolume = value;
            }
        }

        /// <summary>
        /// Shares bDebugMulticast with isDebugEnabled.
        /// </summary>
        public bool DebugMulticast
        {
            get
            {
                return this.bDebugMulticast;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.bDebugMulticast = value;
            }
        }

        public string DebugAddress
        {
            get
            {
                return this.sDebugAddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.sDebugAddress = value;
            }
        }

        /// <summary>
        /// Shares bIGMPv3 with useIGMPv3.
        /// </summary>
        public bool IGMPv3
        {
            get
            {
                return this.bIGMPv3;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.bIGMPv3 = value;
            }
        }

        /// <summary>
        /// Stored as one byte at offset 129.
        /// </summary>
        public uint DefaultMicrophone
        {
            get
            {
                return defaultMicrophone;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.defaultMicrophone = value;
            }
        }

        public List<ComboBoxData> MicrophoneTypeDataSource { get { return (micTypes); } }

        public string MusicAddress
        {
            get
            {
                return this.sMusicIpAddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.sMusicIpAddress = value;
            }
        }

        public ushort MusicPort
        {
            get
            {
                return this.MusicIpPort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.MusicIpPort = value;
            }
        }

        /// <summary>
        /// Setting the whole word replaces every NIC flag property at once, such as isUseRtp
        /// (0x400) and hasHandset (0x800). Only the low 16 bits are saved.
        /// </summary>
        public uint NicOptions
        {
            get
            {
                return nNicOptions;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nNicOptions = value;
            }
        }

        /// <summary>
        /// Decoded from offset 136, with no setter and never written back.
        /// </summary>
        public uint BoardType
        {
            get
            {
                return nBoardType;
            }
        }

        /// <summary>
        /// Turns the board number into a name through classInfo.GetBoardName.
        /// </summary>
        public string BoardTypeString
        {
            get
            {
                return classInfo.GetBoardName(nBoardType);
            }
        }

        public uint AgcMicLevel
        {
            get
            {
                return nAgcMicLevel;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nAgcMicLevel = value;
            }
        }

        /// <summary>
        /// Whole 32-bit word. AutoReturnFromFailForward goes through this property, while the other
        /// blind flags change the field directly.
        /// </summary>
        public uint IntercomOptionsBlind
        {
            get
            {
                return nIntercomOptionsBlind;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nIntercomOptionsBlind = value;
            }
        }

        /// <summary>
        /// Only 16 bits are saved. isFixedRtpPort also requires this value to be nonzero.
        /// </summary>
        public uint FixedRtpPort
        {
            get
            {
                return this.nFixedRtpPort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nFixedRtpPort = value;
            }
        }

        /// <summary>
        /// Saved into a 16-byte slot at offset 152.
        /// </summary>
        public string Password
        {
            get
            {
                return this.sPassword;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.sPassword = value;
            }
        }

        public uint AttemptsBeforeFailForward
        {
            get
            {
                return this.nAttemptsBeforeFailForward;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nAttemptsBeforeFailForward = value;
            }
        }

        public uint RecordingWarningDuration
        {
            get
            {
                return this.nRecordingWarningDuration;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nRecordingWarningDuration = value;
            }
        }

        public uint RecordingWarningDelayBetween
        {
            get
            {
                return this.nRecordingWarningDelayBetween;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nRecordingWarningDelayBetween = value;
            }
        }

        /// <summary>
        /// Stored as one byte at offset 171.
        /// </summary>
        public uint BackGroundMusicRate
        {
            get
            {
                return this.nBGMusicRate;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nBGMusicRate = value;
            }
        }

        public List<ComboBoxData> BackGroundMusicRateDataSource { get { return (backGroundMusicRateTypes); } }

        /// <summary>
        /// Stored at offsets 176-177 without byte swapping.
        /// </summary>
        public ushort AmbientNoisePort
        {
            get
            {
                return this.nAmbientNoisePort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nAmbientNoisePort = value;
            }
        }

        public uint AmbientNoiseLevel
        {
            get
            {
                return this.nAmbientNoiseLevel;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nAmbientNoiseLevel = value;
            }
        }

        public uint AmbientNoiseSensitivity
        {
            get
            {
                return this.nAmbientNoiseSensitivity;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nAmbientNoiseSensitivity = value;
            }
        }

        /// <summary>
        /// Setting the whole word replaces isSipEnabled, isSipOutDialEnabled, isSipFullDuplex and
        /// isSipPeerToPeer together.
        /// </summary>
        public ushort SipOptions
        {
            get
            {
                return this.nSipOptions;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nSipOptions = value;
            }
        }

        /// <summary>
        /// Saved into a 48-byte slot at offset 194.
        /// </summary>
        public string SipRegistrar1
        {
            get
            {
                return sSipRegistrar;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipRegistrar = value;
            }
        }

        public ushort SipRegistrar1Port
        {
            get
            {
                return nSipRegistrarPort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipRegistrarPort = value;
            }
        }

        public string SipRegistrar2
        {
            get
            {
                return sSipRegistrar2;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipRegistrar2 = value;
            }
        }

        public ushort SipRegistrar2Port
        {
            get
            {
                return nSipRegistrarPort2;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipRegistrarPort2 = value;
            }
        }

        public string SipServer1
        {
            get
            {
                return sSipServer;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipServer = value;
            }
        }

        public ushort SipServer1Port
        {
            get
            {
                return nSipServerPort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipServerPort = value;
            }
        }

        public string SipServer2
        {
            get
            {
                return sSipServer2;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipServer2 = value;
            }
        }

        public ushort SipServer2Port
        {
            get
            {
                return nSipServerPort2;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipServerPort2 = value;
            }
        }

        public ushort SipLocalPort
        {
            get
            {
                return this.nSipLocalPort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                this.nSipLocalPort = value;
            }
        }

        public ushort RtpLocalPort
        {
            get
            {
                return nRtpLocalPort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nRtpLocalPort = value;
            }
        }

        /// <summary>
        /// Up to 48 characters survive a save on 1024-byte records: 16 in the main slot and 32 in
        /// the overflow at offset 512. On 512-byte records only the first 16 are kept.
        /// </summary>
        public string SipExtension
        {
            get
            {
                return sSipExtension;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipExtension = value;
            }
        }

        /// <summary>
        /// Splits like SipExtension, with its overflow at offset 544.
        /// </summary>
        public string SipPassword
        {
            get
            {
                return this.sSipPassword;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipPassword = value;
            }
        }

        /// <summary>
        /// Splits like SipExtension, with its overflow at offset 467.
        /// </summary>
        public string SipOutdialExtension
        {
            get
            {
                return sSipOutdialExtension;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipOutdialExtension = value;
            }
        }

        /// <summary>
        /// Saved into a 4-byte slot at offset 446.
        /// </summary>
        public string SipOpenDoorCode
        {
            get
            {
                return sSipOpenDoor;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipOpenDoor = value;
            }
        }

        /// <summary>
        /// Stored as one byte at offset 450.
        /// </summary>
        public uint SipTimeout
        {
            get
            {
                return nSipTimeout;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipTimeout = value;
            }
        }

        /// <summary>
        /// Main 16-byte slot at offset 451, overflow at 576.
        /// </summary>
        public string SipAuthenticationName
        {
            get
            {
                return sSipAuthenticationName;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipAuthenticationName = value;
            }
        }

        /// <summary>
        /// Saved into a 48-byte slot at offset 608 on 1024-byte records only.
        /// </summary>
        public string SipStunServer
        {
            get
            {
                return sSipStunServer;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sSipStunServer = value;
            }
        }

        public ushort SipStunServerPort
        {
            get
            {
                return nSipStunServerPort;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipStunServerPort = value;
            }
        }

        /// <summary>
        /// The setter changes only this object; SaveToArray does not write the status byte.
        /// </summary>
        public uint SipStunServerStatus
        {
            get
            {
                return nSipStunServerStatus;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipStunServerStatus = value;
            }
        }

        /// <summary>
        /// Like SipStunServerStatus, decoded from the record but not written back by SaveToArray.
        /// </summary>
        public string ExternalAddress
        {
            get
            {
                return sExternalAddress;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                sExternalAddress = value;
            }
        }

        /// <summary>
        /// Gates every MZC setter except isMzcEnabled, using the board type from offset 136.
        /// </summary>
        public bool isMzcDevice
        {
            get
            {
                return BoardType == (uint)BOARDTYPES.BOARDTYPE_MZC;
            }
        }
        /// <summary>
        /// Bit 0x02000000 lies in the high half of the blind options, which 117- and 144-byte
        /// records lack, so it persists only on longer records.
        /// </summary>
        public bool isMzcEnabled
        {
            get
            {
                return (IntercomOptionsBlind & 0x02000000u) != 0 ? true : false;
            }

            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                
                if(value == true)
                    this.nIntercomOptionsBlind |= (0x02000000u);
                else
                    this.nIntercomOptionsBlind &= ~(0x02000000u);
            }
        }

        /// <summary>
        /// The MZC bit properties below go through this setter, so they inherit its read-only and
        /// MZC checks.
        /// </summary>
        public ushort MzcOptions
        {
            get { return nDeviceMZCOptions; }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                nDeviceMZCOptions = value;
            }
        }

        /// <summary>
        /// Prints the high and low bytes of the MZC version; for example, 0x0203 shows as 2:3.
        /// </summary>
        public string MzcVersion
        {
            get { return string.Format("{0}:{1}", (nMZCVersion >> 8) & 0xff, nMZCVersion & 0xFF); }
        }

        /// <summary>
        /// Decoded from offset 663, read-only here and never written back.
        /// </summary>
        public uint MzcZoneCount
        {
            get { return nMzcZoneCount; }
        }

        public uint MzcZonesExpected
        {
            get { return nMzcZonesSpecified; }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                nMzcZonesSpecified = value;
            }
        }

        /// <summary>
        /// Checks only that the new outer array has as many groups as the current one, which is
        /// eight after decoding. The inner arrays are not checked here, though SaveToArray copies
        /// 12 bytes from each.
        /// </summary>
        public byte[][] MzcZones
        {
            get { return byMzcZones; }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value.Length != byMzcZones.Length)
                    throw new Exception(string.Format("New MzcZones array must be {0} bytes long", byMzcZones.Length));

                byMzcZones = value;
            }
        }

        /// <summary>
        /// Bit 0x04000000 in the high half of the blind options, next to the isMzcEnabled bit.
        /// </summary>
        public bool isMzcHandset
        {
            get
            {
                return (IntercomOptionsBlind & 0x04000000u) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.nIntercomOptionsBlind |= (0x04000000u);
                else
                    this.nIntercomOptionsBlind &= ~(0x04000000u);
            }
        }

        /// <summary>
        /// Clearing ANDs with 0xFEFF, the 16-bit complement of 0x0100. The other MZC bit properties
        /// below follow the same pattern with their own masks.
        /// </summary>
        public bool doesMzcOffHookSetRelayOn
        {
            get
            {
                return (nDeviceMZCOptions & 0x0100) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.MzcOptions |= (0x0100);
                else
                    this.MzcOptions &= (0xFEFF);
            }
        }

        public bool doesMzcOffHookActivatePtt
        {
            get
            {
                return (nDeviceMZCOptions & 0x0400) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.MzcOptions |= (0x0400);
                else
                    this.MzcOptions &= (0xFBFF);
            }
        }

        public bool doesMzcOnHookRestorePreviousZone
        {
            get
            {
                return (nDeviceMZCOptions & 0x0200) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.MzcOptions |= (0x0200);
                else
                    this.MzcOptions &= (0xFDFF);
            }
        }

        public bool doesMzcOffHookMuteActiveZones
        {
            get
            {
                return (nDeviceMZCOptions & 0x0800) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.MzcOptions |= (0x0800);
                else
                    this.MzcOptions &= (0xF7FF);
            }
        }

        public bool isMzcDisablePhoneOffHookActions
        {
            get
            {
                return (nDeviceMZCOptions & 0x0004) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.MzcOptions |= (0x0004);
                else
                    this.MzcOptions &= (0xFFFB);
            }
        }

        public bool isMzcAuxInAudio
        {
            get
            {
                return (nDeviceMZCOptions & 0x0008) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.MzcOptions |= (0x0008);
                else
                    this.MzcOptions &= (0xFFF7);
            }
        }

        public bool isMzcAuxEnabledIfSensorLow
        {
            get
            {
                return (nDeviceMZCOptions & 0x0010) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.MzcOptions |= (0x0010);
                else
                    this.MzcOptions &= (0xFFEF);
            }
        }

        public bool isMzcAnalogLoopback
        {
            get
            {
                return ( nDeviceMZCOptions & 0x0040 ) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                if (isMzcDevice == false)
                    throw new Exception(IP7NotMZC);

                if (value == true)
                    this.MzcOptions |= (0x0040);
                else
                    this.MzcOptions &= (0xFFBF);
            }
        }

        /// <summary>
        /// Wraps one 12-byte group under a name built from the index, such as "ZoneGroup3";
        /// zoneGroup must be 0 to 7.
        /// </summary>
        public ZoneGroup getMzcZone(int zoneGroup)
        {
            return new ZoneGroup(string.Format("ZoneGroup{0}", zoneGroup), byMzcZones[zoneGroup]);
        }

        /// <summary>
        /// Stores the bytes from newGroup.getByZones in place of the old group. SaveToArray then
        /// copies 12 bytes from it.
        /// </summary>
        public void setMzcZone(int zoneGroup, ZoneGroup newGroup)
        {
            if (bReadOnly == true)
                throw new Exception(IP7ReadOnlyMessage);

            if (isMzcDevice == false)
                throw new Exception(IP7NotMZC);

            byMzcZones[zoneGroup] = newGroup.getByZones();
        }
        
        /// <summary>
        /// True only when both 0x40000000 and 0x10000000 are set (together 0x50000000); either bit
        /// alone gives false.
        /// </summary>
        public bool isWiFiInUse
        {
            get
            {
                return ((IntercomOptionsBlind & 0x50000000u) == 0x50000000u) ? true : false;
            }
        }
        #endregion Client

        #region Server
        /// <summary>
        /// Goes through the IntercomOptionsBlind property, which repeats the read-only check.
        /// </summary>
        public bool AutoReturnFromFailForward
        {
            get
            {
                return (IntercomOptionsBlind & 0x400u) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    IntercomOptionsBlind |= 0x400u;
                else
                    IntercomOptionsBlind &= ~0x400u;
            }
        }
        #endregion Server

        #region Relay
        /// <summary>
        /// Relay flags are bits of nIntercomOptions: 0x10 available, 0x04 input, 0x20 on listen,
        /// 0x100 on talk and 0x800 on PTT.
        /// </summary>
        public List<ComboBoxData> RelayTypesDataSource { get { return (relayTypes); } }

        public bool isRelayAvailable
        {
            get
            {
                return (nIntercomOptions & 0x10) != 0 ? true : false;
            }
            set
            {
                // In C#, ~ on a ushort yields an int, so the mask is cast back before AND-ing;
                // ~0x10 becomes 0xFFEF.
                ushort val = (0x10);

                if ( bReadOnly == true )
                    throw new Exception(IP7ReadOnlyMessage);

                if(value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        public bool isRelayInput
        {
            get
            {
                return (nIntercomOptions & 0x04) != 0 ? true : false;
            }
            set
            {
                ushort val = (0x04);

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        public bool isRelayOnListen
        {
            get
            {
                return (nIntercomOptions & 0x20) != 0 ? true : false;
            }
            set
            {
                ushort val = 0x20;

                if ( bReadOnly == true )
                    throw new Exception(IP7ReadOnlyMessage);

                if(value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        public bool isRelayOnTalk
        {
            get
            {
                return (nIntercomOptions & 0x100) != 0 ? true : false;
            }
            set
            {
                ushort val = 0x100;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                
                if(value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        public bool isRelayOnPTT
        {
            get
            {
                return (nIntercomOptions & 0x800) != 0 ? true : false;
            }
            set
            {
                ushort val = 0x800;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if(value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Uses bit 0x20000, the same bit as doesServerPeerSendSensorToClient, so setting either
        /// property sets both.
        /// </summary>
        public bool isRelayFollowsSensor
        {
            get
            {
                return (nIntercomOptionsBlind & 0x20000u) != 0 ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                
                if(value == true)
                    nIntercomOptionsBlind |= 0x20000u;
                else
                    nIntercomOptionsBlind &= ~0x20000u;
            }
        }
        #endregion Relay

        #region Sensor

        /// <summary>
        /// Bit 0x4000 of nIntercomOptions.
        /// </summary>
        public bool isSecurityEnabled
        {
            get
            {
                return ((nIntercomOptions & 0x4000) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x4000;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if(value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        public List<ComboBoxData> SensorTypesDataSource { get { return (sensorTypes); } }
        
        /// <summary>
        /// Clearing casts the complement to ushort, which also clears NIC bits above 15; only 16
        /// bits are saved anyway.
        /// </summary>
        public bool isSensorActiveHigh
        {
            get
            {
                return ((nNicOptions & 0x02) != 0) ? true : false;
            }
            set
            {
                uint val = 0x02;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if(value == true)
                    nNicOptions |= val;
                else
                    nNicOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Bit 0x8000, the top bit of nIntercomOptions.
        /// </summary>
        public bool isGeneralSensor
        {
            get
            {
                return ((nIntercomOptions & 0x8000) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x8000;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if(value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Bit 0x20 of the NIC options, part of the low byte saved at offset 116.
        /// </summary>
        public bool isADAmode
        {
            get
            {
                return ((nNicOptions & 0x20) != 0) ? true : false;
            }
            set
            {
                uint val = 0x20;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nNicOptions |= val;
                else
                    nNicOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Bit 0x4000 of the blind options, in the low half saved at offset 139.
        /// </summary>
        public bool isSensorRepeatDisabled
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x4000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x4000u;
                else
                    nIntercomOptionsBlind &= ~0x4000u;
            }
        }

        #endregion Sensor

        #region RTP / Ports / Audio
        /// <summary>
        /// Bit 0x400 of the NIC options, part of the high byte saved at offset 137.
        /// </summary>
        public bool isUseRtp
        {
            get
            {
                return ((nNicOptions & 0x400) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x400;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nNicOptions |= val;
                else
                    nNicOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Read-only. It needs NIC bit 0x200 and a nonzero FixedRtpPort, so the bit set with port 0
        /// gives false.
        /// </summary>
        public bool isFixedRtpPort
        {
            get
            {
                return ((nNicOptions & 0x200) != 0) && (nFixedRtpPort != 0) ;
            }
        }

        public List<ComboBoxData> AudioInputTypesDataSource { get { return (audioInputTypes); } }
        
        /// <summary>
        /// Bit 0x04 of the NIC options.
        /// </summary>
        public bool isInputLineIn
        {
            get
            {
                return ((nNicOptions & 0x04) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x04;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nNicOptions |= val;
                else
                    nNicOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Bit 0x8000 of the blind options.
        /// </summary>
        public bool isInputLineInToSpeaker
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x8000u) != 0) ? true : false;
            }
            set
            {
                uint val = 0x8000u;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= val;
                else
                    nIntercomOptionsBlind &= ~val;
            }
        }

        /// <summary>
        /// Bit 0x08 of the NIC options; SIP has its own full-duplex bit in nSipOptions.
        /// </summary>
        public bool isFullDuplex
        {
            get
            {
                return ((nNicOptions & 0x08) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x08;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nNicOptions |= val;
                else
                    nNicOptions &= (ushort)~val;
            }
        }
        #endregion RTP / Ports / Audio

        
        #region Background Audio
        public List<ComboBoxData> AmbientNoiseTypesDataSource { get { return (ambientNoiseTypes); } }
        public List<ComboBoxData> AmbientNoiseLevelDataSource { get { return (ambientNoiseLevels); } }
        public List<ComboBoxData> AmbientNoiseSensitivityDataSource { get { return (ambientNoiseSensitivities); } }

        /// <summary>
        /// Ambient noise detector and level flags are blind bits 0x80000 and 0x100000, in the high
        /// half saved at offset 172.
        /// </summary>
        public bool isAmbientNoiseDetector
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x80000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x80000u;
                else
                    nIntercomOptionsBlind &= ~0x80000u;
            }
        }

        public bool isAmbientNoiseLevel
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x100000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x100000u;
                else
                    nIntercomOptionsBlind &= ~0x100000u;
            }
        }
        #endregion Background Audio


        #region Intercom
        /// <summary>
        /// Bit 0x02 of nIntercomOptions.
        /// </summary>
        public bool isRemoteListenDisabled
        {
            get
            {
                return ((nIntercomOptions & 0x02) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x02;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Bit 0x400 of nIntercomOptions.
        /// </summary>
        public bool isCallButtonMode
        {
            get
            {
                return ((nIntercomOptions & 0x400) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x400;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Handset and speaker are NIC bits 0x800 and 0x1000, both in the high byte at offset 137.
        /// </summary>
        public bool hasHandset
        {
            get
            {
                return ((nNicOptions & 0x800) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x800;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nNicOptions |= val;
                else
                    nNicOptions &= (ushort)~val;
            }
        }

        public bool hasSpeaker
        {
            get
            {
                return ((nNicOptions & 0x1000) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x1000;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nNicOptions |= val;
                else
                    nNicOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Same field as DebugMulticast, saved at offset 123.
        /// </summary>
        public bool isDebugEnabled
        {
            get
            {
                return this.bDebugMulticast;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                bDebugMulticast = value;
            }
        }

        /// <summary>
        /// Same field as IGMPv3, saved at offset 128.
        /// </summary>
        public bool useIGMPv3
        {
            get
            {
                return bIGMPv3;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                bIGMPv3 = value;
            }
        }

        /// <summary>
        /// Bit 0x40 of the NIC options.
        /// </summary>
        public bool isBGAudioEnabled
        {
            get
            {
                return ((nNicOptions & 0x40) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x40;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nNicOptions |= val;
                else
                    nNicOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Bit 0x200 of the blind options.
        /// </summary>
        public bool doesPttSendBGAudio
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x200u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x200u;
                else
                    nIntercomOptionsBlind &= ~0x200u;
            }
        }

        /// <summary>
        /// Bit 0x40 of nIntercomOptions.
        /// </summary>
        public bool isServerPeerNoBeep
        {
            get
            {
                return ((nIntercomOptions & 0x40) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x40;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Bit 0x08 of nIntercomOptions, shared with isSipDefaultToListen.
        /// </summary>
        public bool isServerPeerDefaultToListen
        {
            get
            {
                return ((nIntercomOptions & 0x08) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x08;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        public bool isServerPeerHandsFree
        {
            get
            {
                return ((nIntercomOptions & 0x1000) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x1000;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Same bit 0x20000 as isRelayFollowsSensor.
        /// </summary>
        public bool doesServerPeerSendSensorToClient
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x20000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x20000u;
                else
                    nIntercomOptionsBlind &= ~0x20000u;
            }
        }
        
        /// <summary>
        /// Bit 0x04 of the blind options.
        /// </summary>
        public bool isAgcDisabled
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x04u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x04u;
                else
                    nIntercomOptionsBlind &= ~0x04u;
            }
        }

        /// <summary>
        /// Read-only test of NIC bit 0x4000.
        /// </summary>
        public bool isICC3
        {
            get
            {
                return ((nNicOptions & 0x4000) != 0) ? true : false;
            }
        }

        /// <summary>
        /// The setter replaces the reference without the read-only check.
        /// </summary>
        public IP7AudioProfile AudioProfile
        {
            get
            {
                return audioProfile;
            }
            set
            {
                audioProfile = value;
            }
        }

        /// <summary>
        /// Bit 0x800 of the blind options.
        /// </summary>
        public bool isFastDisconnectDetectionEnabled
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x800u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x800u;
                else
                    nIntercomOptionsBlind &= ~0x800u;
            }
        }

        /// <summary>
        /// Bit 0x2000 of the blind options; the warning duration and delay themselves are stored at
        /// offsets 169 and 170.
        /// </summary>
        public bool isRecordWarningEnabled
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x2000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x2000u;
                else
                    nIntercomOptionsBlind &= ~0x2000u;
            }
        }
        #endregion Intercom


        #region Sip
        /// <summary>
        /// nSipOptions bits: 0x01 enabled, 0x02 out-dial, 0x04 full duplex and 0x08 peer-to-peer.
        /// </summary>
        public bool isSipEnabled
        {
            get
            {
                return ((nSipOptions & 0x01) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x01;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nSipOptions |= val;
                else
                    nSipOptions &= (ushort)~val;
            }
        }

        public bool isSipOutDialEnabled
        {
            get
            {
                return ((nSipOptions & 0x02) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x02;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nSipOptions |= val;
                else
                    nSipOptions &= (ushort)~val;
            }
        }

        public bool isSipPeerToPeer
        {
            get
            {
                return ((nSipOptions & 0x08) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x08;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nSipOptions |= val;
                else
                    nSipOptions &= (ushort)~val;
            }
        }

        public bool isSipFullDuplex
        {
            get
            {
                return ((nSipOptions & 0x04) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x04;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nSipOptions |= val;
                else
                    nSipOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Reads and writes the same nIntercomOptions bit as isServerPeerDefaultToListen.
        /// </summary>
        public bool isSipDefaultToListen
        {
            get
            {
                return ((nIntercomOptions & 0x08) != 0) ? true : false;
            }
            set
            {
                ushort val = 0x08;

                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptions |= val;
                else
                    nIntercomOptions &= (ushort)~val;
            }
        }

        /// <summary>
        /// Bit 0x10000, the lowest bit of the high half, which is saved at offset 172.
        /// </summary>
        public bool isSipAlwaysConnected
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x10000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x10000u;
                else
                    nIntercomOptionsBlind &= ~0x10000u;
            }
        }

        /// <summary>
        /// Bit 0x200000 of the blind options.
        /// </summary>
        public bool isSipRegistrarIsProxy
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x200000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x200000u;
                else
                    nIntercomOptionsBlind &= ~0x200000u;
            }
        }

        /// <summary>
        /// Bit 0x1000000 of the blind options.
        /// </summary>
        public bool isSipTcp
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x1000000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x1000000u;
                else
                    nIntercomOptionsBlind &= ~0x1000000u;
            }
        }

        /// <summary>
        /// Bit 0x80000000, the top bit of the blind options.
        /// </summary>
        public bool isSipFreshCredentials
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x80000000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x80000000u;
                else
                    nIntercomOptionsBlind &= ~0x80000000u;
            }
        }

        /// <summary>
        /// Stored as one byte at offset 499, so on save 300 becomes 44 and a negative value wraps
        /// to its low byte.
        /// </summary>
        public int SipKeepAlivePeriod
        {
            get
            {
                return (int)nSipKeepAlivePeriod;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipKeepAlivePeriod = (uint)value;
            }
        }

        /// <summary>
        /// Stored as one byte at offset 500, truncated like SipKeepAlivePeriod.
        /// </summary>
        public int SipRegisterRetryPeriod
        {
            get
            {
                return (int)nSipRegisterRetryTimeout;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);
                nSipRegisterRetryTimeout = (uint)value;
            }
        }

        /// <summary>
        /// PTT-ends-call and sensor-ends-call are blind bits 0x08 and 0x10.
        /// </summary>
        public bool isSipPttEndsCall
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x08u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x08u;
                else
                    nIntercomOptionsBlind &= ~0x08u;
            }
        }

        public bool isSipSensorEndsCall
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x10u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x10u;
                else
                    nIntercomOptionsBlind &= ~0x10u;
            }
        }

        /// <summary>
        /// External address and STUN use are blind bits 0x400000 and 0x800000.
        /// </summary>
        public bool isSipUseExternalAddress
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x400000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x400000u;
                else
                    nIntercomOptionsBlind &= ~0x400000u;
            }
        }

        public bool isSipUseStun
        {
            get
            {
                return ((nIntercomOptionsBlind & 0x800000u) != 0) ? true : false;
            }
            set
            {
                if (bReadOnly == true)
                    throw new Exception(IP7ReadOnlyMessage);

                if (value == true)
                    nIntercomOptionsBlind |= 0x800000u;
                else
                    nIntercomOptionsBlind &= ~0x800000u;
            }
        }
        #endregion Sip

        #region External IO Board
        public int getExternalIOBoardType(int index)
        {
            int retVal = 0;
            uint retIsValid;

            if (VersionValue < 0x05000000)
                return retVal;

            if (index > extBoardShift.Length)
                throw new Exception(string.Format("IP7DeviceInterface:getExternalIOBoardType: Index {0} is invalid, must be 0-7", index));

            // Boards 0 to 3 use byte 0 and boards 4 to 7 use byte 1. Each field is still in its
            // shifted position here, so it is shifted down before use.
            retIsValid = byExtI2CioTypes[extBoardTypeIndex[index]] & extBoardMask[index];
            int isValid = (int)retIsValid;

            if ( retIsValid != 0 )
            {
                // Config field shifted down to 0-3.
                retVal = (int)((byExtI2CioConfig[extBoardTypeIndex[index]] & extBoardMask[index]) >> extBoardShift[index]);
                // isValid still holds the shifted type field, so it is shifted down before the
                // comparison.
                if ((isValid >> extBoardShift[index]) == 2)
                    retVal += 2;
                
                retVal++;
            }

            return retVal;
        }

        /// <summary>
        /// Replaces only this board's two-bit type field, leaving the three neighbouring boards in
        /// the byte alone. type is expected to be 0-3. Example: board 6 (byte 1, shift 4) with type
        /// 2 clears 0x30 and ORs in 0x20.
        /// </summary>
        public void setExternalIOBoardType(int boardNum, int type)
        {
            int mask;
            int newType;

            if (bReadOnly == true)
                throw new Exception(IP7ReadOnlyMessage);


            if (boardNum < 0 || boardNum > 7)
                throw new Exception(string.Format("IP7DeviceInterface:setExternalIOBoardType:  Index {0} out of range", boardNum));

            mask = 0x3 << extBoardShift[boardNum];
            newType = type << extBoardShift[boardNum];

            byExtI2CioTypes[extBoardTypeIndex[boardNum]] &= (byte)~mask;
            byExtI2CioTypes[extBoardTypeIndex[boardNum]] |= (byte)newType;
        }

        /// <summary>
        /// Returns bits 5-7 of the port's serial byte as 0 to 7; for example, 0xA0 gives 5.
        /// </summary>
        public int getExternalSerialBaud(int index)
        {
            if (index < 0 || index > 4)
                throw new Exception(string.Format("IP7DeviceInterface:getExternalSerialBaud: Index {0} is invalid, must be 0-3", index));

            return (byExtI2Cserial[index] & 0xe0) >> 5;
        }

        /// <summary>
        /// Clears bits 5-7 (mask 0xE0) and ORs in baud &lt;&lt; 5, so baud is expected to be 0-7.
        /// </summary>
        public void setExternalSerialBaud(int portNum, int baud)
        {
            int mask;
            int newBaud;

            if (bReadOnly == true)
                throw new Exception(IP7ReadOnlyMessage);

            if (portNum < 0 || portNum > 3)
                throw new Exception(string.Format("IP7DeviceInterface:setExternalIOBoardType:  Index {0} out of range", portNum));

            mask = 0x7 << 5;
            newBaud = baud << 5;

            byExtI2Cserial[portNum] &= (byte)~mask;
            byExtI2Cserial[portNum] |= (byte)newBaud;
        }

        /// <summary>
        /// Bit 4 of the port's serial byte.
        /// </summary>
        public bool getExternalSerialReceive(int index)
        {
            if (index > 4)
                throw new Exception(string.Format("IP7DeviceInterface:getExternalSerialReceive: Index {0} is invalid, must be 0-3", index));

            return (byExtI2Cserial[index] & 0x10) != 0 ? true : false;
        }

        /// <summary>
        /// Clears bit 4, then sets it when bReceive is true.
        /// </summary>
        public void setExternalSerialReceive(int portNum, bool bReceive)
        {
            int mask;

            if (bReadOnly == true)
                throw new Exception(IP7ReadOnlyMessage);

            if (portNum < 0 || portNum > 3)
                throw new Exception(string.Format("IP7DeviceInterface:setExternalSerialReceive:  Index {0} out of range", portNum));

            mask = 1 << 4;

            byExtI2Cserial[portNum] &= (byte)~mask;
            byExtI2Cserial[portNum] |= (byte)((bReceive == true ? 1 : 0) << 4);
        }

        /// <summary>
        /// Bit 2 of the port's serial byte.
        /// </summary>
        public bool getExternalSerialSoftwareFlowControl(int index)
        {
            if (index > 4)
                throw new Exception(string.Format("IP7DeviceInterface:getExternalSerialSoftwareFlowControl: Index {0} is invalid, must be 0-3", index));

            return (byExtI2Cserial[index] & 0x04) != 0 ? true : false;
        }

        public void setExternalSerialSoftwareFlowControl(int portNum, bool bFlow)
        {
            int mask;
            int newVal = bFlow == true ? 1 : 0;

            if (bReadOnly == true)
                throw new Exception(IP7ReadOnlyMessage);

            if (portNum < 0 || portNum > 3)
                throw new Exception(string.Format("IP7DeviceInterface:setExternalSerialSoftwareFlowControl:  Index {0} out of range", portNum));

            mask = 1 << 2;

            byExtI2Cserial[portNum] &= (byte)~mask;
            byExtI2Cserial[portNum] |= (byte)(newVal << 2);
        }

        /// <summary>
        /// Bit 3 of the port's serial byte.
        /// </summary>
        public bool getExternalSerialHardwareFlowControl(int index)
        {
            if (index > 4)
                throw new Exception(string.Format("IP7DeviceInterface:getExternalSerialHardwareFlowControl: Index {0} is invalid, must be 0-3", index));

            return (byExtI2Cserial[index] & 0x08) != 0 ? true : false;
        }

        public void setExternalSerialHardwareFlowControl(int portNum, bool bFlow)
        {
            int mask;
            int newVal = bFlow == true ? 1 : 0;

            if (bReadOnly == true)
                throw new Exception(IP7ReadOnlyMessage);

            if (portNum < 0 || portNum > 3)
                throw new Exception(string.Format("IP7DeviceInterface:setExternalSerialHardwareFlowControl:  Index {0} out of range", portNum));

            mask = 1 << 3;

            byExtI2Cserial[portNum] &= (byte)~mask;
            byExtI2Cserial[portNum] |= (byte)(newVal << 3);
        }

        /// <summary>
        /// Returns bits 0-1 of the port's serial byte, a value from 0 to 3.
        /// </summary>
        public int getExternalSerialWordlen(int index)
        {
            if (index > 4)
                throw new Exception(string.Format("IP7DeviceInterface:getExternalSerialHardwareFlowControl: Index {0} is invalid, must be 0-3", index));

            return byExtI2Cserial[index] & (0x03 );
        }

        /// <summary>
        /// Clears bits 0-1 with 0xFC and stores wordlen masked to two bits, so 5 is stored as 1.
        /// </summary>
        public void setExternalSerialWordlen(int portNum, int wordlen)
        {
            if (bReadOnly == true)
                throw new Exception(IP7ReadOnlyMessage);

            if (portNum < 0 || portNum > 3)
                throw new Exception(string.Format("IP7DeviceInterface:setExternalSerialHardwareFlowControl:  Index {0} out of range", portNum));

            byExtI2Cserial[portNum] &= (0xFC);
            byExtI2Cserial[portNum] |= (byte)((wordlen) & 0x3);
        }
        #endregion External IO Board
        #endregion
    }
}
