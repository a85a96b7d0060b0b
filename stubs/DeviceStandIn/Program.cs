// Device stand-in: a plain stand-in for one IP7, one SW7 and one SR7 unit on the private LAN that
// stubs/lan.sh builds. It is not a device: it holds one configuration record per family, laid out
// as the library's parsers read them (IP7DeviceInterface, SW7DeviceInterface, SR7DeviceInterface
// updateDevice), answers each find request with its family's record, keeps a record that a save
// sends, sends its WiFi (IP7) and audio-profile reports after each answer to a find, and prints
// each request it gets.
// Usage: DeviceStandIn ADDRESS [IP7_FIRMWARE]   (ADDRESS: this side's address; firmware 7.1 or 5.3)
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DeviceStandIn
{
    class Unit
    {
        public string Find;     // the find request's header
        public string Answer;   // header of the answer to a find
        public string Set;      // header of a save
        public string Saved;    // header of the answer to a save
        public string Profile;  // header of the audio-profile report
        public byte[] Record;
        public byte[] ProfileRecord;
        public byte[] WiFiRecord;
    }

    static class Program
    {
        static readonly byte[] Mask = { 255, 255, 255, 0 };

        static void Put(byte[] record, int offset, byte[] value)
        {
            Buffer.BlockCopy(value, 0, record, offset, value.Length);
        }

        static void Put(byte[] record, int offset, string text)
        {
            Put(record, offset, Encoding.ASCII.GetBytes(text));
        }

        static Unit MakeUnit(string find, string answer, string set, string saved, string profile, int size, byte macLast, IPAddress address, string name)
        {
            Unit unit = new Unit { Find = find, Answer = answer, Set = set, Saved = saved, Profile = profile, Record = new byte[size] };
            Put(unit.Record, 0, new byte[] { 0x00, 0x1B, 0x61, 0x00, 0x07, macLast });
            Put(unit.Record, 7, address.GetAddressBytes());
            Put(unit.Record, 11, Mask);
            // IP7 names its unit at 46, SW7 and SR7 at 38, in a 48-byte field.
            Put(unit.Record, find == "FIND" ? 46 : 38, name);

            // Audio profile: MAC, profile number at 6, options at 8, name at 14, then 128
            // registers of a 16-bit address and a value from 78.
            unit.ProfileRecord = new byte[462];
            Buffer.BlockCopy(unit.Record, 0, unit.ProfileRecord, 0, 6);
            unit.ProfileRecord[6] = macLast;
            Put(unit.ProfileRecord, 14, name + " profile");
            for (int i = 0; i < 128; i++)
            {
                unit.ProfileRecord[78 + i * 3] = (byte)i;
                unit.ProfileRecord[78 + i * 3 + 1] = 0x01;
                unit.ProfileRecord[78 + i * 3 + 2] = (byte)(2 * i);
            }
            return unit;
        }

        // The record size that IP7 firmware major.minor uses.
        static int IP7RecordSize(int major, int minor)
        {
            if (major == 3) return 117;
            if (major == 4 || (major == 5 && minor <= 2)) return 144;
            if (major == 5) return 192;
            if (major == 6 || (major == 7 && minor == 0)) return 512;
            return 1024;
        }

        static void Send(UdpClient udp, string header, byte[] record, IPEndPoint to)
        {
            byte[] packet = new byte[record.Length + 4];
            Buffer.BlockCopy(Encoding.ASCII.GetBytes(header), 0, packet, 0, 4);
            Buffer.BlockCopy(record, 0, packet, 4, record.Length);
            udp.Send(packet, packet.Length, to);
        }

        static void Main(string[] args)
        {
            IPAddress address = IPAddress.Parse(args[0]);
            string[] firmware = (args.Length > 1 ? args[1] : "7.1").Split('.');
            int major = int.Parse(firmware[0]);
            int minor = int.Parse(firmware[1]);

            Unit ip7 = MakeUnit("FIND", "IMIN", "SETT", "SETC", "IMIA", IP7RecordSize(major, minor), 0x01, address, "IP7 Stand-in");
            ip7.Record[40] = (byte)major;
            ip7.Record[41] = (byte)minor;
            ip7.Record[115] = 2;
            if (ip7.Record.Length > 136)
            {
                ip7.Record[136] = 2;    // Desktop/Wall Mount
            }

            // WiFi report of type 0 (the 32 bits at 6): AP MAC at 12, flags at 18, SSID at 22,
            // passphrase at 86, wireless address, subnet, gateway and DNS from 278, encryption,
            // channel, strength and status from 294, wired address and subnet from 298.
            ip7.WiFiRecord = new byte[522];
            Buffer.BlockCopy(ip7.Record, 0, ip7.WiFiRecord, 0, 6);
            Put(ip7.WiFiRecord, 12, new byte[] { 0x02, 0x00, 0x00, 0x00, 0x0A, 0x01 });
            Put(ip7.WiFiRecord, 22, "StandInNet");
            Put(ip7.WiFiRecord, 86, "stand-in passphrase");
            Put(ip7.WiFiRecord, 278, address.GetAddressBytes());
            Put(ip7.WiFiRecord, 282, Mask);
            Put(ip7.WiFiRecord, 294, new byte[] { 3, 6, 70, 1 });   // WPA2_PSK, channel 6
            Put(ip7.WiFiRecord, 298, address.GetAddressBytes());
            Put(ip7.WiFiRecord, 302, Mask);

            Unit sw7 = MakeUnit("FINd", "IMIn", "SETt", "SETc", "IMIa", 1024, 0x02, address, "SW7 Stand-in");
            sw7.Record[35] = 2;
            sw7.Record[36] = 5;
            sw7.Record[109] = 15;       // MZC

            Unit sr7 = MakeUnit("FInd", "IMin", "SEtt", "SEtc", "IMia", 1024, 0x03, address, "SR7 Stand-in");
            sr7.Record[35] = 1;
            sr7.Record[36] = 4;
            sr7.Record[109] = 17;       // Ceiling Speaker

            List<Unit> units = new List<Unit> { ip7, sw7, sr7 };

            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 1459));
            udp.JoinMulticastGroup(IPAddress.Parse("224.0.23.59"));
            udp.EnableBroadcast = true;
            Console.WriteLine(string.Format("Device stand-in listening on {0}:1459, IP7 firmware {1}.{2}", address, major, minor));

            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet = udp.Receive(ref from);
                string header = Encoding.ASCII.GetString(packet, 0, Math.Min(4, packet.Length));
                Console.WriteLine(string.Format("{0} bytes \"{1}\" from {2}", packet.Length, header, from));

                foreach (Unit unit in units)
                {
                    if (header == unit.Find)
                    {
                        Send(udp, unit.Answer, unit.Record, from);
                        if (unit.WiFiRecord != null)
                        {
                            Send(udp, "IMIW", unit.WiFiRecord, from);
                        }
                        Send(udp, unit.Profile, unit.ProfileRecord, from);
                    }
                    else if (header == unit.Set && packet.Length > 10 && packet.AsSpan(4, 6).SequenceEqual(unit.Record.AsSpan(0, 6)))
                    {
                        unit.Record = packet.AsSpan(4).ToArray();
                        Send(udp, unit.Saved, unit.Record, from);
                    }
                }
            }
        }
    }
}
