/*
 * Holds one SR7 unit's settings, read from a 1024-byte UDP configuration record and sent back to
 * the unit as an edited record. A constructor hands the record to updateDevice, which keeps the
 * whole byte array and splits the known offsets into typed fields; the properties then read or
 * change those fields. Objects start read-only, and MakeCopy is the only way shown to get an
 * editable copy that remembers its source in original. Save runs SaveToArray, which writes the
 * fields back over a copy of the kept record, returns early if nothing changed, and otherwise
 * prefixes "SEtt" and sends the packet by broadcast and then to the unit's current address.
 * Several option words are bit sets, and each flag property sets or clears one bit in one of them.
 */
using System;
using System.Text;
using System.Net;
using System.Collections;

namespace ObleDor
{
    public class SR7DeviceInterface
    {
        private const string Sr7ReadOnlyMessage = "SR7DeviceInterface is READONLY, must use DeviceInterface.MakeCopy() to create an editable object";
        /// <summary>
        /// Source object of a copy made by MakeCopy; null for objects built from a packet. Save
        /// refuses to run without it and sends to its address, not to the edited one.
        /// </summary>
        internal SR7DeviceInterface original;
        /// <summary>
        /// Shared context passed in by the creator; used for adapters on send, for board names and
        /// for the device list and its lock in findDevice.
        /// </summary>
        internal Info classInfo;
        // MUST find out if device is READONLY, so we only SAVE when edits are made
        internal bool bReadOnly = true;
        /// <summary>
        /// Objects built by either constructor keep this true. Only MakeCopy clears it, and every
        /// guarded setter and Save throw while it is set.
        /// </summary>
        public bool isReadOnly { get { return bReadOnly; } }
        /// <summary>
        /// Optional audio settings filled in separately through updateAudioProfile; they are not
        /// part of the 1024-byte record.
        /// </summary>
        private IP7AudioProfile audioProfile;

        /**
         * Save copy of complete entire configuration record so we can build the next one to SAVE
         */
        byte[] byConfig;

        /// <summary>
        /// address and ipAddr are scratch values reused by updateDevice for each 4-byte address it
        /// turns into dotted text.
        /// </summary>
        MacAddress mac;
        uint address;
        System.Net.IPAddress ipAddr;

        /**
         * Network settings for local node
         */
        string sIPaddress;
        /// <summary>
        /// Addresses are kept as dotted strings; SaveToArray runs each through IPAddress.Parse, so
        /// a string that is not a valid address makes SaveToArray, and so Save, throw
        /// FormatException.
        /// </summary>
        string sSubnetmask;
        string sGatewayAddress;
        /// <summary>
        /// IPport, PeerPort and MusicIpPort go through PacketUtils.ntohs both when read and when
        /// written, while the SIP and RTP ports are copied as stored.
        /// </summary>
        ushort IPport;
        uint nConfigType;
        string sPeerAddress;
        ushort PeerPort;

        /**
         * DNS Server for local settings, if you specify a name instead of IP address for
         * something.  There are two possible entries.
         */
        uint dwDeviceVersion; // incorporates major, minor and build-letter
        string sDnsAddress1;
        string sDnsAddress2;
        bool bDHCP;
        string sDeviceName;
        ushort nIntercomOptions;
        ushort nDoorSeconds;
        /// <summary>
        /// Stored in single bytes of the record, so SaveToArray keeps only the low 8 bits; a value
        /// of 300 is written as 44.
        /// </summary>
        uint nVolume;
        bool bDebugMulticast;
        string sDebugAddress;
        bool bIGMPv3;
        uint defaultMicrophone;
        string sMusicIpAddress;
        ushort MusicIpPort;
        /// <summary>
        /// Held as uint but written back as 16 bits at offset 92 by a ushort cast, so bits above
        /// 0xFFFF set through NicOptions are dropped.
        /// </summary>
        uint nNicOptions;
        uint nBoardType;
        uint nAgcMicLevel;
        /// <summary>
        /// Combines two 16-bit words: the low half comes from offset 88 and the high half from
        /// offset 153, so every CS_VOIP_ and CS_OPTIONS_ bit lives in this one field.
        /// </summary>
        uint nIntercomOptionsBlind;
        string sWebPassword;
        string sUserName;
        bool bBeepOnConnection;
        uint nRingVolume;
        
        /// <summary>
        /// SIP block: options at 192, then 48-byte text fields and 16-bit ports up to offset 589, a
        /// 4-byte text field at 590 and four single-byte timers at 594 to 597.
        /// </summary>
        ushort nSipOptions;
        string sSipRegistrar;
        ushort nSipRegistrarPort;
        string sSipServer;
        ushort nSipServerPort;
        ushort nSipLocalPort;
        ushort nRtpLocalPort;
        string sSipExtension;
        string sSipPassword;
        string sSipAuthenticationName;
        string sSipOutdialExtension;
        string sSipRegistrar2;
        ushort nSipRegistrarPort2;
        string sSipServer2;
        ushort nSipServerPort2;
        string sSipOpenDoor;
        uint nSipTimeout;
        uint nSipRegisterResendMaxTime;
        uint nSipKeepAlivePeriod;
        uint nSipRegisterRetryTimeout;

        /// <summary>
        /// MZC block: zone count at 598, eight zone groups from 599, zones specified at 695,
        /// options at 696, version at 698 and relay settings at 700 and 701.
        /// </summary>
        ushort nDeviceMZCOptions;
        ushort nMZCVersion;
        uint nMzcZoneCount;
        uint nMzcZonesSpecified;
        uint nRelaySettings;
        uint nRelayTimeout;

        // by_Zones field = 12 bytes
        // Each add'l zone group of 8 is 12 bytes
        uint nRtspType;
        uint nRtspPort;
        string sNtpAddress;
        uint nWsdInstanceNumber;
        /// <summary>
        /// Eight arrays of 12 bytes, one per zone group, copied out of offsets 599 to 694 and
        /// written back to the same place.
        /// </summary>
        byte[][] byMzcZones;

        /** UDP port the device listens on for configuration packets */
        private const int ConfigPort = 1459;

        /** Board type reported by multi-zone controller units */
        private static readonly uint SR7_BOARD_TYPE_MZC = 15;

        /** NIC option bits */
        private static readonly ushort NIC_OPTIONS_LINE_IN = 0x0004;
        /// <summary>
        /// Bits of nNicOptions, the word stored at offset 92.
        /// </summary>
        private static readonly ushort NIC_OPTIONS_BGAUDIO = 0x0040;
        private static readonly ushort NIC_OPTIONS_INFORMACAST = 0x2000;
        private static readonly ushort NIC_OPTIONS_ICC3 = 0x4000;

