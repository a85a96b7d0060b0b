using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObleDor;
using Xunit;

// One Control at a time: two cannot bind the same port on one adapter.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObleDor.Tests
{
    /// <summary>
    /// A test that runs only on the private LAN (stubs/lan.sh sets OBLEDOR_LAN to the stand-in's
    /// address): elsewhere Listen, FindDevices and Save would reach the machine's real network.
    /// </summary>
    public sealed class LanFactAttribute : FactAttribute
    {
        public LanFactAttribute()
        {
            if (Environment.GetEnvironmentVariable("OBLEDOR_LAN") == null)
                Skip = "runs on the private LAN only: sudo bash stubs/lan.sh dotnet test --no-build";
        }
    }

    /// <summary>
    /// A Control with both handlers attached, as a caller's program sets it up, that records every
    /// event and stops listening when disposed (the worker threads are foreground).
    /// </summary>
    sealed class Station : IDisposable
    {
        public const string Ip7Mac = "00:1b:61:00:07:01";
        public const string Sw7Mac = "00:1b:61:00:07:02";
        public const string Sr7Mac = "00:1b:61:00:07:03";
        public static readonly string DeviceAddress = Environment.GetEnvironmentVariable("OBLEDOR_LAN");

        public readonly Control Control = new Control();
        readonly List<DAEventArgs> events = new List<DAEventArgs>();

        public Station()
        {
            Control.DeviceHandler += Record;
            Control.GemeralHandler += Record;
        }

        void Record(object sender, DAEventArgs e)
        {
            lock (events)
                events.Add(e);
        }

        public List<DAEventArgs> Events(Func<DAEventArgs, bool> match)
        {
            lock (events)
                return events.Where(match).ToList();
        }

        /// <summary>
        /// The first event that matches after the first skip ones, waiting up to five seconds for
        /// it; fails the test if none comes.
        /// </summary>
        public DAEventArgs WaitFor(Func<DAEventArgs, bool> match, int skip = 0)
        {
            for (int waited = 0; waited < 5000; waited += 20)
            {
                DAEventArgs found = Events(match).Skip(skip).FirstOrDefault();
                if (found != null)
                    return found;
                Thread.Sleep(20);
            }
            throw new Xunit.Sdk.XunitException("the awaited event did not come");
        }

        public DAEventArgs WaitFor(DAEvent kind, string mac)
        {
            return WaitFor(e => e.Event == kind && e.DeviceInfo.Mac == mac);
        }

        /// <summary>
        /// Listens, finds every device and returns the kept device of each family.
        /// </summary>
        public DeviceInterface[] ListenAndFind()
        {
            Assert.True(Control.Listen());
            Control.FindDevices();
            return new string[] { Ip7Mac, Sw7Mac, Sr7Mac }.Select(mac => WaitFor(DAEvent.EVENT_IMIN, mac).DeviceInfo).ToArray();
        }

        /// <summary>
        /// Saves an edited copy, which must report success, and returns the device's EVENT_SETC
        /// answer.
        /// </summary>
        public DAEventArgs Save(DeviceInterface copy)
        {
            Func<DAEventArgs, bool> answer = e => e.Event == DAEvent.EVENT_SETC && e.DeviceInfo.Mac == copy.Mac;
            int before = Events(answer).Count;
            Assert.True(copy.Save());
            return WaitFor(answer, before);
        }

        public void Dispose()
        {
            Control.StopListen();
        }
    }
}
