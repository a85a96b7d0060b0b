using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System;
using System.Net.NetworkInformation;
using System.Linq;
using System.ComponentModel;

namespace ObleDor
{
    public class Info
    {
        #region Public Functions

        #region Construct/Destruct
        public Info(Control control)
        {
            this.control = control;
            events = new List<DAEventArgs>();
            devices = new List<DeviceInterface>();
            // Builds the adapter list while the constructor is still running. Adapter receives
            // this Info object before boardNames has been assigned.
            adapters = Adapter.GetAdapters(this);
            boardNames = GetBoardNames();
        }

        #endregion
        #region Miscellaneous functions
        // Output to the debug channel output window when the default handler is used.
        /// <summary>
        /// Output print debug from control
        /// </summary>
        /// <param name="theFormat">StringFormatter style string.</param>
        /// <param name="args">Arguments that are place in fomatter.  May be omitted if trivial.</param>
        internal void OutputDebug(string theFormat, params object[] args)
        {
            string sPrintStr = String.Format(theFormat, args);
            DAEventArgs printArgs = new DAEventArgs();
            printArgs.PrintString = sPrintStr;
            control.OnEventPrintf(printArgs);
        }
        #endregion
        #endregion

        #region Class data
        /// <summary>
        /// Holds the association between a board number returned by a device and a human readable name.
        /// </summary>
        private List<DeviceTypeName> boardNames;
        #endregion

        internal Control control;


        public List<DeviceInterface> Devices
        {
            get
            {
                return devices;
            }
        }

        public List<Adapter> Adapters
        {
            get
            {
                return adapters;
            }
        }


        // Outgoing event queue, placed on by the devices and the MessageIncoming.
        internal List<DAEventArgs> events;
        // the synchronization objects
        internal object oLockEvents = new object();
        internal object oLockDevices = new object();

        List<DeviceInterface> devices;
        private List<Adapter> adapters;
        internal Worker Worker;
        internal int listenerPort;
        internal bool bListening;

        /// <summary>
        /// Determine if the user has installed event handers for specific events.
        /// 
        /// This function can be used to improve device performance as device code can
        /// choose to skip  creating event data in situations where no external code 
        /// actually wants the event.
        /// </summary>
        /// <param name="theEvent">Event in question, on of Globals in Globals.cs</param>
        /// <returns>true: there is an event handler installed, can create the event. false: no handler installed - will not process the event</returns>
        internal bool isEventHandled(DAEvent theEvent)
        {
            // Device events report whether a device handler is attached, general events report
            // whether a general handler is attached, and any event not listed reports false.
            switch (theEvent)
            {

                // These events are device specific, control.isDeviceHandlerAvailable defines if the receiver is there
                case DAEvent.EVENT_NEW_CONNECTION:
                case DAEvent.EVENT_INTERCOM_DONE_TALKING:
                case DAEvent.EVENT_RECV_DATA:
                case DAEvent.EVENT_SENT_MIC_DATA:
                case DAEvent.EVENT_DEVICE_HEALTH_INFO:
                case DAEvent.EVENT_INTERCOM_KEYPRESS:
                case DAEvent.EVENT_RECONNECT:
                case DAEvent.EVENT_INTERCOM_TALKING:
                case DAEvent.EVENT_DISCONNECT:
                case DAEvent.EVENT_INTERCOM_STATUS:
                case DAEvent.EVENT_AUDIO_DONE:
                case DAEvent.EVENT_IMIN:
                case DAEvent.EVENT_SETC:
                case DAEvent.EVENT_IMIA:
                case DAEvent.EVENT_WIFI_INFORMATION:
                    return control.isDeviceHandlerAvailable;

                // These events are the general class, it's own handler is used.
                case DAEvent.EVENT_PRINT_STRING:
                case DAEvent.EVENT_STOP:
                case DAEvent.EVENT_CONSOLE_CONNECTION:
                case DAEvent.EVENT_CONSOLE_SERVER_LICENSE:
                case DAEvent.EVENT_RTP_STATUS:
                case DAEvent.EVENT_CONSOLE_READY:
                case DAEvent.EVENT_CONSOLE_VIDEO_SOURCE:
                    return control.isGeneralHandlerAvailable;
                default:
                    break;
            }
            return false;
        }

        #region Get the best adapter to use for  communication