        /** SIP option bits */
        private static readonly ushort SIP_REGENABLE = 0x0001;
        /// <summary>
        /// Bits of nSipOptions, the word stored at offset 192.
        /// </summary>
        private static readonly ushort SIP_OUTDIAL = 0x0002;
        private static readonly ushort SIP_FULLDUPLEX = 0x0004;
        private static readonly ushort SIP_PEERTOPEER = 0x0008;

        /** Intercom option bits */
        private static readonly ushort CS_INTERCOM_RELAYINPUT = 0x0004;
        /// <summary>
        /// Bits of nIntercomOptions, the word stored at offset 86.
        /// </summary>
        private static readonly ushort CS_INTERCOM_SIP_PTT_START_LISTEN = 0x0008;
        private static readonly ushort CS_INTERCOM_RELAYAVAILABLE = 0x0010;
        private static readonly ushort CS_INTERCOM_RELAYONLISTEN = 0x0020;
        private static readonly ushort CS_INTERCOM_RELAYONTALK = 0x0100;
        private static readonly ushort CS_INTERCOM_RELAYONPTT = 0x0800;
        private static readonly ushort CS_INTERCOM_UNUSED = 0x4000;

        /** Blind intercom option bits */
        private static readonly uint CS_VOIP_AGCDISABLED = 0x00000004;
        /// <summary>
        /// Bits of the 32-bit nIntercomOptionsBlind; masks of 0x00010000 and above fall in the high
        /// half written at offset 153.
        /// </summary>
        private static readonly uint CS_VOIP_PTTENDSCALL = 0x00000008;
        private static readonly uint CS_VOIP_SENSORENDSCALL = 0x00000010;
        private static readonly uint CS_VOIP_PTTBGAUDIO = 0x00000200;
        private static readonly uint CS_OPTIONS_LINE_IN_TO_SPEAKER = 0x00008000;
        private static readonly uint CS_VOIP_OFFHOOK_CONNECTED = 0x00010000;
        private static readonly uint CS_OPTIONS_RELAY_FOLLOWS_SENSOR = 0x00020000;
        private static readonly uint CS_VOIP_PROXY_MODE = 0x00200000;
        private static readonly uint CS_VOIP_USETCP = 0x01000000;
        private static readonly uint CS_VOIP_MZC = 0x02000000;
        private static readonly uint CS_VOIP_MZC_HANDSET = 0x04000000;
        private static readonly uint CS_VOIP_FRESHCREDENTIALS = 0x80000000;

        /** MZC option bits */
        private static readonly ushort MZCO_DISABLE_PHONE_OFF_HOOK = 0x0004;
        /// <summary>
        /// Bits of nDeviceMZCOptions, the word stored at offset 696.
        /// </summary>
        private static readonly ushort MZCO_AUX_IN_TO_AUDIO = 0x0008;
        private static readonly ushort MZCO_AUX_ON_IF_SENSOR_L = 0x0010;
        private static readonly ushort MZCO_ANALOG_LOOPBACK = 0x0040;
        private static readonly ushort MZCO_OFFHOOK_SETS_RELAY_ON = 0x0100;
        private static readonly ushort MZCO_ONHOOK_RESTORES_ZONE = 0x0200;
        private static readonly ushort MZCO_OFFHOOK_ACTIVATES_PTT = 0x0400;
        private static readonly ushort MZCO_OFFHOOK_MUTES_ZONE = 0x0800;

        /// <summary>
        /// Copy constructor used by MakeCopy: builds the new object by parsing the source's kept
        /// byte array again, not by copying its fields, and records the source in original. The
        /// result stays read-only until MakeCopy clears the flag.
        /// </summary>
        public SR7DeviceInterface(SR7DeviceInterface device)
        {
            classInfo = device.classInfo;
            original = device;
            // Parses device.byConfig, so field edits on the source that were never saved do not
            // carry over.
            updateDevice(device.byConfig);
            if (device.audioProfile != null)
            {
                // The profile gets its own IP7AudioProfile through its copy constructor rather
                // than being shared with the source.
                this.audioProfile = new IP7AudioProfile(device.audioProfile);
            }
        }

        /// <summary>
        /// Builds a read-only view of a received record; original stays null, so Save cannot be
        /// called on this object.
        /// </summary>
        public SR7DeviceInterface(Info classInfo, byte[] config)
        {
            this.classInfo = classInfo;
            // Throws when the record is not exactly the size FindIminSize returns.
            updateDevice(config);
        }

        /// <summary>
        /// Replaces any previous profile with one built from the packet, without the read-only
        /// check the field setters make.
        /// </summary>
        public void updateAudioProfile(byte[] packet)
        {
            audioProfile = new IP7AudioProfile(packet);
        }

        /// <summary>
        /// Returns the only editable kind of object shown: a fresh parse of this object's record,
        /// linked back to this object through original, with both it and its audio profile marked
        /// writable.
        /// </summary>
        public SR7DeviceInterface MakeCopy()
        {
            SR7DeviceInterface newOne = new SR7DeviceInterface(this);
            if (newOne.audioProfile != null)
            {
                // The copied profile is made writable together with the device copy.
                newOne.audioProfile.bReadOnly = false;
            }
            // Cleared last, after the constructor finished parsing.
            newOne.bReadOnly = false;
            return newOne;
        }

        /// <summary>
        /// Issue a SAVE for only the unit in questions.... 
        /// 
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Checked before anything else, so an object from a constructor or findDevice throws
            // here.
            if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }

            // Only objects from MakeCopy have original set; the address to send to is taken from
            // it.
            if (original == null)
            {
                throw new Exception("Internal ERROR: copy does not have an original");
            }

            // Rebuilds the full record from the current fields on top of the bytes received at
            // construction.
            byte[] byNew = SaveToArray();
            // Compares element by element, not by reference; when no field changed the record is
            // identical and nothing is sent. byConfig is not updated after a send, so later calls
            // still compare against the record received at construction.
            if (StructuralComparisons.StructuralEqualityComparer.Equals(byConfig, byNew))
            {
                return true;     // no need to save
            }

            // Hands the old and new records to PacketUtils.displayDifferences before sending.
            PacketUtils.displayDifferences(classInfo, byConfig, byNew);
            /**
             * Send to broadcast and directly to the unit, so it works
             * off subnet and right on subnet.  
             */
            IPEndPoint endptSrc = new IPEndPoint(IPAddress.Parse(original.sIPaddress),
                ConfigPort);

            // Packet layout: four ASCII bytes "SEtt" followed by the 1024-byte record, 1028 bytes
            // in all. The unicast target set up above uses the original's address on ConfigPort,
            // because the unit still answers on its old address until the new settings take
            // effect.
            byte[] byConfigPacket = new byte[byNew.Length + 4];
            System.Buffer.BlockCopy(
                System.Text.Encoding.ASCII.GetBytes("SEtt"),
                0, byConfigPacket, 0, 4);

            // Record starts right after the 4-byte tag.
            System.Buffer.BlockCopy(byNew, 0, byConfigPacket, 4, byNew.Length);

