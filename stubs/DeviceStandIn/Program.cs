// Device stand-in: a plain stand-in for one IP7, one SW7 and one SR7 unit on the private LAN that
// stubs/lan.sh builds. It is not a device: it holds one configuration record per family, laid out
// as the library's parsers read them (IP7DeviceInterface, SW7DeviceInterface, SR7DeviceInterface
// updateDevice), answers each find request with its family's record, keeps a record that a save
// sends, and prints each request it gets.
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
        public byte[] Record;
    }

    static class Program
    {
        static Unit MakeUnit(string find, string answer, string set, string saved, int size, byte macLast, IPAddress address, string name)
        {
            Unit unit = new Unit { Find = find, Answer = answer, Set = set, Saved = saved, Record = new byte[size] };
            Buffer.BlockCopy(new byte[] { 0x00, 0x1B, 0x61, 0x00, 0x07, macLast }, 0, unit.Record, 0, 6);
            Buffer.BlockCopy(address.GetAddressBytes(), 0, unit.Record, 7, 4);
            Buffer.BlockCopy(new byte[] { 255, 255, 255, 0 }, 0, unit.Record, 11, 4);
            // IP7 names its unit at 46, SW7 and SR7 at 38, in a 48-byte field.
            byte[] nameBytes = Encoding.ASCII.GetBytes(name);
            Buffer.BlockCopy(nameBytes, 0, unit.Record, find == "FIND" ? 46 : 38, nameBytes.Length);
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

        static int Main(string[] args)
        {
            IPAddress address = IPAddress.Parse(args[0]);
            string[] firmware = (args.Length > 1 ? args[1] : "7.1").Split('.');
            int major = int.Parse(firmware[0]);
            int minor = int.Parse(firmware[1]);

            Unit ip7 = MakeUnit("FIND", "IMIN", "SETT", "SETC", IP7RecordSize(major, minor), 0x01, address, "IP7 Stand-in");
            ip7.Record[40] = (byte)major;
            ip7.Record[41] = (byte)minor;
            ip7.Record[115] = 2;
            if (ip7.Record.Length > 136)
            {
                ip7.Record[136] = 2;    // Desktop/Wall Mount
            }

            Unit sw7 = MakeUnit("FINd", "IMIn", "SETt", "SETc", 1024, 0x02, address, "SW7 Stand-in");
            sw7.Record[35] = 2;
            sw7.Record[36] = 5;
            sw7.Record[109] = 15;       // MZC

            Unit sr7 = MakeUnit("FInd", "IMin", "SEtt", "SEtc", 1024, 0x03, address, "SR7 Stand-in");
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
