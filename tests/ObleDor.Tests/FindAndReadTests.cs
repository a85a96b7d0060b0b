/*
 * Xunit tests that run a Station, a Control whose two handlers record every event, against the
 * three units of the DeviceStandIn program, and check what the events carry. Each test listens,
 * sends finds and polls the recorded events through WaitFor, which fails the test after five
 * seconds without a match. Disposing the Station calls StopListen, which frees the ports for the
 * next test, since the tests run one at a time.
 */
using System.Linq;
using System.Threading;
using ObleDor;
using Xunit;

namespace ObleDor.Tests
{
    // Listening, finding, reading and logging, through Control on the private LAN against the device stand-in.
    public class FindAndReadTests
    {
        [LanFact]
        public void ListenBindsTheAdapterStopListenReleasesItAndListenAgainReceives()
        {
            using (Station station = new Station())
            {
                Assert.True(station.Control.Listen());
                Assert.All(station.Control.classInfo.Adapters, adapter => Assert.True(adapter.isStarted));

                station.Control.StopListen();
                Assert.All(station.Control.classInfo.Adapters, adapter => Assert.False(adapter.isStarted));

                // Listening again, on another port, receives again.
                Assert.True(station.Control.Listen(5002));
                // Only an answer received after the restart can pass, because this Station has
                // seen no SR7 event before.
                station.Control.FindDevices();
                Assert.Equal(Station.Sr7Mac, station.WaitFor(DAEvent.EVENT_IMIN, Station.Sr7Mac).DeviceInfo.Mac);
            }
        }

        [LanFact]
        public void FindDevicesKeepsEachAnsweringUnitOnce()
        {
            using (Station station = new Station())
            {
                // A host handler that throws stops no later event.
                station.Control.DeviceHandler += (sender, e) => throw new System.Exception("host handler");
                // Station's recorder was attached first, so each event is recorded before the
                // throwing handler runs.
                DeviceInterface[] devices = station.ListenAndFind();

                Assert.Equal("IP7 Stand-in", station.WaitFor(DAEvent.EVENT_IMIN, Station.Ip7Mac).EventDeviceInfo.IP7.Name);
                Assert.Equal("SW7 Stand-in", station.WaitFor(DAEvent.EVENT_IMIN, Station.Sw7Mac).EventDeviceInfo.SW7.Name);
                Assert.Equal("SR7 Stand-in", station.WaitFor(DAEvent.EVENT_IMIN, Station.Sr7Mac).EventDeviceInfo.SR7.Name);

                int answers = station.Events(e => e.Event == DAEvent.EVENT_IMIN).Count;
                station.Control.FindDevices();
                Thread.Sleep(1000);

                // DeviceStandIn answers every find, so a second find at least doubles the answers,
                // yet the device table still holds three units.
                Assert.True(station.Events(e => e.Event == DAEvent.EVENT_IMIN).Count >= 2 * answers);
                Assert.Equal(3, station.Control.classInfo.Devices.Count);
                // Each answer carries the very object returned first for its MAC: the library
                // reuses one DeviceInterface per unit instead of making one per answer.
                Assert.All(station.Events(e => e.Event == DAEvent.EVENT_IMIN),
                    e => Assert.Same(devices.Single(d => d.Mac == e.DeviceInfo.Mac), e.DeviceInfo));
            }
        }

        [LanFact]
        public void FindDevicesOfOneFamilyBringsThatFamilyOnly()
        {
            using (Station station = new Station())
            {
                Assert.True(station.Control.Listen());
                // DeviceStandIn answers a find only for the unit whose request header it matches,
                // so only the SW7 unit should answer this one.
                station.Control.FindDevices(DeviceType.TYPE_SW7);

                Assert.True(station.WaitFor(DAEvent.EVENT_IMIN, Station.Sw7Mac).DeviceInfo.isSW7Device);
                // The extra second lets any wrong answer arrive before all the answers are
                // checked.
                Thread.Sleep(1000);
                Assert.All(station.Events(e => e.Event == DAEvent.EVENT_IMIN), e => Assert.Equal(Station.Sw7Mac, e.DeviceInfo.Mac));
            }
        }

        [LanFact]
        public void TheConfigurationOfEachFamilyReads()
        {
            using (Station station = new Station())
            {
                DeviceInterface[] devices = station.ListenAndFind();

                IP7DeviceInterface ip7 = devices[0].IP7;
                Assert.Equal(Station.Ip7Mac, devices[0].Mac);
                // DeviceStandIn writes its own address into each record, so each family reports
                // the OBLEDOR_LAN address.
                Assert.Equal(Station.DeviceAddress, ip7.LocalIpAddress);
                Assert.Equal("255.255.255.0", ip7.LocalSubnetMask);
                // The 7.1 comes from the firmware bytes DeviceStandIn writes at 40 and 41 when it
                // runs with its default firmware.
                Assert.Equal("7.1.2.0", ip7.Version);
                Assert.Equal("Desktop/Wall Mount", ip7.BoardTypeString);
                Assert.False(ip7.isDHCP);
                Assert.False(ip7.isMzcDevice);
                // The values 0 and 7 are the L16 and uLaw payload types of
                // NetworkAudio.AudioPayloadType.
                Assert.Equal(new[] { 0, 7 }, ip7.MicrophoneTypeDataSource.Select(c => c.Value));

                SW7DeviceInterface sw7 = devices[1].SW7;
                Assert.Equal("SW7 Stand-in", sw7.Name);
                Assert.Equal(Station.DeviceAddress, sw7.LocalIpAddress);
                Assert.Equal("2.5.0.0", sw7.Version);
                // Board byte 15 is BOARDTYPE_MZC, which also makes isMzcDevice true.
                Assert.Equal("MZC", sw7.BoardTypeString);
                Assert.True(sw7.isMzcDevice);
                Assert.False(sw7.isSipEnabled);
                Assert.Equal(new[] { 0, 7 }, sw7.MicrophoneTypeDataSource.Select(c => c.Value));

                SR7DeviceInterface sr7 = devices[2].SR7;
                Assert.Equal("SR7 Stand-in", sr7.Name);
                Assert.Equal(Station.DeviceAddress, sr7.LocalIpAddress);
                Assert.Equal("1.4.0.0", sr7.Version);
                Assert.Equal("Ceiling Speaker", sr7.BoardTypeString);
                Assert.False(sr7.isMzcDevice);
                // Reading another family's accessor throws, so callers must check the family flags
                // first.
                Assert.Throws<System.Exception>(() => devices[2].IP7);
            }
        }

        [LanFact]
        public void LogLinesReachTheGeneralHandler()
        {
            using (Station station = new Station())
            {
                // Station also records the general handler, so the log line that this Listen emits
                // can be found by its text, which names the port.
                Assert.True(station.Control.Listen(5001));

                Assert.Equal(DAEvent.EVENT_PRINT_STRING,
                    station.WaitFor(e => e.PrintString == "Listen: Listening for device information on port 5001").Event);
            }
        }
    }
}
