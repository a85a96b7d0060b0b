/*
 * Provides the public entry point for listening for device information. A Control owns one Info
 * object, built with a reference back to the Control, which holds the adapters, the worker, the
 * listening flag and the event list used across calls. Listen starts each adapter on one port and
 * creates a Worker if none exists, undoing all of it if an adapter fails; StopListen stops the
 * adapters and waits for the worker before dropping it. The On methods stamp an event kind and
 * name and queue the event only when Info reports that kind as handled, while doGeneralHandler and
 * doDeviceHandler raise the public events. A static helper turns a string into a lowercase MD5 hex
 * digest.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Net.Sockets;

namespace ObleDor
{
    public class Control
    {
        internal Info classInfo;

        /// <summary>
        /// Raised by doGeneralHandler; isGeneralHandlerAvailable reports whether anyone has
        /// subscribed under this name.
        /// </summary>
        public event GeneralEventHandler GemeralHandler;
        public event DeviceEventHandler DeviceHandler;

        internal bool isGeneralHandlerAvailable
        {
            get
            {
                return (GemeralHandler != null);
            }
        }

        internal bool isDeviceHandlerAvailable
        {
            get
            {
                return (DeviceHandler != null);
            }
        }

        public Control()
        {
            classInfo = new Info(this);
        }

        public string Version
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return assembly.GetName().Version.ToString();
            }
        }

        public bool Listen()
        {
            return Listen(5001);
        }

        public bool Listen(int port)
        {
            // A repeat call restarts listening: the current adapters and worker are stopped first,
            // so the new port takes effect.
            if (classInfo.bListening)
            {
                StopListen();
            }

            // StopListen and a failed Listen drop the stopped worker, so a new one starts here.
            if (classInfo.Worker == null)
            {
                classInfo.Worker = new Worker(classInfo);
            }

            // The port is stored before any adapter starts, so it keeps the new value even when
            // Listen then fails.
            classInfo.listenerPort = port;
            try
            {
                foreach (Adapter adapter in classInfo.Adapters)
                {
                    adapter.Start(port);
                }
            }
            catch
            {
                // If an adapter fails to start, all adapters are stopped, including those that did
                // start. Errors while stopping are ignored so the worker is still stopped and
                // dropped and false is returned.
                classInfo.OutputDebug("Listen: Can not create UdpClient object to receive on port {0}", port);
                try
                {
                    foreach (Adapter adapter in classInfo.Adapters)
                    {
                        adapter.stop();
                    }
                }
                catch
                {
                }

                if (classInfo.Worker != null)
                {
                    classInfo.Worker.waitStop();
                    classInfo.Worker = null;
                }

                return false;
            }

            // Set only after every adapter started, so a failed Listen leaves the flag false.
            classInfo.bListening = true;
            classInfo.OutputDebug("Listen: Listening for device information on port {0}", port);

            return true;
        }

        public void FindDevices()
        {
            DeviceInterface.FindDevices(classInfo);
        }

        public void FindDevices(DeviceType type)
        {
            DeviceInterface.FindDevices(classInfo, type);
        }

        public bool StopListen()
        {
            // Returns false in every case; the worker is waited on before being dropped, so a
            // later Listen creates a fresh one.
            classInfo.bListening = false;

            foreach (Adapter adapter in classInfo.Adapters)
            {
                adapter.stop();
            }
            
            if (classInfo.Worker != null)
            {
                classInfo.Worker.waitStop();
                classInfo.Worker = null;
            }

            return false;
        }

        #region Events
        /// <summary>
        /// Events whose kind Info does not report as handled are discarded; accepted ones are
        /// appended to Info's list while holding oLockEvents, so other code taking that lock never
        /// sees the list mid-change.
        /// </summary>
        private void addEvent(DAEventArgs e)
        {
            if (classInfo.isEventHandled(e.Event))
            {
                lock (classInfo.oLockEvents)
                {
                    classInfo.events.Add(e);
                }
            }
        }

        internal virtual void OnEventPrintf(DAEventArgs e)
        {
            // Overwrites whatever kind the caller set, so the handled check in addEvent tests the
            // print kind.
            e.Event = DAEvent.EVENT_PRINT_STRING;
            e.eventName = "Print";
            addEvent(e);
        }

        /// <summary>
        /// Keeps the kind the worker set (EVENT_IMIN, EVENT_SETC or EVENT_WIFI_INFORMATION) and
        /// names the event after it, such as "SETC".
        /// </summary>
        internal virtual void OnEventImin(DAEventArgs e)
        {
            // Substring drops the first six characters, the length of EVENT_, so
            // EVENT_WIFI_INFORMATION becomes WIFI_INFORMATION.
            e.eventName = e.Event.ToString().Substring("EVENT_".Length);
            addEvent(e);
        }

        internal virtual void OnEventImia(DAEventArgs e)
        {
            e.Event = DAEvent.EVENT_IMIA;
            e.eventName = "IMIA";
            addEvent(e);
        }

        internal void doGeneralHandler(DAEventArgs e)
        {
            // Does nothing when no subscriber is attached; subscribers run on the calling thread.
            if (GemeralHandler != null)
            {
                GemeralHandler(this, e);
            }
        }

        internal void doDeviceHandler(DAEventArgs e)
        {
            if (DeviceHandler != null)
            {
                DeviceHandler(this, e);
            }
        }

        #endregion Events

        #region MD5

        public static string GetMd5Hash(string source)
        {
            // A fresh MD5 instance is created and disposed per call. The input is encoded as
            // UTF-8, and a null string makes the encoding step throw.
            using (MD5 md5Hash = MD5.Create())
            {
                return GetMd5Hash(md5Hash, source);
            }
        }

        private static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // x2 pads each byte to two lowercase digits, so byte 0x0A appends 0a rather than
                // a, and the 16 digest bytes give 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        private static bool VerifyMd5Hash(MD5 md5Hash, string input, string hash)
        {
            // Hash the input.
            string hashOfInput = GetMd5Hash(md5Hash, input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // The comparison ignores case, so an uppercase hex digest of the same input also
            // matches.
            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion MD5
    }
}
