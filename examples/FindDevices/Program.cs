// Finds the devices on the network and prints each device event, with the WiFi and audio-profile
// reports.
// Usage: FindDevices [MAC NEWNAME]   (with a MAC and a name, renames that unit, saves it and
// finds the devices again)
using System;
using System.Collections.Generic;
using System.Threading;
using ObleDor;

namespace FindDevices
{
    static class Program
    {
        /// <summary>
        /// Prints one line per event: the event name, then the family, MAC, name, address, version
        /// and board of the device's own family. WiFi and audio-profile events add an indented
        /// second line.
        /// </summary>
        static void Print(DAEventArgs e)
        {
            DeviceInterface device = e.DeviceInfo;
            // Reading another family's accessor throws, as the tests show for IP7 on an SR7 unit,
            // so the family is tested first. Any device that is neither IP7 nor SW7 is read as
            // SR7.
            if (device.isIP7Device)
                Console.WriteLine(string.Format("{0} IP7 {1} \"{2}\" {3} v{4} {5}", e.eventName, device.Mac, device.IP7.Name,
                    device.IP7.LocalIpAddress, device.IP7.Version, device.IP7.BoardTypeString));
            else if (device.isSW7Device)
                Console.WriteLine(string.Format("{0} SW7 {1} \"{2}\" {3} v{4} {5}", e.eventName, device.Mac, device.SW7.Name,
                    device.SW7.LocalIpAddress, device.SW7.Version, device.SW7.BoardTypeString));
            else
                Console.WriteLine(string.Format("{0} SR7 {1} \"{2}\" {3} v{4} {5}", e.eventName, device.Mac, device.SR7.Name,
                    device.SR7.LocalIpAddress, device.SR7.Version, device.SR7.BoardTypeString));

            if (e.Event == DAEvent.EVENT_WIFI_INFORMATION)
                Console.WriteLine(string.Format("    WiFi: SSID \"{0}\", address {1}/{2}, {3}", device.WiFi.SSID,
                    device.WiFi.WirelessAddress, device.WiFi.WirelessSubnet, device.WiFi.Encryption));
            if (e.Event == DAEvent.EVENT_IMIA)
            {
                IP7AudioProfile profile = device.isIP7Device ? device.IP7.AudioProfile : device.isSW7Device ? device.SW7.AudioProfile : device.SR7.AudioProfile;
                // In DeviceStandIn's profiles, register 1 is stored as the bytes 1, 0x01, 2, so
                // this prints "register 0x0101 = 2". The {2:x4} format pads the register to four
                // lower-case hex digits.
                Console.WriteLine(string.Format("    Audio profile {0} \"{1}\", register 0x{2:x4} = {3}", profile.ProfileNumber,
                    profile.Name, profile.GetRegister(1).Register, profile.GetRegister(1).Value));
            }
        }

        static void Main(string[] args)
        {
            Dictionary<string, DeviceInterface> devices = new Dictionary<string, DeviceInterface>();
            Control control = new Control();
            control.DeviceHandler += (sender, e) =>
            {
                lock (devices)
                    devices[e.DeviceInfo.Mac] = e.DeviceInfo;
                Print(e);
            };

            control.Listen();
            control.FindDevices();
            // Answers arrive as events after FindDevices returns, so Main waits three seconds
            // before it looks up the MAC. A unit that answers later is not renamed.
            Thread.Sleep(3000);

            DeviceInterface device;
            // The library's MACs are lower case with colons, as in 00:1b:61:00:07:02, so an
            // argument such as 00:1B:61:00:07:02 is lowered to match. Any other count of
            // arguments, or an unknown MAC, skips the rename.
            if (args.Length == 2 && devices.TryGetValue(args[0].ToLowerInvariant(), out device))
            {
                // The device in an event is read-only: edit and save a copy.
                DeviceInterface copy = device.MakeCopy();
                if (copy.isIP7Device)
                    copy.IP7.Name = args[1];
                else if (copy.isSW7Device)
                    copy.SW7.Name = args[1];
                else
                    copy.SR7.Name = args[1];
                // Save's result is printed as it is. The unit's answer to the save comes back as
                // an event, and the one-second wait lets it arrive before the next find.
                Console.WriteLine(string.Format("Save: {0}", copy.Save()));
                Thread.Sleep(1000);

                control.FindDevices();
                Thread.Sleep(2000);
            }
            control.StopListen();
        }
    }
}
