/*
 * Wraps one network interface as a UDP socket bound to its first IPv4 address, joined to a fixed
 * multicast group with broadcast enabled. GetAdapters builds unstarted adapters, and Start must
 * succeed on each before any send, receive or Available call, since client is set only there. The
 * static helpers treat a list of started adapters as one socket. Sends go out on all of them,
 * reads come from the first with data waiting, and SendFromBestAdapter picks one adapter by
 * address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;

namespace ObleDor
{
    public class Adapter
    {
        NetworkInterface nic;

        /// <summary>
        /// Null until Start succeeds and again after stop; the other members use it without a null
        /// check.
        /// </summary>
        internal UdpClient client;
        IPEndPoint endPoint;
        Info classInfo;
        bool bStarted = false;

        public Adapter(Info classInfo, NetworkInterface nic)
            {
            this.nic = nic;
            this.classInfo = classInfo;
            }

        /// <summary>
        /// Binds to the first IPv4 unicast address of the interface only; any further IPv4
        /// addresses on the same interface are ignored. Any failure is logged and rethrown as a
        /// plain Exception, so bStarted stays false and the socket is closed.
        /// </summary>
        public bool Start(int port)
            {
            UnicastIPAddressInformation current_address = null;

            try
                {
                foreach (UnicastIPAddressInformation unicast in nic.GetIPProperties().UnicastAddresses)
                    {
                    if (unicast.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                        current_address = unicast;
                        break;
                        }
                    }

                if (current_address == null)
                    {
                    this.classInfo.OutputDebug("Adapter:Start: Could not find an IPv4 address for adapter {0}", nic.Name);
                    throw new Exception(string.Format("Adapter:Start: Could not find an IPv4 address for adapter {0}", nic.Name));
                    }

                endPoint = new IPEndPoint(current_address.Address, port);
                client = new UdpClient(endPoint);

                client.JoinMulticastGroup(IPAddress.Parse("224.0.23.59"));
                client.EnableBroadcast = true;
                client.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 125);
                }
            catch (Exception e)
                {
                string adapterName = current_address != null ? current_address.Address.ToString() : nic.Name;
                // stop() closes only a started socket, so a socket bound before the failure is
                // released here.
                if (client != null)
                    {
                    client.Close();
                    client = null;
                    }
                this.classInfo.OutputDebug(string.Format("Adapter:Start exception for adapter '{0}' msg='{1}'", adapterName, e.Message));
                throw new Exception(string.Format("Adapter:Start exception for adapter '{0}' msg='{1}'", adapterName, e.Message));
                }

            this.classInfo.OutputDebug(string.Format("Adapter:Start Bound adapter '{0}' address='{1}' to port {2}", nic.Name, current_address.Address.ToString(), port));
            bStarted = true;

            return true;
            }

        public bool isStarted
            {
            get { return bStarted; }
            }

        /// <summary>
        /// Returns true whether or not a socket was open; on an unstarted or already stopped
        /// adapter it does nothing.
        /// </summary>
        public bool stop()
            {
                if(bStarted)
                    {
                    client.Close();
                    bStarted = false;
                    client = null;
                    }

            return true;
            }

        /// <summary>
        /// Keeps interfaces that are up, not loopback and IPv4-capable, in the order the system
        /// lists them; the list may be empty and none is started.
        /// </summary>
        public static List<Adapter> GetAdapters(Info classInfo)
            {
            List<Adapter> mNics = new List<Adapter>();

            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface nic in nics)
                {

                if (nic.Supports(NetworkInterfaceComponent.IPv4) &&
                    nic.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && nic.OperationalStatus == OperationalStatus.Up)
                    {
                    mNics.Add(new Adapter(classInfo, nic));
                    }
                }
            return mNics;
            }

        /// <summary>
        /// Reports whether a datagram is queued without reading it; needs a started adapter.
        /// </summary>
        public bool Available()
        { 
        return client.Available>0;
        }

        public int Send(byte[] data, int len, IPEndPoint to)
        {
        return client.Send(data, len, to);
        }

        /// <summary>
        /// UdpClient.Receive blocks until a datagram arrives and sets from to its sender, so
        /// callers check Available first to avoid waiting.
        /// </summary>
        public byte[] Receive(ref IPEndPoint from)
        {
        return client.Receive(ref from);
        }

        /// <summary>
        /// Searches classInfo.Adapters rather than this instance, matching the text form of every
        /// unicast address, IPv4 or IPv6. The first match wins, and no match throws.
        /// </summary>
        public Adapter GetAdapter(IPAddress adapterAddress)
        {
        string addrStr = adapterAddress.ToString();

        foreach (Adapter adptr in classInfo.Adapters)
            {
            foreach (UnicastIPAddressInformation unicast in adptr.nic.GetIPProperties().UnicastAddresses)
                {
                if (unicast.Address.ToString() == addrStr)
                    {
                    return adptr; 
                    }
                }
                                
            }
    
        throw new Exception(string.Format("Adapter:GetAdapter: Could not find adapter for UDP address '{0}'", addrStr));
        }

        /// <summary>
        /// Every adapter must be started. Returns the largest count any adapter sent, e.g. 8 when
        /// all send an 8-byte buffer, or 0 for an empty list; a send that throws ends the loop.
        /// </summary>
        public static int SendTo(List<Adapter> Adapters, byte[] data, int len, IPEndPoint to)
            {
            int max=0;
            foreach (Adapter adptr in Adapters)
                {
                int ret = adptr.client.Send(data, len, to);
                if ((ret > 0) && (ret > max))
                    max = ret;

                }

            return max;
            }

        /// <summary>
        /// True as soon as any adapter has queued data; false for an empty list.
        /// </summary>
        public static bool Available(List<Adapter> Adapters)
            {
            foreach (Adapter adptr in Adapters)
                {
                if (adptr.client.Available > 0)
                    return true;

                }

            return false;
            }

        /// <summary>
        /// Adapters earlier in the list are read first. When none has data it returns an empty
        /// array and leaves from unchanged, so callers can test the length.
        /// </summary>
        public static byte[] ReceiveFrom(List<Adapter> Adapters, ref IPEndPoint  from)
            {
            foreach (Adapter adptr in Adapters)
                {
                if (adptr.client.Available > 0)
                    return adptr.client.Receive(ref from);
                    

                }

            return new byte[0];
           }

        /// <summary>
        /// Index 0 only reaches GetAdapter, which searches classInfo.Adapters anyway, so the list
        /// must be non-empty. All of data goes out from the adapter owning the address chosen for
        /// the destination; an unowned address throws.
        /// </summary>
        public static int SendFromBestAdapter(Info classInfo, byte[] data, IPEndPoint to)
            {
            IPAddress bestAdapter = Info.GetBestAdapterAddress(classInfo, to.Address.ToString());
             
            return classInfo.Adapters[0].GetAdapter(bestAdapter).client.Send(data, data.Length, to);
            }

     }
}
