/*
 * Parses a fixed-length audio profile packet into a MAC, a profile number, six option bytes, a
 * name and 128 register/value pairs, and keeps a copy of the raw bytes. Copying a profile reparses
 * that saved packet. A register pair class and a six-byte MAC holder are defined here too; the
 * holder's static helpers check a packet's leading bytes and format MACs as text. Name can be set
 * only after bReadOnly is cleared from inside the assembly.
 */
using System;

namespace ObleDor
    {
    public class IP7AudioProfile
        {

        MacAddress mac;

        UInt16 nProfileNumber;

        string sName;

        byte[] byOptions = new byte[6];

        byte[] byPacket;

        AudioProfileReg[] audioProfileRegisters = new AudioProfileReg[128];

        internal bool bReadOnly = true;

        /// <summary>
        /// Reparses the source's saved packet, so the copy gets its own arrays and starts read-only
        /// whatever the source's flag.
        /// </summary>
        public IP7AudioProfile(IP7AudioProfile profile)
            {
            if (!update(profile.byPacket))
                throw new Exception(string.Format(
                                        "IP7AudioProfile: Copy of IMIA packet information not valid, len={0}",
                                        profile.byPacket.Length));
            }


        public IP7AudioProfile(byte[] packet)
            {
            if (!update(packet))
                throw new Exception(string.Format(
                                        "IP7AudioProfile: Initial IMIA packet information not valid, len={0}",
                                        packet.Length));
    
            }

        /// <summary>
        /// Little-endian layout: bytes 0-5 MAC, 6-7 profile number, 8-13 options, 14-77
        /// zero-terminated ASCII name, then 128 three-byte entries from 78. An invalid packet
        /// throws.
        /// </summary>
        public bool update(byte[] packet)
            {
            // Validate input buffer
            if (!isValidPacket(packet))
                {
                throw new Exception(string.Format(
                                        "IP7AudioProfile:update: IMIA packet information not valid, len={0}",
                                        packet.Length));
                }

            // Save original buffer for future use/diagnostic purposes
            byPacket = new byte[packet.Length];
            Buffer.BlockCopy(packet, 0, byPacket, 0, packet.Length);

            mac = new MacAddress(packet, 0);

            nProfileNumber = PacketUtils.getUInt16(packet, 6);

            Buffer.BlockCopy(packet, 8, byOptions, 0, 6);

            sName = PacketUtils.ArrayToString(packet, 14, 64);

            // Entry i holds a two-byte register at 78+3i and its value byte after it; i = 127
            // reads 459-460 and value 461, the last byte of 462.
            for(int i=0; i< 128; i++)
                {
                audioProfileRegisters[i] = new AudioProfileReg(
                    PacketUtils.getUInt16(packet, 78 + (i * 3)),
                    packet[78 +(i*3) + 2]);
                }

            return true;
            }

        public static bool isValidPacket(byte[] packet)
            {
            if (!MacAddress.isValidMac(packet))
                {
                return false;
                }

            if (packet.Length != 462)   // 78 + (128 * 3)
                return false;

            return true;
            }

        /// <summary>
        /// Only matches devices already in the list, of any family, and never adds one. The MAC at
        /// the packet's start is compared as lower-case colon-separated text, so a WiFi report
        /// finds its device too.
        /// </summary>
        public static DeviceInterface findDevice(byte[] packet, Info classInfo)
            {
            string mac = MacAddress.ToString(packet);

            // Device must be already in device chain
            lock (classInfo.oLockDevices)
                {
                foreach (DeviceInterface device in classInfo.Devices)
                    {
                    if (device.Mac == mac)
                        return device;
                    }

                return null;
                }
            }

        public string Mac { get { return mac.ToString(); } }
 
        public string Name
            {
                get { return sName; }
                set 
                {
                // Only the setter checks the flag; reading is always allowed.
                if(bReadOnly) throw new Exception(string.Format("IP7DeviceInterface is READONLY, must use DeviceInterface.MakeCopy() to create an editable object"));
                sName = value;
                }
            }

        public UInt16 ProfileNumber
            {
            get { return nProfileNumber; }
         }

    
        /// <summary>
        /// index must be 0-127. The stored object is returned, so setting its Register or Value
        /// changes this profile.
        /// </summary>
        public AudioProfileReg GetRegister(int index)
            {
            return audioProfileRegisters[index];
            }
        }
    public class AudioProfileReg
        {
        UInt16 reg;
        byte nValue;

        public AudioProfileReg(UInt16 register, byte value)
            {
            reg = register;
            nValue = value;
            }

        public UInt16 Register
            {
            get { return reg; }
            set { reg = value; }
            }

        public byte Value
            {
            get { return nValue; }
            set { nValue = value; }
            }

        }

    public class MacAddress
        {
        byte[] macData = new byte[6];

        /// <summary>
        /// Copies six bytes from src; throws when fewer remain, e.g. src 4 in an 8-byte buffer.
        /// </summary>
        public MacAddress(byte[] macBytes, int src)
            {
            if (macBytes.Length < src + 6)
                throw new Exception(string.Format("MacAddress: Invalid buffer size, {0} bytes", macBytes.Length));

            Buffer.BlockCopy(macBytes, src, macData, 0, 6);
            }

        public static bool isValidMac(byte[] macBytes)
            {
            return isValidMac(macBytes, 0);
            }

        /// <summary>
        /// Checks only the three bytes at src against a fixed prefix; the other three may be
        /// anything.
        /// </summary>
        public static bool isValidMac(byte[] macBytes, int src)
            {
            return (macBytes[src] == 0x00) && (macBytes[src + 1] == 0x1B) && (macBytes[src + 2] == 0x61);
            }

        /// <summary>
        /// Formats the first six bytes as lower-case hex pairs, e.g. 1,2,3,4,5,0xAB gives
        /// 01:02:03:04:05:ab, the same form as the instance ToString.
        /// </summary>
        public static string ToString(byte[] macData)
            {
            return string.Format("{0:x2}:{1:x2}:{2:x2}:{3:x2}:{4:x2}:{5:x2}", macData[0], macData[1], macData[2],
                                 macData[3], macData[4], macData[5]);
            }

        public override string ToString()
            {
            return string.Format("{0:x2}:{1:x2}:{2:x2}:{3:x2}:{4:x2}:{5:x2}", macData[0], macData[1], macData[2],
                                 macData[3], macData[4], macData[5]);
            }

        /// <summary>
        /// Returns the stored array itself, so writing into it changes this address.
        /// </summary>
        public byte[] GetBytes { get { return macData; } }

        }
    }
