/*
 * Decodes a device's fixed-layout Wi-Fi configuration packet into fields and exposes them through
 * properties. The packet constructor fills the list of encryption types and then calls
 * updateDevice. updateDevice only checks the length of a 266-byte packet. It decodes a 522-byte
 * packet at fixed byte offsets into strings, dotted addresses and small numbers. Every public
 * setter throws while bReadOnly is true, and the wireless address setters also throw while the
 * DHCP flag bit is set. Setters change only the decoded fields, while byConfig keeps the bytes as
 * received.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace ObleDor
{
    public class IP7WiFiInterface
    {
        #region Public Functions
        /// <summary>
        /// Rebuilds the fields by decoding the source's stored packet bytes again rather than
        /// copying its fields, so values changed through the source's setters are not carried over.
        /// The encryption type list becomes the same list object as the source's, and bReadOnly
        /// keeps its default of true.
        /// </summary>
        public IP7WiFiInterface(IP7WiFiInterface device)
        {
            updateDevice(device.byConfig);
            this.encryptionTypes = device.encryptionTypes;
        }

        public IP7WiFiInterface(byte[] packet)
        {
            // The list is filled before updateDevice so the Encryption getter can index it. Each
            // entry sits at the index equal to its Value, 0 to 5, so a list position and the
            // packet's encryption byte coincide.
            encryptionTypes.Add(new EncryptionType("Open", 0));
            encryptionTypes.Add(new EncryptionType("WEP", 1));
            encryptionTypes.Add(new EncryptionType("WPA_PSK", 2));
            encryptionTypes.Add(new EncryptionType("WPA2_PSK", 3));
            encryptionTypes.Add(new EncryptionType("WPA_WPA2_PSK", 4));
            encryptionTypes.Add(new EncryptionType("WPA2_Enterprise", 5));

            updateDevice(packet);
        }

        public void updateDevice(byte[] config)
        { 
            // A 266-byte packet is access point information: it is checked and leaves the fields
            // alone, and only a 522-byte packet updates them.
            if (config.Length == 266)
            {
                updateApInformation(config);
                return;
            }
            // Any length other than 266 or 522 throws before any field is touched, so a rejected
            // packet leaves the previous values in place.
            if (config.Length != 522)
            {
                throw new System.Exception(String.Format("IP7WiFiInterface: updateDevice: packet length expected to be {0} was {1}",
                                                522, config.Length));
            }
            // A private copy is kept so that later changes to the caller's array cannot alter
            // byConfig, which the copy constructor decodes again.
            byConfig = new byte[config.Length];
            System.Buffer.BlockCopy(config, 0, byConfig, 0, config.Length);

            // Each string field spans 64 bytes and each address 4 bytes. The fields read here end
            // at byte 333; bytes before 12 and after 333 are kept only in byConfig.
            APMac = new MacAddress(config, 12);
            nFlags = PacketUtils.getUInt32(config, 18);
            sSSID = PacketUtils.ArrayToString(config, 22, 64);
            sPhrase = PacketUtils.ArrayToString(config, 86, 64);
            sUserName = PacketUtils.ArrayToString(config, 150, 64);
            sPassword = PacketUtils.ArrayToString(config, 214, 64);
            IPAddress conv = new IPAddress(PacketUtils.getUInt32(config, 278));
            sWifiAddress = conv.ToString();
            conv = new IPAddress(PacketUtils.getUInt32(config, 282));
            sWifiSubnet = conv.ToString();
            conv = new IPAddress(PacketUtils.getUInt32(config, 286));
            sWifiGateway = conv.ToString();
            conv = new IPAddress(PacketUtils.getUInt32(config, 290));
            sWifiDns = conv.ToString();
            // These four are single bytes widened to uint, so each holds 0 to 255. nEncryption
            // later indexes encryptionTypes, whose entries cover 0 to 5, and a larger byte makes
            // the Encryption getter throw ArgumentOutOfRangeException.
            nEncryption = config[294];
            nChannel = config[295];
            nStrength = config[296];
            nStatus = config[297];
            conv = new IPAddress(PacketUtils.getUInt32(config, 298));
            sEthAddress = conv.ToString();
            conv = new IPAddress(PacketUtils.getUInt32(config, 302));
            sEthSubnet = conv.ToString();
            conv = new IPAddress(PacketUtils.getUInt32(config, 306));
            sEthGateway = conv.ToString();
            conv = new IPAddress(PacketUtils.getUInt32(config, 310));
            sEthDns = conv.ToString();
            // From here to the end of the message is not specified in the DSPIP.h message file
            conv = new IPAddress(PacketUtils.getUInt32(config, 314));
            sEthDhcpStartAddress = conv.ToString();
            nEthDhcpAddressCount = PacketUtils.getUInt32(config, 318);
            sImageVersion = String.Format("{0}.{1}.{2}.{3}", config[322],
                                                    config[323],
                                                    config[324],
                                                    config[325]);
            sListenerVersion = String.Format("{0}.{1}.{2}.{3}", config[326],
                                                    config[327],
                                                    config[328],
                                                    config[329]);
            conv = new IPAddress(PacketUtils.getUInt32(config, 330));
            sSupportCentralAddress = conv.ToString();
        }

        /// <summary>
        /// Only validates the length: a 266-byte packet passes without changing any field, and any
        /// other length throws.
        /// </summary>
        internal void updateApInformation(byte[] config)
        {
            if (config.Length != 266)
            {
                throw new System.Exception(String.Format("IP7WiFiInterface: updateApInformation: packet length expected to be {0} was {1}",
                    266, config.Length));
            }
        }
        #endregion

        #region Private Data

        private const string IPwReadOnlyMessage = "IP7WiFiInterface is READONLY, must use DeviceInterface.MakeCopy() to create an editable object";
        private const string IPwNotStaticMessage = "IP7WiFiInterface: DHCP is set, only available to SET in static addressing mode";
        /// <summary>
        /// Copy of the last 522-byte packet decoded; null until one has been.
        /// </summary>
        private byte[] byConfig;
        /// <summary>
        /// Checked first by every public setter; while true, each of them throws before changing
        /// anything.
        /// </summary>
        internal bool bReadOnly = true;
        // Wifi AP Information

        MacAddress APMac;           // AP mac (addr 12) not sure what this is for.

        List<EncryptionType> encryptionTypes = new List<EncryptionType>();


        // Configurable data 
        uint nFlags;                // 18
        /// <summary>
        /// DHCP state is bit 0 of nFlags, and the other bits are left as they are. With nFlags 0x5,
        /// isDHCP reads true, and setting it false leaves 0x4.
        /// </summary>
        public Boolean	isDHCP                                { get { return (nFlags & 1u) == 1u; } 
                                                                set { 
                                                                        if (bReadOnly) {
                                                                              throw new System.Exception(IPwReadOnlyMessage); 
                                                                        }
                                                                        if (value == true) {
                                                                            nFlags |= 1u;
                                                                        }
                                                                        else {
                                                                            nFlags &= (~1u);
                                                                        }
                                                                    } 
                                                              }
                                                                      
        string sSSID;
        public string	SSID    
        { 
            get { 
                return sSSID;                               
            } 
            set {
                if (bReadOnly) {
                    throw new System.Exception(IPwReadOnlyMessage); 
                }
                sSSID = value;
            } 
        }                                    // 22
        string sPhrase;
        public string Passphrase
        {
            get
            {
                return sPhrase;
            }
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(IPwReadOnlyMessage);
                }
                sPhrase = value;
            }
        }                  // 86

        string sUserName;  // 150
                            // 214
        string sPassword;
        uint nEncryption;               // 294
        public EncryptionType Encryption
        {
            get
            {
                // Treats the packet's encryption byte as a position in the list.
                return encryptionTypes[(int)nEncryption];
            }
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(IPwReadOnlyMessage);
                }
                // Matches on Value only, not on the title, and stores the matching entry's list
                // index, so a value of 3 finds WPA2_PSK at index 3. A Value absent from the list
                // throws and leaves nEncryption unchanged.
                for (uint i = 0; i < encryptionTypes.Count; i++)
                {
                    if (encryptionTypes[(int)i].Value == value.Value)
                    {
                        nEncryption = i;
                        return;
                    }
                }
                throw new System.Exception(String.Format("IP7WiFiInterface: Could not find encryption type '{0}' {1} in list", value.ToString(), value.Value));
            }
        }

        public List<EncryptionType> EncryptionTypes
        {
            get
            {
                // Returns the live list, so a caller that changes it changes the entries
                // Encryption reads and writes.
                return encryptionTypes;
            }
        }

        public String AP_MAC
        {
            get { return APMac.ToString(); }
        }
        uint nChannel;                                  // 295
        uint nStrength;                                 // 296
        uint nStatus;                                   // 297

        string sEthAddress;                             // 298
        string sEthSubnet;                              // 302
        string sEthGateway;                             // 306
        string sEthDns;                                 // 310

        // Not documented above
        string sEthDhcpStartAddress;                    // 314
        public Boolean	isAltNetwork      { 
                                                            get 
                                                            { 
                                                                return ((sEthDhcpStartAddress != "0.0.0.0") &&
                                                                (sEthDhcpStartAddress != "192.168.3.1"));
                                                            } 
                                                            set 
                                                            {
                                                                if (bReadOnly) {
                                                                    throw new System.Exception(String.Format("IP7WiFiInterface:isAltNetwork: Can NOT write to a read-only object.  Make a copy and write to that version"));
                                                                }
                                                                sEthDhcpStartAddress = value ? "172.16.3.1" : "192.168.3.1";
                                                            } 
                                                        }
        uint nEthDhcpAddressCount;                      // 318
        string sImageVersion;                           // 322
        string sListenerVersion;                        // 326
        string sSupportCentralAddress;
        #endregion


        #region Wireless Addresses
        // Static addressing. Only available to SET in static addressing mode (check isDHCP for state).
        string sWifiAddress;                              // 278
        /// <summary>
        /// The read-only check comes before the DHCP check, so a read-only object reports the
        /// read-only message even in DHCP mode. The string is stored as given without parsing, and
        /// the three setters below follow the same pattern.
        /// </summary>
        public String WirelessAddress { get { return sWifiAddress; } set { if (bReadOnly) throw new System.Exception(IPwReadOnlyMessage); if (isDHCP) throw new System.Exception(IPwNotStaticMessage); sWifiAddress = value; } }
        string sWifiSubnet;                               // 282
        public String WirelessSubnet { get { return sWifiSubnet; } set { if (bReadOnly) throw new System.Exception(IPwReadOnlyMessage); if (isDHCP) throw new System.Exception(IPwNotStaticMessage); sWifiSubnet = value; } }
        string sWifiGateway;                              // 286
        public String WirelessGateway { get { return sWifiGateway; } set { if (bReadOnly) throw new System.Exception(IPwReadOnlyMessage); if (isDHCP) throw new System.Exception(IPwNotStaticMessage); sWifiGateway = value; } }
        string sWifiDns;                                  // 290
        public String WirelessDns { get { return sWifiDns; } set { if (bReadOnly) throw new System.Exception(IPwReadOnlyMessage); if (isDHCP) throw new System.Exception(IPwNotStaticMessage); sWifiDns = value; } }


        #endregion
    }
}
