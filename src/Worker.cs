/*
 * Receives UDP discovery and configuration packets and delivers the resulting events to the host
 * through two background threads that the constructor starts at once. The receiver thread reads
 * packets from classInfo.Adapters and splits off a 4-byte ASCII header. The header picks the
 * device family, whose validator checks the payload and whose finder locates the matching entry in
 * classInfo.Devices; that entry is updated, or a new one is created and added. Each accepted
 * packet becomes a DAEventArgs passed to classInfo.control. The event thread takes queued items
 * from classInfo.events, oldest first, and routes them with doEvent. The shared volatile flag
 * bShouldStop ends both loops.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net;

namespace ObleDor {
    class Worker {
        Info classInfo;
        private Thread WorkerThread;
        private Thread EventWorkerThread;
        /// <summary>
        /// Volatile so that a value set by RequestStop on another thread is seen by both worker
        /// loops without being cached.
        /// </summary>
        private volatile bool bShouldStop;

        /// <summary>
        /// Both threads start before the constructor returns, so classInfo.events and oLockEvents
        /// must already exist; the receiver loop itself tolerates a null Adapters.
        /// </summary>
        public Worker(Info info) {
            classInfo = info;
            WorkerThread = new Thread(this.DoReceiverWork);
            WorkerThread.Name = "Worker::DoWork Thread";
            WorkerThread.Start();

            EventWorkerThread = new Thread(this.DoEventWork);
            EventWorkerThread.Name = "Worker::DoEventWork Thread";
            EventWorkerThread.Start();
        }		
        //A reference property with only a "get"--a "read-only" property of type bool
        public bool isRunning {
            // Reflects only the receiver thread, not the event thread.
            get { return WorkerThread.IsAlive; }
        }

        private void DoReceiverWork() {
            // Stays true for a pass in which no packet was read, so the outer loop sleeps 100 ms
            // instead of spinning while idle.
            bool bZeroLength = true;

            while (!bShouldStop) {
                try {
                    bZeroLength = true;
                    // Drains every available packet before checking bShouldStop again, so a stop
                    // request takes effect only once the adapters report nothing pending. While
                    // bListening is false or Adapters is null, the thread just sleeps in 100 ms
                    // steps.
                    while (classInfo.bListening && classInfo.Adapters != null && Adapter.Available(classInfo.Adapters)) {
                        bZeroLength = false;
                        this.doUdpReceive();
                    }
                }
                catch (Exception caught) {
                    // The loop carries on after logging. A packet read before the throw has
                    // already cleared bZeroLength, so the next pass starts without sleeping.
                    classInfo.OutputDebug("DoReceiverWork: *** Caught exception {0}", caught.Message);
                }

                if (bZeroLength) {
                    Thread.Sleep(100);
                }

            }

            classInfo.OutputDebug("worker:DoWork thread: terminating gracefully.");
        }

        private void DoEventWork() {
            while (!bShouldStop) {
                // Index 0 is the oldest entry, giving first-in, first-out delivery. The read and
                // the removal happen together under oLockEvents.
                if (classInfo.events.Count > 0) {
                    DAEventArgs NewEvent;
                    lock (classInfo.oLockEvents) {
                        NewEvent = classInfo.events[0];
                        classInfo.events.RemoveAt(0);
                    }
                    // A host handler that throws must not end this thread, or no later event
                    // would be delivered.
                    try {
                        this.doEvent(NewEvent);
                    }
                    catch (Exception) {
                    }
                }
                else {
                    // When the queue is empty, the 1 ms pause keeps this loop from occupying a
                    // core while it polls.
                    Thread.Sleep(1); // Give other threads a chance to run
                }
            }
            classInfo.OutputDebug("Worker:DoEventWork thread: terminating gracefully");
        }

        /// <summary>
        /// Joins only the receiver thread. The event thread sees the same flag and leaves its loop
        /// on its own, possibly after waitStop has returned.
        /// </summary>
        public void waitStop() {
            //Calling WorkerThread.Abort() causes the Listening thread
            // to throw AbortedThreadException, really funky kaboom
            //Cleaner way to stop thread is to set flag in thread run
            // functions, and hten wait for thread to pick up flag and exit
            RequestStop();
            WorkerThread.Join();
        }
        internal void RequestStop() {
            //Sets flag so thread knows it's time to exit.
            bShouldStop = true;
        }

        /// <summary>
        /// Routes by kind. Device-related events go to doDeviceHandler and events not tied to a
        /// device go to doGeneralHandler. Any kind not listed here is logged and dropped, so a
        /// newly added DAEvent value reaches the host only once it is placed in one of these
        /// groups.
        /// </summary>
        internal void doEvent(DAEventArgs Event) {
            // Values such as EVENT_AUDIO_LOW_MARK, EVENT_GPIO_STATE_CHANGE,
            // EVENT_INTERCOM_LISTENING and all call-queue events fall to the default branch.
            switch (Event.Event) {
            case DAEvent.EVENT_NEW_CONNECTION:
            case DAEvent.EVENT_RECV_DATA:
            case DAEvent.EVENT_DEVICE_HEALTH_INFO:
            case DAEvent.EVENT_AUDIO_DONE:
            case DAEvent.EVENT_INTERCOM_DONE_TALKING:
            case DAEvent.EVENT_RECONNECT:
            case DAEvent.EVENT_INTERCOM_KEYPRESS:
            case DAEvent.EVENT_INTERCOM_TALKING:
            case DAEvent.EVENT_DISCONNECT:
            case DAEvent.EVENT_INTERCOM_STATUS:
            case DAEvent.EVENT_SENT_MIC_DATA:
            case DAEvent.EVENT_IMIN:
            case DAEvent.EVENT_SETC:
            case DAEvent.EVENT_IMIA:
            case DAEvent.EVENT_WIFI_INFORMATION:
                classInfo.control.doDeviceHandler(Event);
                break;
            case DAEvent.EVENT_PRINT_STRING:
            case DAEvent.EVENT_STOP:
            case DAEvent.EVENT_CONSOLE_CONNECTION:
            case DAEvent.EVENT_CONSOLE_SERVER_LICENSE:
            case DAEvent.EVENT_RTP_STATUS:
            case DAEvent.EVENT_CONSOLE_READY:
            case DAEvent.EVENT_CONSOLE_VIDEO_SOURCE:
                classInfo.control.doGeneralHandler(Event);
                break;
            default:
                classInfo.OutputDebug("doEvent: Did not recognize event {0}", Event.Event);
                break;
            }
        }

        internal void doUdpReceive() {
            // Any-address placeholder; ReceiveFrom fills it in with the real sender, which is
            // later reported as EventAddress.
            IPEndPoint epSender = new IPEndPoint(IPAddress.Any, 0);
            byte[] HeaderBytes;
            byte[] HeaderChars = new byte[4];
            byte[] DataBytes;
            DAEventArgs Event = new DAEventArgs();

            // Now Receive and report everything that comes back
            HeaderBytes = Adapter.ReceiveFrom(classInfo.Adapters, ref epSender);
            classInfo.OutputDebug("doUdpReceive: Received {0} bytes from {1}:{2}", HeaderBytes.Length, epSender.Address.ToString(), epSender.Port);
            // Packets shorter than 4 bytes are dropped. A packet of exactly 4 bytes passes this
            // check and leaves an empty payload for the validators.
            if (HeaderBytes.Length < HeaderChars.Length) {
                classInfo.OutputDebug("doUdpReceive: received a packet too short for a header from {0}:{1}", epSender.Address.ToString(), epSender.Port);
                return;
            }
            Buffer.BlockCopy(HeaderBytes, 0, HeaderChars, 0, 4);
            // Letter case in the header selects the family: "IMIN"/"SETC" is IP7, "IMIn"/"SETc" is
            // SW7 and "IMin"/"SEtc" is SR7.
            string header = Encoding.ASCII.GetString(HeaderChars);

            // Payload is everything after the header; for example, a 100-byte packet gives 96 data
            // bytes.
            DataBytes = new byte[HeaderBytes.Length - 4];
            Buffer.BlockCopy(HeaderBytes, 4, DataBytes, 0, DataBytes.Length);
            DeviceInterface foundDevice;

            if (header == "IMIN" || header == "SETC") {
                if (!IP7DeviceInterface.isValidPacket(DataBytes)) {
                    classInfo.OutputDebug("doUdpReceive: received an IP7 {0} invalid packet", header);
                    return;
                }

                // A known device is updated in place, so any DeviceInterface reference the host
                // already holds reflects the new data. Only an unknown device is appended to
                // Devices.
                foundDevice = IP7DeviceInterface.findDevice(DataBytes, classInfo);
                if (foundDevice != null) {
                    foundDevice.updateDevice(DataBytes, DeviceType.TYPE_IP7);
                }
                else {
                    foundDevice = new DeviceInterface(classInfo, DataBytes, DeviceType.TYPE_IP7);
                    classInfo.Devices.Add(foundDevice);
                }

                // DeviceInfo is the stored list entry. EventDeviceInfo is a separate instance
                // built only from this packet's payload.
                Event.Event = header == "IMIN" ? DAEvent.EVENT_IMIN : DAEvent.EVENT_SETC;
                Event.DeviceInfo = foundDevice;
                Event.EventDeviceInfo = new DeviceInterface(classInfo, DataBytes, DeviceType.TYPE_IP7);
                Event.EventAddress = epSender;
                classInfo.control.OnEventImin(Event);

            } else if (header == "IMIW" || header == "IMIw") {
                // this is the single-wire configured WiFi setting
                if (!IP7DeviceInterface.isValidWifiPacket(DataBytes)) {
                    classInfo.OutputDebug("doUdpRecieve: Recieved an IP7 {0} invalid packet", header);
                    return;
                }

                // WiFi packets only update devices already in the list, found by the MAC at the
                // packet's start. An unknown MAC is logged and the packet is dropped, so WiFi data
                // never creates a device.
                foundDevice = IP7AudioProfile.findDevice(DataBytes, classInfo);
                if (foundDevice == null) {
                    classInfo.OutputDebug("doUdpReceive: Could not find IP7 device with MAC={0}",
                        MacAddress.ToString(DataBytes));
                    return;
                }

                // Applies the WiFi fields to the existing entry under TYPE_WIFI.
                foundDevice.updateDevice(DataBytes, DeviceType.TYPE_WIFI);

                Event.Event = DAEvent.EVENT_WIFI_INFORMATION;
                Event.DeviceInfo = foundDevice;
                // Unlike the IMIN/SETC branches, this snapshot is built from the already updated
                // list entry rather than from the raw payload.
                Event.EventDeviceInfo = new DeviceInterface(foundDevice);
                Event.EventAddress = epSender;
                classInfo.control.OnEventImin(Event);

            } else if (header == "IMIA" || header == "IMIa" || header=="IMia") {
                if (!IP7AudioProfile.isValidPacket(DataBytes)) {
                    classInfo.OutputDebug("doUdpRecieve: Recieved an IP7 IMIA invalid packet");
                    return;
                }

                foundDevice = IP7AudioProfile.findDevice(DataBytes, classInfo);
                if (foundDevice == null) {
                    classInfo.OutputDebug("doUdpReceive: Could not find IP7 device with MAC={0}",
                        MacAddress.ToString(DataBytes) );
                    return;
                }

                // The profile is applied to whichever family the device is.
                if (foundDevice.isSW7Device) {
                    foundDevice.SW7.updateAudioProfile(DataBytes);
                } else if (foundDevice.isIP7Device) {
                    foundDevice.IP7.updateAudioProfile(DataBytes);
                } else if (foundDevice.isSR7Device) {
                    foundDevice.SR7.updateAudioProfile(DataBytes);
                }

                // The event is raised even when the device matched none of the three family checks
                // and no profile was applied.
                Event.Event = DAEvent.EVENT_IMIA;
                Event.DeviceInfo = foundDevice;
                Event.EventDeviceInfo = new DeviceInterface(foundDevice);
                Event.EventAddress = epSender;
                classInfo.control.OnEventImia(Event);

            } else if (header == "IMIn" || header == "SETc") {
                // Same flow as the IP7 branch, with the SW7 validator, finder and device type.
                if (!SW7DeviceInterface.isValidPacket(DataBytes)) {
                    classInfo.OutputDebug("doUdpReceive: received an invalid SW7 IMIn packet");
                    return;
                }
                foundDevice = SW7DeviceInterface.findDevice(DataBytes, classInfo);
                if (foundDevice != null) {
                    foundDevice.updateDevice(DataBytes, DeviceType.TYPE_SW7);
                }
                else {
                    foundDevice = new DeviceInterface(classInfo, DataBytes, DeviceType.TYPE_SW7);
                    classInfo.Devices.Add(foundDevice);
                }

                Event.Event = header == "IMIn" ? DAEvent.EVENT_IMIN : DAEvent.EVENT_SETC;
                Event.DeviceInfo = foundDevice;
                Event.EventDeviceInfo = new DeviceInterface(classInfo, DataBytes, DeviceType.TYPE_SW7);
                Event.EventAddress = epSender;
                classInfo.control.OnEventImin(Event);
            } else if (header == "IMin" || header == "SEtc") {
                // Same flow again for SR7, selected by the "IMin"/"SEtc" spellings.
                if (!SR7DeviceInterface.isValidPacket(DataBytes)) {
                    classInfo.OutputDebug("doUdpReceive: received an invalid SR7 IMIn packet");
                    return;
                }
                foundDevice = SR7DeviceInterface.findDevice(DataBytes, classInfo);
                if (foundDevice != null) {
                    foundDevice.updateDevice(DataBytes, DeviceType.TYPE_SR7);
                }
                else {
                    foundDevice = new DeviceInterface(classInfo, DataBytes, DeviceType.TYPE_SR7);
                    classInfo.Devices.Add(foundDevice);
                }

                Event.Event = header == "IMin" ? DAEvent.EVENT_IMIN : DAEvent.EVENT_SETC;
                Event.DeviceInfo = foundDevice;
                Event.EventDeviceInfo = new DeviceInterface(classInfo, DataBytes, DeviceType.TYPE_SR7);
                Event.EventAddress = epSender;
                classInfo.control.OnEventImin(Event);
            } else {
                // Unrecognised headers are only logged; no event is raised and no device is
                // touched.
                classInfo.OutputDebug("doUdpReceive: Received {0} bytes from {1}:{2} of header {3}",
                    HeaderBytes.Length, epSender.Address.ToString(), epSender.Port, header);
            }
        } // doUdpReceive
    }
}
