// Finds the devices on the network and prints each device event.
// Usage: FindDevices [MAC NEWNAME]   (with a MAC and a name, renames that unit and saves it)
using System;
using System.Threading;
using ObleDor;

namespace FindDevices
{
    static class Program
    {
        static void Print(PelsaTra e)
        {
            DeviceInterface device = e.DeviceInfo;
            if (device.isIP7Device)
                Console.WriteLine(string.Format("{0} IP7 {1} \"{2}\" {3} v{4} {5}", e.eventName, device.Mac, device.IP7.Name,
                    device.IP7.LocalIpAddress, device.IP7.Version, device.IP7.BoardTypeString));
            else if (device.isSW7Device)
                Console.WriteLine(string.Format("{0} SW7 {1} \"{2}\" {3} v{4} {5}", e.eventName, device.Mac, device.SW7.Name,
                    device.SW7.LocalIpAddress, device.SW7.Version, device.SW7.BoardTypeString));
            else
                Console.WriteLine(string.Format("{0} SR7 {1} \"{2}\" {3} v{4} {5}", e.eventName, device.Mac, device.SR7.Name,
                    device.SR7.LocalIpAddress, device.SR7.Version, device.SR7.BoardTypeString));
        }

        static void Main(string[] args)
        {
            Control control = new Control();
            control.DeviceHandler += (sender, e) => Print(e);

            control.Listen();
            control.FindDevices();
            Thread.Sleep(3000);
            control.StopListen();
        }
    }
}
