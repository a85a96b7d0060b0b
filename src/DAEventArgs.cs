/*
 * Event data for handlers: the event, its name and status, device details, printable text and a
 * network endpoint.
 */
using System;


using System.Net;

namespace ObleDor
    {
    public class DAEventArgs : EventArgs
        {
        public DAEvent Event;
        public string eventName;
        public bool eventStatus;

        public DeviceInterface DeviceInfo;

        public DeviceInterface EventDeviceInfo;

        public string PrintString;

        public IPEndPoint EventAddress;
        }
}