        internal static IPAddress GetBestAdapterAddress(Info classInfo, string distantAddress)
        {
            NetworkInterface ni;
            IPAddress ipResult = null;
            Win32ApiCalls.SockAddr addr;

            UInt32 uiDestIpAddr = 0;

            try
            {
                try
                {
                    // What we want to do at this point is see if the contents of the field is an IP address
                    ipResult = IPAddress.Parse(distantAddress);
                    // The address bytes are read back in machine byte order, so the value keeps
                    // the network byte order that the socket address structure expects.
                    uiDestIpAddr = BitConverter.ToUInt32(ipResult.GetAddressBytes(), 0);
                }
                catch
                {
                    // We got an error above, the field must be a URL or URI - do a simple test and pass along to DNS
                    classInfo.OutputDebug("SetupUdpAccess: IP Address '{0}' is not an IP address, must be a URL", distantAddress);
                }

                // We had a valid DNS or did a DNS lookup, now find the assocciated interfaceIndex
                if (uiDestIpAddr == 0)
                {
                    // We were passed a URL string and need to determine the IP address - use DNS
                    classInfo.OutputDebug("SetupUdpAccess: address '{0}' is not an IP address - trying DNS lookup", distantAddress);
                    // The first IPv4 address is used; First() throws if DNS returns none. The
                    // general catch handles this and the method returns null.
                    ipResult = (from thisIP in System.Net.Dns.GetHostAddresses(distantAddress)
                                where thisIP.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                                select thisIP).First();
                    uiDestIpAddr = BitConverter.ToUInt32(ipResult.GetAddressBytes(), 0);
                }

                // Now get the best interface for this IP address (this is how Windows does route lookup)
                addr = new Win32ApiCalls.SockAddr();
                addr.sin_family = (short)AddressFamily.InterNetwork;
                addr.sin_addr.S_addr = uiDestIpAddr;

                UInt32 interfaceIndex = 0;
                // A nonzero return is a Win32 error code. It is raised so the Win32Exception catch
                // can log it and return null.
                int retVal = Win32ApiCalls.GetBestInterfaceEx(ref addr, out interfaceIndex);
                if (retVal != 0)
                {
                    throw new System.ComponentModel.Win32Exception(retVal);
                }

                // Dump info for the case of needing it 
                ni = GetNetworkInterfaceByIndex(interfaceIndex, uiDestIpAddr);
                classInfo.OutputDebug("Best interface:\r\n Index 0x{0:x}\r\n Description: {1}\r\n Id: {2}\r\n Phy: {3}\r\n Addr: {4}",
                                    ni.GetIPProperties().GetIPv4Properties().Index,
                                    ni.Description,
                                    ni.Id,
                                    ni.GetPhysicalAddress().ToString(),
                                    GetNetworkAddressByIndex(interfaceIndex, uiDestIpAddr));
                ipResult = GetIPAddressByIndex(interfaceIndex, uiDestIpAddr);

             }
            catch (System.Net.Sockets.SocketException e)
            {
                // bad send address - throws
                classInfo.OutputDebug("SocketException caught!!!");
                classInfo.OutputDebug("Source : " + e.Source);
                classInfo.OutputDebug("Message : " + e.Message);
                return null;
            }
            catch (System.ArgumentNullException e)
            {
                classInfo.OutputDebug("ArgumentNullException caught!!!");
                classInfo.OutputDebug("Source : " + e.Source);
                classInfo.OutputDebug("Message : " + e.Message);
                return null;
            }
            catch (System.NullReferenceException e)
            {
                classInfo.OutputDebug("NullReferenceException caught!!!");
                classInfo.OutputDebug("Source : " + e.Source);
                classInfo.OutputDebug("Message : " + e.Message);
                return null;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                classInfo.OutputDebug("Win32Exception caught!!!");
                classInfo.OutputDebug("Source : " + e.Source);
                classInfo.OutputDebug("Message : " + e.Message);
                return null;
            }
            catch (System.Exception e)
            {
                classInfo.OutputDebug("Exception caught!!!");
                classInfo.OutputDebug("Source : " + e.Source);
                classInfo.OutputDebug("Message : " + e.Message);
                return null;
            }

            return ipResult;
        }

