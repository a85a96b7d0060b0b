/*
 * Tests that build raw configuration records in memory and read them through the family classes,
 * using the classInfo of a new Control, which touches no network. Edits go through MakeCopy and
 * the setters. SaveToArray then rebuilds the bytes, and a new parse checks that the values
 * survive.
 */
using System;
using ObleDor;
using Xunit;

namespace ObleDor.Tests
{
    // The configuration records themselves, parsed and rebuilt without the network.
    public class RecordTests
    {
        static byte[] Record(int length)
        {
            // A zeroed record with the MAC 00:1b:61:00:00:09 at offset 0. The caller picks the
            // length, which must be the one that the firmware in bytes 40 and 41 uses.
            byte[] record = new byte[length];
            record[0] = 0x00;
            record[1] = 0x1B;
            record[2] = 0x61;
            record[5] = 0x09;
            return record;
        }

        static IP7DeviceInterface IP7(int major, int minor, int length)
        {
            byte[] record = Record(length);
            record[40] = (byte)major;
            record[41] = (byte)minor;
            return new IP7DeviceInterface(new Control().classInfo, record);
        }

        /// <summary>
        /// Each length pairs with DeviceStandIn's IP7RecordSize: 3.x gives 117, 5.0 gives 144, 5.3
        /// gives 192, 6.0 gives 512 and 7.1 gives 1024.
        /// </summary>
        [Theory]
        [InlineData(3, 68, 117)]
        [InlineData(5, 0, 144)]
        [InlineData(5, 3, 192)]
        [InlineData(6, 0, 512)]
        [InlineData(7, 1, 1024)]
        public void EachIP7RecordLengthParsesSavesAndParsesBack(int major, int minor, int length)
        {
            IP7DeviceInterface copy = IP7(major, minor, length).MakeCopy();
            copy.Name = "Edited";
            copy.DoorSeconds = 12;

            byte[] saved = copy.SaveToArray();
            IP7DeviceInterface parsed = new IP7DeviceInterface(copy.classInfo, saved);

            // SaveToArray keeps the length of the parsed record rather than using one fixed size.
            Assert.Equal(length, saved.Length);
            Assert.Equal("Edited", parsed.Name);
            Assert.Equal(12, parsed.DoorSeconds);
            Assert.Equal(string.Format("{0}.{1}.0.0", major, minor), parsed.Version);
        }

        [Fact]
        public void SensorPolarityAndAdaModeAreSeparateNicBits()
        {
            IP7DeviceInterface copy = IP7(7, 1, 1024).MakeCopy();

            copy.isSensorActiveHigh = true;
            Assert.False(copy.isADAmode);
            copy.isADAmode = true;
            // In this order, if the two flags shared storage, the parse would show ADA mode lost
            // or sensor polarity kept.
            copy.isSensorActiveHigh = false;

            IP7DeviceInterface parsed = new IP7DeviceInterface(copy.classInfo, copy.SaveToArray());
            Assert.True(parsed.isADAmode);
            Assert.False(parsed.isSensorActiveHigh);
            // NicOptions holds only the ADA bit, so clearing the sensor polarity left its bit
            // clear.
            Assert.Equal((uint)DAConfigBits.OPNIC_0_ST_ADA_MODE, parsed.NicOptions);
        }

        [Fact]
        public void AnExternalBoardTypeReadsItsOwnConfigField()
        {
            byte[] record = Record(1024);
            record[40] = 7;
            record[41] = 1;
            record[143] = 0x04;     // board 5 (byte 1, bits 2-3) is of type 1
            record[145] = 0x09;     // its config field is 2, board 4's is 1
            IP7DeviceInterface ip7 = new IP7DeviceInterface(new Control().classInfo, record);

            // Board 5's config field sits beside board 4's in byte 145, so the result must use
            // only bits 2 and 3 of that byte.
            Assert.Equal(3, ip7.getExternalIOBoardType(5));
        }

        [Fact]
        public void AnSW7SettingTakenFromTheConfigFileIsRefused()
        {
            byte[] record = Record(1024);
            record[160] = 0x04;     // the web user name came from the config file
            record[163] = 0x40;     // and the SIP call timeout, not zone group 7
            record[109] = 15;       // MZC
            SW7DeviceInterface copy = new SW7DeviceInterface(new Control().classInfo, record).MakeCopy();

            // The password and zone group 6 still accept writes; only the flagged web user name is
            // refused.
            copy.WebPassword = "secret";
            copy.setMzcZone(6, copy.getMzcZone(6));
            Assert.StartsWith("This property can not be written to this device",
                Assert.Throws<Exception>(() => copy.WebUserName = "admin").Message);
        }
    }
}
