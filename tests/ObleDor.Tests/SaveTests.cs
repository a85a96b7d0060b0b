/*
 * Tests that edit units through MakeCopy and Save against DeviceStandIn, which replaces a unit's
 * record with any save that carries its MAC and sends that record back as the SETC answer. Family
 * picks the family accessor at run time, so one helper can edit all three families. DeviceStandIn
 * keeps saved records while it runs, so the edit test saves the original name and door seconds
 * back, and the name checks of other tests depend on that.
 */
using System;
using System.Net;
using ObleDor;
using Xunit;

namespace ObleDor.Tests
{
    // Editing and saving each family, through Control on the private LAN against the device stand-in.
    public class SaveTests
    {
        /// <summary>
        /// Returned as dynamic because the three family classes share member names such as Name and
        /// DoorSeconds but no shown common type. A missing member throws only when it is used.
        /// </summary>
        static dynamic Family(DeviceInterface device)
        {
            if (device.isIP7Device)
                return device.IP7;
            if (device.isSW7Device)
                return device.SW7;
            return device.SR7;
        }

        /// <summary>
        /// Renames a unit and sets its door seconds through MakeCopy and Save, sees the new values
        /// in the EVENT_SETC and in a new find, then saves the stand-in's values back.
        /// </summary>
        static void EditSaveAndFindAgain(int unit)
        {
            using (Station station = new Station())
            {
                DeviceInterface found = station.ListenAndFind()[unit];
                string name = Family(found).Name;
                DeviceInterface copy = found.MakeCopy();
                Family(copy).Name = "Saved " + name;
                Family(copy).DoorSeconds = (ushort)7;

                // Station.Save asserts that Save returned true, then waits for the next SETC from
                // this MAC and skips older ones.
                DAEventArgs saved = station.Save(copy);
                Assert.Equal("SETC", saved.eventName);
                Assert.Equal("Saved " + name, (string)Family(saved.EventDeviceInfo).Name);
                Assert.Equal(7, (int)Family(saved.DeviceInfo).DoorSeconds);

                Func<DAEventArgs, bool> answer = e => e.Event == DAEvent.EVENT_IMIN && e.DeviceInfo.Mac == found.Mac;
                // Counting the earlier answers first lets WaitFor skip them and take only the
                // answer to this find, which shows whether the unit kept the save.
                int before = station.Events(answer).Count;
                station.Control.FindDevices();
                DAEventArgs again = station.WaitFor(answer, before);
                Assert.Equal("Saved " + name, (string)Family(again.EventDeviceInfo).Name);
                Assert.Equal(7, (int)Family(again.EventDeviceInfo).DoorSeconds);

                // A new copy of the found device restores the original name and a door seconds
                // value of 0, so later tests find the unit as it was.
                copy = found.MakeCopy();
                Family(copy).Name = name;
                Family(copy).DoorSeconds = (ushort)0;
                station.Save(copy);
            }
        }

        [LanFact]
        public void EditAndSaveAnIP7Unit()
        {
            EditSaveAndFindAgain(0);
        }

        [LanFact]
        public void EditAndSaveAnSW7Unit()
        {
            EditSaveAndFindAgain(1);
        }

        [LanFact]
        public void EditAndSaveAnSR7Unit()
        {
            EditSaveAndFindAgain(2);
        }

        [LanFact]
        public void ZoneGroupBitsOfAnMzcUnitAreSaved()
        {
            using (Station station = new Station())
            {
                DeviceInterface copy = station.ListenAndFind()[1].MakeCopy();
                ZoneGroup group = copy.SW7.getMzcZone(2);
                // Speaker 5 and mic 9 are set in group 2. The crossed checks below show that
                // speaker bits and mic bits are kept apart.
                group.setSpeaker(5, true);
                group.setMic(9, true);
                copy.SW7.setMzcZone(2, group);

                // The SETC answer echoes the saved record, so the group read from it is the one
                // the unit kept.
                ZoneGroup saved = station.Save(copy).EventDeviceInfo.SW7.getMzcZone(2);
                Assert.True(saved.getSpeaker(5));
                Assert.True(saved.getMic(9));
                Assert.False(saved.getMic(5));
                Assert.False(saved.getSpeaker(9));
            }
        }

        [LanFact]
        public void TheBestAdapterForTheComputersOwnAddressIsThatAdapter()
        {
            using (Station station = new Station())
            {
                Assert.True(station.Control.Listen());
                // The address that the first adapter's listener is bound to.
                IPAddress own = ((IPEndPoint)station.Control.classInfo.Adapters[0].client.Client.LocalEndPoint).Address;

                // The route goes through the loopback adapter, whose IPv6 address must not match.
                Assert.Equal(own, Info.GetBestAdapterAddress(station.Control.classInfo, own.ToString()));
            }
        }

        [LanFact]
        public void TheDeviceFromAnEventRefusesEdits()
        {
            using (Station station = new Station())
            {
                DeviceInterface[] devices = station.ListenAndFind();

                Assert.Equal("IP7DeviceInterface is READONLY, must use DeviceInterface.MakeCopy() to create an editable object",
                    Assert.Throws<Exception>(() => devices[0].IP7.Name = "x").Message);
                Assert.StartsWith("SW7DeviceInterface is READONLY", Assert.Throws<Exception>(() => devices[1].SW7.Volume = 1).Message);
                // Even Save on a device taken from an event is refused, so every edit has to go
                // through MakeCopy.
                Assert.StartsWith("SR7DeviceInterface is READONLY", Assert.Throws<Exception>(() => devices[2].Save()).Message);

                DeviceInterface copy = devices[0].MakeCopy();
                // With DHCP set on the copy, the static address setter refuses any value.
                copy.IP7.isDHCP = true;
                Assert.Equal("IP7DeviceInterface: DHCP is set, only available to SET in static addressing mode",
                    Assert.Throws<Exception>(() => copy.IP7.LocalIpAddress = "10.1.2.3").Message);
            }
        }
    }
}