            // First sent as a broadcast on ConfigPort over classInfo.Adapters, so the unit can be
            // reached from another subnet; the result of this send is not checked.
            IPEndPoint broadcast = new IPEndPoint(IPAddress.Broadcast, ConfigPort);
            Adapter.SendTo(classInfo.Adapters, byConfigPacket, byConfigPacket.Length, broadcast);

            // Then sent directly to the unit; Save reports success only when this send reports all
            // 1028 bytes written.
            return (Adapter.SendFromBestAdapter(classInfo, byConfigPacket, endptSrc) == byConfigPacket.Length);
        }
        /** Will only check IF the packet size is ok, since the structure is defined by revision code in it  */
        public void updateDevice(byte[] config)
        {
            // FindIminSize returns 0 for records shorter than 42 bytes and 1024 otherwise, so only
            // a 1024-byte array gets past the two checks below.
            int nFindSize = SR7DeviceInterface.FindIminSize(config);
            if (nFindSize == 0)
            {
                throw new Exception(String.Format("FindIminSize could not determine configuration size"));
            }

            // A record of any other length throws here, before any field is changed, so a failed
            // update leaves the object as it was.
            if (nFindSize != config.Length)
            {
                throw new Exception(String.Format("updateDevice: udp packet was {0} bytes rather than expected {1} bytes for this version", config.Length, nFindSize));
            }
            // Kept copy of the whole record: SaveToArray starts from it so bytes with no field
            // keep their received values, and Save compares against it.
            byConfig = new byte[nFindSize];
            /** Save entire byte array for IP addresses that we need to StUff into packet on SAVE */
            System.Buffer.BlockCopy(config, 0, byConfig, 0, nFindSize);

            // Byte 6 holds the config type; bytes 0 to 5 are read as the MAC address.
            nConfigType = config[6];
            mac = new MacAddress(config, 0);
            // 4-byte addresses at 7, 11 and 15 are local address, subnet mask and gateway, each
            // turned into dotted text through IPAddress.
            address = PacketUtils.getUInt32(config, 7);
            ipAddr = new IPAddress(address);
            sIPaddress = ipAddr.ToString();
            address = PacketUtils.getUInt32(config, 11);
            ipAddr = new IPAddress(address);
            sSubnetmask = ipAddr.ToString();
            address = PacketUtils.getUInt32(config, 15);
            ipAddr = new IPAddress(address);
            sGatewayAddress = ipAddr.ToString();
            // The port sits right after the three addresses, at offsets 19 and 20.
            IPport = PacketUtils.ntohs(PacketUtils.getUInt16(config, 19));

            address = PacketUtils.getUInt32(config, 21);
            ipAddr = new IPAddress(address);
            sPeerAddress = ipAddr.ToString();
            PeerPort = PacketUtils.ntohs(PacketUtils.getUInt16(config, 25));

            address = PacketUtils.getUInt32(config, 27);
            ipAddr = new IPAddress(address);
            sDnsAddress1 = ipAddr.ToString();
            address = PacketUtils.getUInt32(config, 31);
            ipAddr = new IPAddress(address);
            sDnsAddress2 = ipAddr.ToString();

            /** Version number stored here in n.xx.jj.jj format */
            dwDeviceVersion = ( (uint) config[35] << 24) + ( (uint) config[36] << 16);

            /** Update the dwDeviceVersion variable for 56bytes + unit */
            if (config.Length > 90)
            {
                dwDeviceVersion = dwDeviceVersion + ((uint)config[91] << 8);
            }
            if (config.Length > 94)
            {
                dwDeviceVersion = dwDeviceVersion + ((uint)config[95]);
            }
            // Any non-zero byte counts as true; SaveToArray writes 1 or 0 back.
            bDHCP = (config[37] == 0 ? false : true);

            // Device name is a 48-byte text field at 38 to 85.
            sDeviceName = PacketUtils.ArrayToString(config, 38, 48);
            // Intercom options at 86 and the low half of the blind options at 88 are 16-bit words,
            // read through PacketUtils.getUInt16 without ntohs.
            nIntercomOptions = PacketUtils.getUInt16(config, 86);
            nDoorSeconds = config[90];
            nVolume = config[94];
            bDebugMulticast = (config[96] == 0 ? false : true);
            address = PacketUtils.getUInt32(config, 97);
            ipAddr = new IPAddress(address);

            sDebugAddress = ipAddr.ToString();
            bIGMPv3 = (config[101] == 0 ? false : true);
            defaultMicrophone = config[102];

            address = PacketUtils.getUInt32(config, 103);
            ipAddr = new IPAddress(address);
            sMusicIpAddress = ipAddr.ToString();
            MusicIpPort = PacketUtils.ntohs(PacketUtils.getUInt16(config, 107));

            // 16-bit word at 92 and 93, between the door seconds at 90 and the volume at 94.
            nNicOptions = PacketUtils.getUInt16(config, 92);

            nBoardType = config[109];
            nAgcMicLevel = config[110];

            // Low 16 bits of the blind options; the high 16 bits are merged in from offset 153
            // below.
            nIntercomOptionsBlind = PacketUtils.getUInt16(config, 88);

            sUserName = PacketUtils.ArrayToString(config, 119, 16);
            sWebPassword = PacketUtils.ArrayToString(config, 135, 16);
            bBeepOnConnection = (config[151] == 0 ? false : true);
            // Word at 153 shifted into bits 16 to 31. For a word of 0x0200 at 153 and 0x0004 at 88
            // the field becomes 0x02000004, so CS_VOIP_MZC and CS_VOIP_AGCDISABLED both read as
            // set.
            nIntercomOptionsBlind |= (((uint)PacketUtils.getUInt16(config, 153)) << 16);
            nRingVolume = config[159];

            // SIP settings follow at fixed offsets from 192.
            nSipOptions = PacketUtils.getUInt16(config, 192);
            sSipRegistrar = PacketUtils.ArrayToString(config, 194, 48);
            nSipRegistrarPort = PacketUtils.getUInt16(config, 242);
            sSipServer = PacketUtils.ArrayToString(config, 244, 48);
            nSipServerPort = PacketUtils.getUInt16(config, 292);
            nSipLocalPort = PacketUtils.getUInt16(config, 294);
            nRtpLocalPort = PacketUtils.getUInt16(config, 296);

            sSipExtension = PacketUtils.ArrayToString(config, 298, 48);
            sSipPassword = PacketUtils.ArrayToString(config, 346, 48);
            sSipAuthenticationName = PacketUtils.ArrayToString(config, 394, 48);
            sSipOutdialExtension = PacketUtils.ArrayToString(config, 442, 48);

            sSipRegistrar2 = PacketUtils.ArrayToString(config, 490, 48);
            nSipRegistrarPort2 = PacketUtils.getUInt16(config, 538);
            sSipServer2 = PacketUtils.ArrayToString(config, 540, 48);
            nSipServerPort2 = PacketUtils.getUInt16(config, 588);
            // 4-byte text field at 590 to 593.
            sSipOpenDoor = PacketUtils.ArrayToString(config, 590, 4);
            
            // Four single-byte SIP timer values, read as byte values 0 to 255.
            nSipTimeout = config[594];
            nSipRegisterResendMaxTime = config[595];
            nSipKeepAlivePeriod = config[596];
            nSipRegisterRetryTimeout = config[597];

            // Zone count is read from byte 598, and no setter changes it.
            nMzcZoneCount = config[598];
            // For an accepted 1024-byte record this branch always runs, so the MZC and later
            // fields are always filled.
            if (config.Length >= 760)
            {
                nMzcZonesSpecified = config[695];

                // Always eight groups of 12 bytes, covering offsets 599 to 694.
                byMzcZones = new byte[8][];

                for (int i = 0; i < 8; i++)
                {
                    byMzcZones[i] = new byte[12];
                    // Group i starts at 599 + 12·i; group 7 starts at 683 and ends at 694, just
                    // before the zones-specified byte at 695.
                    System.Buffer.BlockCopy(config, 599 + i * 12, byMzcZones[i], 0, 12);
                }
                nDeviceMZCOptions = PacketUtils.getUInt16(config, 696);
                // The MZC version is the one 16-bit field here passed through ntohs.
                nMZCVersion = PacketUtils.ntohs(PacketUtils.getUInt16(config, 698));
                nRelaySettings = config[700];
                nRelayTimeout = PacketUtils.getUInt16(config, 701);


                // RTSP type and port, NTP address and the 32-bit instance number lie at 900 to
                // 955, past the MZC block.
                nRtspType = PacketUtils.getUInt16(config, 900);
                nRtspPort = PacketUtils.getUInt16(config, 902);
                sNtpAddress = PacketUtils.ArrayToString(config, 904, 48);
                nWsdInstanceNumber = PacketUtils.getUInt32(config, 952);
            }

        }
        /** Copy the entire array in, then store the data the way
         * it was originally sent up.  This allows us to leave it exactly in the format
         * that we recieved it as... and only update the values we know.  
         */
        internal byte[] SaveToArray()
        {
            // Working copy, so byConfig stays as received for the comparison in Save.
            byte[] udp = new byte[byConfig.Length];
            System.Buffer.BlockCopy(byConfig, 0, udp, 0, byConfig.Length);


            // Written back to byte 6 through a byte cast; the MAC bytes 0 to 5 are left as
            // received.
            udp[6] = (byte) nConfigType;
            /**
             * Save the IP Addresses back into the packet... Since we have to STORE THEM as a UINT32 field
             * for historical reasons, even though we store them as a string.  
             */
            System.Buffer.BlockCopy(
                IPAddress.Parse(sIPaddress).GetAddressBytes(), 0,
                udp, 7, 4 );
            // GetAddressBytes gives an IPv4 address's four octets in network order, first octet
            // first, into the same offsets updateDevice read.
            System.Buffer.BlockCopy(
                IPAddress.Parse(sSubnetmask).GetAddressBytes(), 0,
                udp, 11, 4 );
            System.Buffer.BlockCopy(
                IPAddress.Parse(sGatewayAddress).GetAddressBytes(), 0,
                udp, 15, 4 );
            // Same ntohs conversion as on read, applied in the other direction.
            PacketUtils.setUInt16( udp, 19, PacketUtils.ntohs(IPport) );
            System.Buffer.BlockCopy(IPAddress.Parse(sPeerAddress).GetAddressBytes(), 0,
                udp, 21, 4);
            PacketUtils.setUInt16(udp, 25, PacketUtils.ntohs(PeerPort));

            System.Buffer.BlockCopy(IPAddress.Parse(sDnsAddress1).GetAddressBytes(), 0,
                udp, 27, 4);
            System.Buffer.BlockCopy(IPAddress.Parse(sDnsAddress2).GetAddressBytes(), 0,
                udp, 31, 4);

            // Booleans are written as exactly 1 or 0.
            udp[37] = (bDHCP == true ? (byte)1 : (byte)0);

            // Strings go back through PacketUtils.SaveString into the same fixed field widths
            // updateDevice reads.
            PacketUtils.SaveString(sDeviceName, udp, 38, 48);

            PacketUtils.setUInt16(udp, 86, nIntercomOptions);

            // Blind options are split again: the low 16 bits go to 88 here and the high 16 bits to
            // 153 further down.
            PacketUtils.setUInt16(udp, 88, (ushort) (nIntercomOptionsBlind & 0xFFFF ));
            udp[90] = (byte)nDoorSeconds;
            PacketUtils.setUInt16(udp, 92, (ushort)nNicOptions);
            udp[94] = (byte) nVolume;

            udp[96] = ( bDebugMulticast == true ? (byte) 1 : (byte) 0);

            System.Buffer.BlockCopy( IPAddress.Parse(sDebugAddress).GetAddressBytes(), 0,
                udp, 97, 4);
            udp[101] = ( bIGMPv3 == true ? (byte) 1 : (byte) 0);

            udp[102] = (byte) defaultMicrophone;


            System.Buffer.BlockCopy(IPAddress.Parse(sMusicIpAddress).GetAddressBytes(), 0,
                udp, 103, 4);
            PacketUtils.setUInt16(udp, 107, PacketUtils.ntohs(MusicIpPort));

            udp[110] = (byte) nAgcMicLevel;

            PacketUtils.SaveString(sUserName, udp, 119, 16);
            PacketUtils.SaveString(sWebPassword, udp, 135, 16);

            udp[151] = (bBeepOnConnection == true ? (byte) 1 : (byte) 0);

            // High half of the blind options. A value of 0x02000004 writes 0x0004 at 88 and 0x0200
            // at 153.
            PacketUtils.setUInt16(udp, 153, (ushort) ( nIntercomOptionsBlind >> 16));
            udp[159] = (byte)nRingVolume;

            PacketUtils.setUInt16(udp, 192, nSipOptions);
            PacketUtils.SaveString(sSipRegistrar, udp, 194, 48);
            PacketUtils.setUInt16(udp, 242, nSipRegistrarPort);
            PacketUtils.SaveString(sSipServer, udp, 244, 48);

            PacketUtils.setUInt16(udp, 292, nSipServerPort);
            PacketUtils.setUInt16(udp, 294, nSipLocalPort);
            PacketUtils.setUInt16(udp, 296, nRtpLocalPort);

            PacketUtils.SaveString(sSipExtension, udp, 298, 48);
            PacketUtils.SaveString(sSipPassword, udp, 346, 48);
            PacketUtils.SaveString(sSipAuthenticationName, udp, 394, 48);
            PacketUtils.SaveString(sSipOutdialExtension, udp, 442, 48);

            PacketUtils.SaveString(sSipRegistrar2, udp, 490, 48);
            PacketUtils.setUInt16(udp, 538, nSipRegistrarPort2);
            PacketUtils.SaveString(sSipServer2, udp, 540, 48);
            PacketUtils.setUInt16(udp, 588, nSipServerPort2);
            PacketUtils.SaveString(sSipOpenDoor, udp, 590, 4);

            // Timers are cut to their low byte to fit their single-byte fields.
            udp[594] = (byte) nSipTimeout;
            udp[595] = (byte) nSipRegisterResendMaxTime;
            udp[596] = (byte) nSipKeepAlivePeriod;
            udp[597] = (byte) nSipRegisterRetryTimeout;

            // The zone count at 598 has no setter and is not written; that byte keeps its received
            // value.
            PacketUtils.setUInt16(udp, 696, nDeviceMZCOptions);
            udp[695] = (byte) nMzcZonesSpecified;

            // Each group must be at least 12 bytes long, or Buffer.BlockCopy throws
            // ArgumentException and the save stops.
            for (int i = 0; i < 8; i++)
            {
                System.Buffer.BlockCopy(byMzcZones[i], 0, udp,
                    599 + i * 12, 12);
            }
            udp[700] = (byte) nRelaySettings;
            PacketUtils.setUInt16(udp, 701, (ushort) nRelayTimeout);
            // RTSP values are held as uint but written as 16 bits, so only their low 16 bits reach
            // the record.
            PacketUtils.setUInt16(udp, 900, (ushort)nRtspType);
            PacketUtils.setUInt16(udp, 902, (ushort)nRtspPort);
            PacketUtils.SaveString(sNtpAddress, udp, 904, 48);
            PacketUtils.setUInt32(udp, 952, nWsdInstanceNumber);

            return udp;
        }

        /** Since we need to recreate the byte array with the same length on a SAVE operation,
         * this gives the size of the configuration array.
         * @returns 0 if the packet is too short, otherwise the size of the array to allocate.
         */
        static internal int FindIminSize(byte[] config)
        {
            // Shortest array that is accepted is 42 bytes.
            if (config.Length < 42) { return 0; } // return other udp packet , 34+8 = 42
            int revision = config[35];

            // Byte 35 is read into revision, and the size returned is 1024 for every array of 42
            // bytes or more.
            return 1024;
        }

        /// <summary>
        /// Definitive test to determine if this is a VALID packet based on the
        /// packet indicating to be a valid one.
        /// 
        /// Minimum all of the control packet information to be present, to be considered valid.
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        public static bool isValidPacket(byte[] packet)
        {
            // The MAC check comes first; a packet that fails it is rejected before its size is
            // looked at.
            if( !MacAddress.isValidMac(packet ) ) { return false; }
            // FindIminSize gives 0 or 1024, so this passes for any packet of at least 42 bytes.
            if (FindIminSize(packet) < 117) { return false; }
            return true;
        }

        /// <summary>
        /// Find the known device whose SR7 settings carry the same MAC address as the packet.
        /// </summary>
        /// <param name="packet"></param>
        /// <param name="classInfo"></param>
        /// <returns></returns>
        public static DeviceInterface findDevice(byte[] packet, Info classInfo)
        {
            // Parsing first makes a packet that is not exactly 1024 bytes throw here, before the
            // device list is locked.
            SR7DeviceInterface sr7Device = new SR7DeviceInterface(classInfo, packet);

            // The device list is scanned while holding classInfo.oLockDevices, the lock other code
            // is expected to take when it changes the list.
            lock (classInfo.oLockDevices)
            {
                foreach (DeviceInterface d in classInfo.Devices)
                {
                    // Matches on the MAC text from Mac and returns the first SR7 entry that
                    // agrees.
                    if (d.isSR7Device && d.SR7.Mac == sr7Device.Mac)
                    {
                        return d;
                    }
                }
            }
            // No known SR7 device has that MAC.
            return null;
        }

        /*********************** ACCESSORS AND MUTATORS ***********************************/
        public String Mac { get { return mac.ToString(); } }

        /// <summary>
        /// Still parsed and written back at byte 6, but there is no setter.
        /// </summary>
        [Obsolete("ConfigType has no use with the SW7")]
        public uint ConfigType
        {
            get
            {
                return nConfigType;
            }
        }
        public string Name
        {
            get
            {
                return sDeviceName;
            }
            set
            {
                // Every guarded setter starts with this check, so writing to an object that is not
                // a MakeCopy result throws before anything changes.
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sDeviceName = value;
            }
        }
        public string LocalIpAddress
        {
            get
            {
                return sIPaddress;
            }
            set
            {
                // Static address setters refuse while DHCP is on, so a caller switching to static
                // addressing must clear isDHCP first. No format check is made here; an invalid
                // string fails later in SaveToArray.
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (isDHCP)
                {
                    throw new Exception(String.Format("SR7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sIPaddress = value;
            }
        }
        public string LocalSubnetMask
        {
            get
            {
                return sSubnetmask;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (isDHCP)
                {
                    throw new Exception(String.Format("SR7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sSubnetmask = value;
            }
        }
        public string LocalGatewayAddress
        {
            get
            {
                return sGatewayAddress;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (isDHCP)
                {
                    throw new Exception(String.Format("SR7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sGatewayAddress = value;
            }
        }
        public string DnsAddress1
        {
            get
            {
                return sDnsAddress1;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (isDHCP)
                {
                    throw new Exception(String.Format("SR7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sDnsAddress1 = value;
            }
        }
        public string DnsAddress2
        {
            get
            {
                return sDnsAddress2;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (isDHCP)
                {
                    throw new Exception(String.Format("SR7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sDnsAddress2 = value;
            }
        }

        /** Copied directly from the Local Network Settings for this device.  Used for the BRServer peers routines,
         * to move data around to the BRServer devices (because the subnet broadcasts are not originating
         * from the BRServer devices.  
         */
        public UInt16 P2PServerPort
        {
            // Exposes the local IP port read from offset 19.
            get { return IPport; }
        }
        /** Call this address to connect to the BRServer for P2P type connectivity.  */
        public string ServerAddress
        {
            get { return sPeerAddress; }
        }
        /** Call this IP port on the ServerAddress for P2P purposes and typical TCP connections to
         * BRSERVER Type devices.  (ie: BRSERVER3 or equiv).
         */
        public UInt16 ServerPort
        {
            get { return PeerPort; }
        }
        public String Version
        {
            get { return String.Format("{0}.{1}.{2}.{3}", (dwDeviceVersion >> 24), (dwDeviceVersion >> 16) & 0xFF, (dwDeviceVersion >> 8) & 0xFF, (dwDeviceVersion) & 0xFF); }
        }
        public bool isDHCP
        {
            get
            {
                return bDHCP;
            }
            set
            {
                // Setting DHCP has no other effect; the stored static addresses stay and are still
                // written back.
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                bDHCP = value;
            }
        }
        public UInt16 IntercomOptions
        {
            get
            {
                return nIntercomOptions;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nIntercomOptions = value;
            }
        }
        public UInt16 DoorSeconds
        {
            get
            {
                return nDoorSeconds;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                // The value is kept as a ushort but only its low 8 bits are written to byte 90.
                nDoorSeconds = value;
            }
        }
        public UInt32 Volume
        {
            get
            {
                return nVolume;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                // Only the low 8 bits are written to byte 94.
                nVolume = value;
            }
        }
        public bool DebugMulticast
        {
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                bDebugMulticast = value;
            }
            get
            {
                return bDebugMulticast;
            }
        }
        public String DebugAddress
        {
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                // The string is parsed only when the record is built, in SaveToArray.
                sDebugAddress = value;
            }
            get
            {
                return sDebugAddress;
            }
        }
        public bool isDebugEnabled
        {
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                // Same field as DebugMulticast; both properties read and write bDebugMulticast.
                bDebugMulticast = value;
            }
            get
            {
                return bDebugMulticast;
            }
        }
        public bool useIGMPv3
        {
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                bIGMPv3 = value;
            }
            get
            {
                return bIGMPv3;
            }
        }
        public bool isBGAudioEnabled
        {
            get
            {
                // Flag getters test one bit; setters OR the mask in to set it or AND with its
                // complement to clear it, leaving the other bits as they are.
                return (nNicOptions & NIC_OPTIONS_BGAUDIO) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nNicOptions |= (ushort)NIC_OPTIONS_BGAUDIO;
                }
                else
                {
                    // The complement is cast to ushort and widened to uint, which also clears bits
                    // 16 to 31 of nNicOptions; only 16 bits are saved in any case.
                    nNicOptions &= (ushort)~NIC_OPTIONS_BGAUDIO;
                }
            }
        }
        public bool doesPttSendBGAudio
        {
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_PTTBGAUDIO;
                }
                else
                {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_PTTBGAUDIO;
                }
            }
            get
            {
                // The mask 0x200 is widened for the test, so the result is the same as testing the
                // uint mask.
                int thisBit = (int)(CS_VOIP_PTTBGAUDIO);
                return (nIntercomOptionsBlind & thisBit) != 0;
            }
        }
        public bool isInformaCastEnabled
        {
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nNicOptions |= (ushort) NIC_OPTIONS_INFORMACAST;
                }
                else
                {
                    nNicOptions &= (ushort)~NIC_OPTIONS_INFORMACAST;
                }
            }
            get
            {
                return ( nNicOptions & NIC_OPTIONS_INFORMACAST) != 0;
            }
        }
        public bool doesInformaCastBeepOnConnection
        {
            get { return bBeepOnConnection; }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                bBeepOnConnection = value;
            }
        }
        public uint DefaultMicrophone
        {
            get { return defaultMicrophone; }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                defaultMicrophone = value;
            }
        }
        public string MusicAddress
        {
            get { return sMusicIpAddress;  }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sMusicIpAddress = value;
            }
        }
        public UInt16 MusicPort
        {
            get { return MusicIpPort; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                MusicIpPort = value; }
        }
        public uint NicOptions
        {
            get { return nNicOptions; }
            set {
                if (bReadOnly)
                { throw new Exception(Sr7ReadOnlyMessage); }
                nNicOptions = value;
            }
        }
        public uint BoardType { get { return nBoardType; } }
        /// <summary>
        /// Board name comes from classInfo.GetBoardName for the board byte at 109.
        /// </summary>
        public string BoardTypeString { get { return classInfo.GetBoardName(nBoardType); } }
        public uint AgcMicLevel
        {
            get { return nAgcMicLevel; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }nAgcMicLevel = value; }
        }
        public uint IntercomOptionsBlind
        {
            get { return nIntercomOptionsBlind; }
            // Replaces all 32 bits at once, so both halves written at 88 and 153 change together.
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nIntercomOptionsBlind = value; }
        }

        /// <summary>
        /// The unit has a web server with credentials built into the unit.  This is the user name to use.
        /// </summary>
        public String WebUserName
        {
            get { return sUserName; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sUserName = value; }
        }
        /// <summary>
        /// The unit has a web server with user credentials in it.  This is the password.
        /// </summary>
        public String WebPassword
        {
            get { return sWebPassword; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sWebPassword = value; }
        }

        public UInt16 SipOptions
        {
            get { return nSipOptions; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipOptions = value; }
        }
        public string SipRegistrar1
        {
            get { return sSipRegistrar; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sSipRegistrar = value; }
        }
        public UInt16 SipRegistrar1Port
        {
            get { return nSipRegistrarPort; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipRegistrarPort = value; }
        }
        public string SipRegistrar2
        {
            get { return sSipRegistrar2; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sSipRegistrar2 = value; }
        }
        public UInt16 SipRegistrar2Port
        {
            get { return nSipRegistrarPort2; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipRegistrarPort2 = value; }
        }

        public string SipServer1
        {
            get { return sSipServer; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sSipServer = value; }
        }
        public UInt16 SipServer1Port
        {
            get { return nSipServerPort; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipServerPort = value; }
        }
        public string SipServer2
        {
            get { return sSipServer2; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sSipServer2 = value; }
        }
        public UInt16 SipServer2Port
        {
            get { return nSipServerPort2; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipServerPort2 = value; }
        }
        public UInt16 SipLocalPort
        {
            get { return nSipLocalPort; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipLocalPort = value; }
        }
        public UInt16 RtpLocalPort
        {
            get { return nRtpLocalPort; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nRtpLocalPort = value; }
        }
        public string SipExtension
        {
            get { return sSipExtension; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sSipExtension = value; }
        }
        public string SipPassword
        {
            get { return sSipPassword; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sSipPassword = value; }
        }
        public String SipOutdialExtension{
            get { return sSipOutdialExtension; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }sSipOutdialExtension = value; }
        }
        public String SipOpenDoorCode {
            get { return sSipOpenDoor; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sSipOpenDoor = value; }
        }
        public UInt32 SipTimeout {
            get { return nSipTimeout; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipTimeout = value; }
        }
        public UInt32 SipRegisterResendMaxTime{
            get { return nSipRegisterResendMaxTime; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipRegisterResendMaxTime = value; }
        }
        public UInt32 SipKeepAlivePeriod {
            get { return nSipKeepAlivePeriod; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipKeepAlivePeriod = value; }
        }
        public UInt32 SipRegisterRetryPeriod {
            get { return nSipRegisterRetryTimeout; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nSipRegisterRetryTimeout = value; }
        }
        public string SipAuthenticationName {
            get { return sSipAuthenticationName; }
            set { if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                sSipAuthenticationName = value; }
        }

        public bool isSipEnabled
        {
            get
            {
                return (nSipOptions & SIP_REGENABLE) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    // The SIP flags share one 16-bit word, so setting one leaves the others as
                    // they are.
                    nSipOptions |= (ushort)SIP_REGENABLE;
                }
                else
                {
                    nSipOptions &= (ushort)~SIP_REGENABLE;
                }
            }
        }

        public bool isSipOutDialEnabled
        {
            get
            {
                return (nSipOptions & SIP_OUTDIAL) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nSipOptions |= (ushort)SIP_OUTDIAL ;
                }
                else
                {
                    nSipOptions &= (ushort)~SIP_OUTDIAL;
                }
            }
        }
        public bool isSipPeerToPeer
        {
            get
            {
                return (nSipOptions & SIP_PEERTOPEER) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nSipOptions |= (ushort)SIP_PEERTOPEER;
                }
                else
                {
                    nSipOptions &= (ushort)~SIP_PEERTOPEER;
                }
            }
        }
        public bool isSipFullDuplex
        {
            get
            {
                return (nSipOptions & SIP_FULLDUPLEX) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nSipOptions |= (ushort)SIP_FULLDUPLEX;
                }
                else
                {
                    nSipOptions &= (ushort)~SIP_FULLDUPLEX;
                }
            }
        }
        public bool isSipDefaultToListen
        {
            get
            {
                return (nIntercomOptions & CS_INTERCOM_SIP_PTT_START_LISTEN) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptions |= (ushort)CS_INTERCOM_SIP_PTT_START_LISTEN;
                }
                else
                {
                    nIntercomOptions &= (ushort)~CS_INTERCOM_SIP_PTT_START_LISTEN;
                }
            }
        }
        public bool isSipAlwaysConnected
        {
            get
            {
                return (nIntercomOptionsBlind & CS_VOIP_OFFHOOK_CONNECTED) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint) CS_VOIP_OFFHOOK_CONNECTED;
                }
                else
                {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_OFFHOOK_CONNECTED;
                }
            }
        }
        public bool isSipRegistrarIsProxy
        {
            get
            {
                return (nIntercomOptionsBlind & CS_VOIP_PROXY_MODE) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_PROXY_MODE;
                }
                else
                {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_PROXY_MODE;
                }
            }
        }
        public bool isSipTcp
        {
            get
            {
                return (nIntercomOptionsBlind & CS_VOIP_USETCP) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_USETCP;
                }
                else
                {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_USETCP;
                }
            }
        }
        public bool isSipFreshCredentials
        {
            get
            {
                return (nIntercomOptionsBlind & CS_VOIP_FRESHCREDENTIALS) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_FRESHCREDENTIALS;
                }
                else
                {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_FRESHCREDENTIALS;
                }
            }
        }
        public bool isSipPttEndsCall
        {
            get
            {
                return (nIntercomOptionsBlind & CS_VOIP_PTTENDSCALL) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_PTTENDSCALL;
                }
                else
                {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_PTTENDSCALL;
                }
            }
        }
        public bool isSipSensorEndsCall
        {
            get
            {
                return (nIntercomOptionsBlind & CS_VOIP_SENSORENDSCALL) != 0;
            }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_SENSORENDSCALL;
                }
                else
                {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_SENSORENDSCALL;
                }
            }
        }

        public bool isMzcDevice
        {
            // Board type 15 marks an MZC unit; the MZC setters below check this, except
            // isMzcEnabled and MzcOptions.
            get { return nBoardType == SR7_BOARD_TYPE_MZC; }
        }

        //
        // Start off with ONLY the MZC boolean options available to the user/API
        //
        public bool isMzcEnabled
        {
            // Bit 0x02000000 lies in the high half of the blind options, saved at offset 153.
            get { return (nIntercomOptionsBlind & CS_VOIP_MZC) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_MZC;
                } else {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_MZC;
                }
            }
        }
        public UInt16 MzcOptions
        {
            get { return nDeviceMZCOptions; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                nDeviceMZCOptions = value; }
        }
        public string MzcVersion {
            get { return String.Format("{0}:{1}", (nMZCVersion >> 8) & 0xFF, nMZCVersion & 0xFF); }
        }

        public uint MzcZoneCount
        {
            get { return nMzcZoneCount; }
        }
        public uint MzcZonesExpected
        {
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                // Besides the read-only check, MZC setters throw when the board is not type 15.
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
                nMzcZonesSpecified = value;
            }
            get
            {
                return nMzcZonesSpecified;
            }
        }
        public byte[][] MzcZones
        {
            get { return byMzcZones; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
                // Checks only that there are eight groups; the length of each inner array is
                // checked only by the copy in SaveToArray.
                if (value.Length != byMzcZones.Length)
                {
                    throw new Exception(String.Format("New MzcZones array must be {0} bytes long", byMzcZones.Length));
                }
                // Stores the caller's array itself, so later changes by the caller show up in this
                // object.
                byMzcZones = value;
            }
        }
        public bool isMzcHandset
        {
            get { return (nIntercomOptionsBlind & CS_VOIP_MZC_HANDSET) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                // The handset bit sits in the blind options, not in nDeviceMZCOptions.
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_MZC_HANDSET;
                } else {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_MZC_HANDSET;
                }
            }
        }
        public bool doesMzcOffHookSetRelayOn
        {
            get { return (nDeviceMZCOptions & MZCO_OFFHOOK_SETS_RELAY_ON) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
                if (value)
                {
                    nDeviceMZCOptions |= MZCO_OFFHOOK_SETS_RELAY_ON;
                } else {
                    // The complement is cast back to ushort so the &= on the 16-bit field
                    // compiles.
                    nDeviceMZCOptions &= (ushort)~MZCO_OFFHOOK_SETS_RELAY_ON;
                }
            }
        }
        public bool doesMzcOffHookActivatePtt
        {
            get { return (nDeviceMZCOptions & MZCO_OFFHOOK_ACTIVATES_PTT) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
                if (value)
                {
                    nDeviceMZCOptions |= MZCO_OFFHOOK_ACTIVATES_PTT;
                } else {
                    nDeviceMZCOptions &= (ushort)~MZCO_OFFHOOK_ACTIVATES_PTT;
                }
            }
        }

        public bool doesMzcOnHookRestorePreviousZone
        {
            get { return (nDeviceMZCOptions & MZCO_ONHOOK_RESTORES_ZONE) != 0; }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device")); }
                if (value)
                {
                    nDeviceMZCOptions |= MZCO_ONHOOK_RESTORES_ZONE;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~MZCO_ONHOOK_RESTORES_ZONE;
                }
            }
        }
        public bool doesMzcOffHookMuteActiveZones
        {
            get { return (nDeviceMZCOptions & MZCO_OFFHOOK_MUTES_ZONE) != 0; }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device")); }
                if (value)
                {
                    nDeviceMZCOptions |= MZCO_OFFHOOK_MUTES_ZONE;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~MZCO_OFFHOOK_MUTES_ZONE;
                }
            }
        }

        public bool isMzcDisablePhoneOffHookActions
        {
            get { return (nDeviceMZCOptions & MZCO_DISABLE_PHONE_OFF_HOOK) != 0; }
            set
            {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device")); }
                if (value)
                {
                    nDeviceMZCOptions |= MZCO_DISABLE_PHONE_OFF_HOOK;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~MZCO_DISABLE_PHONE_OFF_HOOK;
                }
            }
        }
        public bool isMzcAuxInAudio
        {
            get { return (nDeviceMZCOptions & MZCO_AUX_IN_TO_AUDIO) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
                if (value)
                {
                    nDeviceMZCOptions |= MZCO_AUX_IN_TO_AUDIO;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~MZCO_AUX_IN_TO_AUDIO;
                }
            }
        }
        public bool isMzcAuxEnabledIfSensorLow
        {
            get { return (nDeviceMZCOptions & MZCO_AUX_ON_IF_SENSOR_L) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
                if (value)
                {
                    nDeviceMZCOptions |= MZCO_AUX_ON_IF_SENSOR_L;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~MZCO_AUX_ON_IF_SENSOR_L;
                }
            }
        }
        public bool isMzcAnalogLoopback
        {
            get { return (nDeviceMZCOptions & MZCO_ANALOG_LOOPBACK) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
                if (value)
                {
                    nDeviceMZCOptions |= MZCO_ANALOG_LOOPBACK;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~MZCO_ANALOG_LOOPBACK;
                }
            }
        }

        public ZoneGroup getMzcZone(int zoneGroup)
        {
            // Wraps the stored 12 bytes of group zoneGroup with a name such as "ZoneGroup3"; an
            // index outside 0 to 7 throws IndexOutOfRangeException.
            return new ZoneGroup(String.Format("ZoneGroup{0}", zoneGroup), byMzcZones[zoneGroup]);
        }
        public void setMzcZone(int zoneGroup, ZoneGroup newGroup)
        {
            if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
            if (!isMzcDevice) { throw new Exception(String.Format("Can not set MZC settings on a non-MZC device"));}
            // Accepts indices 0 to 7, one for each entry of byMzcZones.
            if (zoneGroup < 0 || zoneGroup > 7)
            {
                throw new Exception(String.Format("Index {0} out of bounds, not 1-8", zoneGroup));
            }
            // Stores whatever array getByZones returns; SaveToArray copies 12 bytes from it.
            byMzcZones[zoneGroup] = newGroup.getByZones();
        }

        public bool isAgcDisabled {
            get { return (nIntercomOptionsBlind & CS_VOIP_AGCDISABLED) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_VOIP_AGCDISABLED;
                } else {
                    nIntercomOptionsBlind &= ~(uint)CS_VOIP_AGCDISABLED;
                }
            }
        }
        public bool isRelayAvailable {
            get { return (nIntercomOptions & CS_INTERCOM_RELAYAVAILABLE) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptions |= (ushort)CS_INTERCOM_RELAYAVAILABLE;
                } else {
                    nIntercomOptions &= (ushort)~CS_INTERCOM_RELAYAVAILABLE;
                }
            }
        }
        public bool isRelayInput {
            get { return (nIntercomOptions & CS_INTERCOM_RELAYINPUT) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptions |= (ushort)CS_INTERCOM_RELAYINPUT;
                } else {
                    nIntercomOptions &= (ushort)~CS_INTERCOM_RELAYINPUT;
                }
            }
        }
        public bool isRelayOnListen {
            get { return (nIntercomOptions & CS_INTERCOM_RELAYONLISTEN) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptions |= (ushort)CS_INTERCOM_RELAYONLISTEN;
                } else {
                    nIntercomOptions &= (ushort)~CS_INTERCOM_RELAYONLISTEN;
                }
            }
        }

        public bool isRelayOnTalk {
            get { return (nIntercomOptions & CS_INTERCOM_RELAYONTALK) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptions |= (ushort)CS_INTERCOM_RELAYONTALK;
                } else {
                    nIntercomOptions &= (ushort)~CS_INTERCOM_RELAYONTALK;
                }
            }
        }

        public bool isRelayOnPTT {
            get { return (nIntercomOptions & CS_INTERCOM_RELAYONPTT) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptions |= (ushort)CS_INTERCOM_RELAYONPTT;
                } else {
                    nIntercomOptions &= (ushort)~CS_INTERCOM_RELAYONPTT;
                }
            }
        }

        public bool isRelayFollowsSensor {
            get { return (nIntercomOptionsBlind & CS_OPTIONS_RELAY_FOLLOWS_SENSOR) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= (uint)CS_OPTIONS_RELAY_FOLLOWS_SENSOR;
                } else {
                    nIntercomOptionsBlind &= ~(uint)CS_OPTIONS_RELAY_FOLLOWS_SENSOR;
                }
            }
        }

        /** Turn on security alerts on unit? */
        public bool isSecurityEnabled {
            // Reads and writes the 0x4000 bit of the intercom options at offset 86.
            get { return (nIntercomOptions & CS_INTERCOM_UNUSED) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptions |= (ushort)CS_INTERCOM_UNUSED;
                } else {
                    nIntercomOptions &= (ushort)~CS_INTERCOM_UNUSED;
                }
            }
        }

        public bool isInputLineIn {
            get { return (nNicOptions & NIC_OPTIONS_LINE_IN) != 0; }
            set {
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nNicOptions |= (ushort)NIC_OPTIONS_LINE_IN;
                } else {
                    nNicOptions &= (ushort)~NIC_OPTIONS_LINE_IN;
                }
            }
        }
        public bool isInputLineInToSpeaker {
            get { return (nIntercomOptionsBlind & CS_OPTIONS_LINE_IN_TO_SPEAKER ) != 0; }
            set {
                // The mask is read before the read-only check, but nothing changes until the check
                // passes.
                uint thisbit = CS_OPTIONS_LINE_IN_TO_SPEAKER;
                if (bReadOnly) { throw new Exception(Sr7ReadOnlyMessage); }
                if (value)
                {
                    nIntercomOptionsBlind |= thisbit;
                } else {
                    nIntercomOptionsBlind &= ~thisbit;
                }
            }
        }
        /// <summary>
        /// Read-only: there is no setter, though nNicOptions can still change through NicOptions.
        /// </summary>
        public bool isICC3 { get { return (nNicOptions & NIC_OPTIONS_ICC3) != 0; } }

        public IP7AudioProfile AudioProfile { get { return audioProfile; }
            // Assigns without the read-only check, and the profile is not part of the record
            // SaveToArray builds.
            set { audioProfile = value;
            }
        }
    }
}
