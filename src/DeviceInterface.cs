/*
 * Wraps a device of one family, IP7, SW7 or SR7, chosen by the DeviceType given with its packet,
 * and forwards updates, saves and MAC lookups to that member. Objects start read-only. MakeCopy
 * and the internal write-copy constructor build editable copies from each member's MakeCopy, while
 * the public copy constructors stay read-only. The typed accessors throw for a device of another
 * family. The static half drives discovery: each family's request goes through every adapter to a
 * multicast group and to the broadcast address, and findDevice hands a reply to that family's
 * lookup.
 */
using System;
using System.Net;

namespace ObleDor
    {
    public class DeviceInterface
        {

        // Can only have one of these
        IP7DeviceInterface IP7Device;
        SW7DeviceInterface SW7Device;
        SR7DeviceInterface SR7Device;

        // Internal/External use only, can not be modified by user space
        bool bReadOnly = true;
        Info classInfo;

        /// <summary>
        /// Builds only the member matching type; any other DeviceType, WiFi included, throws.
        /// </summary>
        public DeviceInterface(Info classInfo, byte[] packet, DeviceType type)
            {
            this.classInfo = classInfo;
            if (type == DeviceType.TYPE_IP7)
                    IP7Device = new IP7DeviceInterface(classInfo, packet);   
            else if (type == DeviceType.TYPE_SW7)
                    SW7Device = new SW7DeviceInterface(classInfo, packet);
            else if (type == DeviceType.TYPE_SR7)
                SR7Device = new SR7DeviceInterface(classInfo, packet);
            else
                throw new Exception(string.Format("DeviceInterface: Unknown type {0}",type));
            }

        /// <summary>
        /// Copies through each member's copy constructor and leaves bReadOnly at its default of
        /// true, so the result is still read-only.
        /// </summary>
        public DeviceInterface(DeviceInterface device)
            {
            this.classInfo = device.classInfo;

            if(device.IP7Device != null)
                IP7Device = new IP7DeviceInterface(device.IP7Device);

            if (device.SW7Device != null)
                SW7Device = new SW7DeviceInterface(device.SW7Device);

            if (device.SR7Device != null)
                SR7Device = new SR7DeviceInterface(device.SR7Device);
            }

        public DeviceInterface(IP7DeviceInterface device)
        {
            this.classInfo = device.classInfo;
            IP7Device = new IP7DeviceInterface(device);
        }

        public DeviceInterface(SW7DeviceInterface device)
        {
            this.classInfo = device.classInfo;
            SW7Device = new SW7DeviceInterface(device);
        }

        /// <summary>
        /// bWriteCopy is never read; passing it only selects this overload, which builds an
        /// editable copy from each member's MakeCopy.
        /// </summary>
        internal DeviceInterface(DeviceInterface device, bool bWriteCopy)
            {
            bReadOnly = false;
            this.classInfo = device.classInfo;

            if (device.IP7Device != null)
                IP7Device = device.IP7Device.MakeCopy();
            
            if (device.SW7Device != null)
                SW7Device = device.SW7Device.MakeCopy();

            if (device.SR7Device != null)
                SR7Device = device.SR7Device.MakeCopy();
            }

        public DeviceInterface MakeCopy()
            {
            return new DeviceInterface(this, true) { bReadOnly = false };
            }

        /// <summary>
        /// Saves the first member present in the order IP7, SW7, SR7, and throws when none is set.
        /// </summary>
        public bool Save()
            {
            if (IP7Device != null)
                return IP7Device.Save();
            else if (SW7Device != null)
                return SW7Device.Save();
            else if (SR7Device != null)
                return SR7Device.Save();

            throw new Exception(string.Format("Can not find a device to save"));       
            }

        /// <summary>
        /// WiFi packets update the IP7 member, which is where the WiFi getter reads WiFi details.
        /// Each branch calls its member without a null check, so that member must exist. Returns
        /// false only for a type matching no branch.
        /// </summary>
        public bool updateDevice(byte[] packet, DeviceType type)
            {
            if (type == DeviceType.TYPE_IP7)
                {
                IP7Device.updateDevice(packet);
                return true;
                }
            else if (type == DeviceType.TYPE_SW7)
                {
                SW7Device.updateDevice(packet);
                return true;
                }
            else if (type == DeviceType.TYPE_WIFI)
                {
                IP7Device.updateWiFi(packet);
                return true;
                }

            if (type == DeviceType.TYPE_SR7)
                {
                SR7Device.updateDevice(packet);
                return true;
                }
            
            return false;
            }

        /// <summary>
        /// True for objects built from packets or by the public copy constructors; MakeCopy output
        /// is editable.
        /// </summary>
        public bool isReadOnly { get { return bReadOnly; } }

        public bool isIP7Device
            {
            get { return IP7Device != null; }
            }

        public bool isSW7Device
            {
            get { return SW7Device != null; }
            }

        public bool isSR7Device
            {
            get { return SR7Device != null; }
            }

        /// <summary>
        /// Needs an IP7 device: it reads IP7Device without a null check, and the WiFi getter relies
        /// on it.
        /// </summary>
        public bool isWiFiDevice
            {
            get { return IP7Device.isWiFiDevice; }
            }

        /// <summary>
        /// Throws, rather than returning null, for a device of another family; check isIP7Device
        /// first to avoid the exception.
        /// </summary>
        public IP7DeviceInterface IP7
            {
            get
                {
                if(!isIP7Device)
                    throw new Exception(string.Format("DeviceInterface:IP7: This device is NOT an IP7"));

                return IP7Device;
                }
            }

        public SW7DeviceInterface SW7
            {
            get
                {
                if (!isSW7Device)
                    throw new Exception(string.Format("DeviceInterface:SW7: This device is NOT an SW7"));

                return SW7Device;
                }
            }

        public IP7WiFiInterface WiFi
            {
            get
                {
                if (!isWiFiDevice)
                    throw new Exception(string.Format("DeviceInterface:WiFI: This device is NOT an WiFi"));

                return IP7Device.WiFiInterface;
                }
            }


        public SR7DeviceInterface SR7
            {
            get
                {
                if (!isSR7Device)
                    throw new Exception(string.Format("DeviceInterface:SR7: This device is NOT an SR7"));

                return SR7Device;
                }
            }

        /// <summary>
        /// Checks the families in the order IP7, SW7, SR7 and throws when none is set.
        /// </summary>
        public string Mac { 
            get
            {
                if (isIP7Device) return IP7Device.Mac;
                if (isSW7Device) return SW7Device.Mac;
                if (isSR7Device) return SR7Device.Mac;

                throw new Exception(string.Format("DeviceInterface:Mac no device information, not IP7 nor SW7"));
            }
         }

        /// <summary>
        /// Dispatches on type; WiFi and any other type throw.
        /// </summary>
        internal static DeviceInterface findDevice(byte[] packet, DeviceType type, Info classInfo)
            {
            if (type == DeviceType.TYPE_IP7)
                    return IP7DeviceInterface.findDevice(packet, classInfo);
            else if (type == DeviceType.TYPE_SW7)
                return SW7DeviceInterface.findDevice(packet, classInfo);
            else if (type == DeviceType.TYPE_SR7)
                return SR7DeviceInterface.findDevice(packet, classInfo);

            throw new Exception(string.Format("DeviceInterface:findDevice: unknown type {0}", type));
            }

        /// <summary>
        /// Sends all three discovery requests back to back; nothing here reads replies.
        /// </summary>
        internal static void FindDevices(Info classInfo)
            {
            FindDevices(classInfo, DeviceType.TYPE_IP7);
            FindDevices(classInfo, DeviceType.TYPE_SW7);
            FindDevices(classInfo, DeviceType.TYPE_SR7);
            }

        internal static void FindDevices(Info classInfo, DeviceType type)
            {
            if (type == DeviceType.TYPE_IP7)
                    FindIP7Devices(classInfo);
            else if (type == DeviceType.TYPE_SW7)
                FindSW7Devices(classInfo);
            else if (type == DeviceType.TYPE_SR7)
                FindSR7Devices(classInfo);
            else
                throw new Exception(string.Format("DeviceInterface:FindDevices Unkonwn type {0}", type));
            }

        internal static void FindIP7Devices(Info classInfo)
            {
            IPEndPoint mcastEp = new IPEndPoint(IPAddress.Parse("224.0.23.59"), 1459);  
            // IP7 request, 8 bytes, sent unchanged to both the multicast and the broadcast target.
            byte[] send_buffer = { (byte)'F', (byte)'I', (byte)'N', (byte)'D', (byte)'#', (byte)'E', 0x01, 24 };

            // SendTo returns the largest count any adapter sent, so the warning is logged only
            // when no adapter sent all 8 bytes, including an empty adapter list (count 0).
            if (Adapter.SendTo(classInfo.Adapters, send_buffer, send_buffer.Length, mcastEp) != send_buffer.Length)
                {
                classInfo.OutputDebug("FindIP7Devices: Could not send find command to multicast address");
                }

            // The same request also goes to the limited broadcast address; this send's result is
            // not checked.
            mcastEp = new IPEndPoint(IPAddress.Broadcast, 1459);
            Adapter.SendTo(classInfo.Adapters, send_buffer, send_buffer.Length, mcastEp);
            }


       internal static void FindSW7Devices(Info classInfo)
            {
            IPEndPoint mcastEp = new IPEndPoint(IPAddress.Parse("224.0.23.59"), 1459);  
            // SW7 request, 4 bytes; it differs from the SR7 request only in the case of its third
            // letter.
            byte[] send_buffer = { (byte)'F', (byte)'I', (byte)'N', (byte)'d'}; 

            if (Adapter.SendTo(classInfo.Adapters, send_buffer, send_buffer.Length, mcastEp) != send_buffer.Length)
                {
                classInfo.OutputDebug("FindIP7Devices: Could not send find command to multicast address");
                }

            mcastEp = new IPEndPoint(IPAddress.Broadcast, 1459);
            Adapter.SendTo(classInfo.Adapters, send_buffer, send_buffer.Length, mcastEp);
            }


       internal static void FindSR7Devices(Info classInfo)
           {
           IPEndPoint mcastEp = new IPEndPoint(IPAddress.Parse("224.0.23.59"), 1459);
           byte[] send_buffer = { (byte)'F', (byte)'I', (byte)'n', (byte)'d' };

           if (Adapter.SendTo(classInfo.Adapters, send_buffer, send_buffer.Length, mcastEp) != send_buffer.Length)
               {
               classInfo.OutputDebug("FindIP7Devices: Could not send find command to multicast address");
               }

           mcastEp = new IPEndPoint(IPAddress.Broadcast, 1459);
           Adapter.SendTo(classInfo.Adapters, send_buffer, send_buffer.Length, mcastEp);
           }

     }
}