        private static NetworkInterface GetNetworkInterfaceByIndex(UInt32 index, UInt32 address)
        {
            IPv4InterfaceProperties ipv4 = null;

            bool isLoopback = false;
            bool isTest = (address == 0x0100007f);

            // If the best interface is the loopback, find the interface that serves the address.
            if (index == NetworkInterface.LoopbackInterfaceIndex)
            {
                isLoopback = true;
            }

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.Supports(NetworkInterfaceComponent.IPv4))
                {
                    ipv4 = ni.GetIPProperties().GetIPv4Properties();
                    if (isLoopback)
                    {
                        if (!isTest)
                        {
                            if (isAdapterBestLoopback(ni, address))
                            {
                                return ni;
                            }
                        }
                        else if (ipv4.Index == index || (ipv4.Index & 0xffff) == index)
                        {
                            return ni;
                        }
                    }
                    else if (ipv4 != null && ipv4.Index == index)
                    {
                        return ni;
                    }
                }
            }
            // Returns null when no interface matches.
            return null;
        }

        private static string GetNetworkAddressByIndex(UInt32 index, UInt32 addr)
        {
            string strResult = "0.0.0.0";

            NetworkInterface ni = GetNetworkInterfaceByIndex(index, addr);
            UnicastIPAddressInformation unic = null;
            // Takes the first IPv4 unicast address. The else branch only resets a value that was
            // already null.
            foreach (UnicastIPAddressInformation uni in ni.GetIPProperties().UnicastAddresses)
            {
                if (uni.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    unic = uni;
                    break;
                }
                else
                {
                    unic = null;
                }
            }
            if (unic != null)
            {
                strResult = unic.Address.ToString();
            }
            return strResult;
        }

        private static IPAddress GetIPAddressByIndex(UInt32 index, UInt32 addr)
        {
            IPAddress addrResult;

            NetworkInterface ni = GetNetworkInterfaceByIndex(index, addr);
            UnicastIPAddressInformation unic = null;
            foreach (UnicastIPAddressInformation uni in ni.GetIPProperties().UnicastAddresses)
            {
                if (uni.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    unic = uni;
                    break;
                }
                else
                {
                    unic = null;
                }
            }
            if (unic == null)
            {
                addrResult = IPAddress.Any;
            }
            else
            {
                addrResult = unic.Address;
            }
            return addrResult;
        }

        // Check to see if this adapter is on same network as the address - used when the specified address is a loopback
        // to figure out which one is the 'best' match
        private static bool isAdapterBestLoopback(NetworkInterface ni, uint address)
        {
            UInt32 testNet;
            UInt32 testMask;
            foreach (UnicastIPAddressInformation unic in ni.GetIPProperties().UnicastAddresses)
            {
                // IPv6 entries have no IPv4 mask, which would match any address, so they are skipped.
                if (unic.Address.AddressFamily != AddressFamily.InterNetwork)
                    continue;
                testNet = BitConverter.ToUInt32(unic.Address.GetAddressBytes(), 0);
                testMask = BitConverter.ToUInt32(unic.IPv4Mask.GetAddressBytes(), 0);
                if ((address & testMask) == (testNet & testMask))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Board name converstions

        private List<DeviceTypeName> GetBoardNames()
        {
            List<DeviceTypeName> retList = new List<DeviceTypeName>()
            {
                {new DeviceTypeName(1, "ICC-m")},
                {new DeviceTypeName(2, "Desktop/Wall Mount")},
                {new DeviceTypeName(3, "Type B")},
                {new DeviceTypeName(4, "Type C")},
                {new DeviceTypeName(5, "Type D")},
                {new DeviceTypeName(6, "Single Transducer")},
                {new DeviceTypeName(7, "ST/MX")},
                {new DeviceTypeName(8, "SS8")},
                {new DeviceTypeName(9, "SS8/MX")},
                {new DeviceTypeName(10, "SS20")},
                {new DeviceTypeName(11, "SS20/MX")},
                {new DeviceTypeName(12, "SS40")},
                {new DeviceTypeName(13, "FD")},
                {new DeviceTypeName(14, "Oracle")},
                {new DeviceTypeName(15, "MZC")},
                {new DeviceTypeName(16, "SS40/MX")},
                {new DeviceTypeName(17, "Ceiling Speaker")},
                {new DeviceTypeName(18, "2Gang")},
                {new DeviceTypeName(19, "FX")}
            };
            return retList;
        }

        /// <summary>
        /// A linear search over a fixed table; a board number not in the table gives a hex
        /// placeholder such as "Unknown Board Type (0x1a)".
        /// </summary>
        public string GetBoardName(UInt32 boardNum)
        {
            foreach (DeviceTypeName dtn in boardNames)
            {
                if (dtn.BoardNum == boardNum)
                {
                    return dtn.BoardName;
                }
            }
            return string.Format("Unknown Board Type (0x{0:x})", boardNum);
        }
        #endregion
    }
}
