/*
 * Tests that the reports DeviceStandIn sends after each find answer reach the events: an IMIW WiFi
 * report for the IP7 unit, and an audio-profile report for each family. One test also sends a
 * hand-built WiFi report from this machine to the listener's own port.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using ObleDor;
using Xunit;

namespace ObleDor.Tests
{
    // The WiFi and audio-profile reports the stand-in sends after its answers.
    public class ReportTests
    {
        [LanFact]
        public void AWiFiReportRaisesEventWiFiInformation()
        {
            using (Station station = new Station())
            {
                station.ListenAndFind();

                DAEventArgs report = station.WaitFor(DAEvent.EVENT_WIFI_INFORMATION, Station.Ip7Mac);
                Assert.Equal("WIFI_INFORMATION", report.eventName);
                IP7WiFiInterface wiFi = report.DeviceInfo.WiFi;
                Assert.Equal("StandInNet", wiFi.SSID);
                Assert.Equal(Station.DeviceAddress, wiFi.WirelessAddress);
                Assert.Equal("255.255.255.0", wiFi.WirelessSubnet);
                Assert.Equal("WPA2_PSK", wiFi.Encryption.ToString());
                // The six bytes at offset 12 of the report are shown as lower-case hex separated
                // by colons.
                Assert.Equal("02:00:00:00:0a:01", wiFi.AP_MAC);
                Assert.False(wiFi.isDHCP);

                // An access point report (type 1 at 6, 266 bytes) keeps the settings.
                byte[] apReport = new byte[270];
                Encoding.ASCII.GetBytes("IMIW").CopyTo(apReport, 0);
                // The IP7 unit's MAC comes first, then type 1 at record offset 6. The record after
                // the 4-byte header is 266 bytes long.
                new byte[] { 0x00, 0x1B, 0x61, 0x00, 0x07, 0x01, 1 }.CopyTo(apReport, 4);
                IPEndPoint listener = (IPEndPoint)station.Control.classInfo.Adapters[0].client.Client.LocalEndPoint;
                // The report is sent from the listener's own address, so EventAddress tells its
                // event apart from DeviceStandIn's.
                using (UdpClient udp = new UdpClient(new IPEndPoint(listener.Address, 0)))
                    udp.Send(apReport, apReport.Length, listener);
                report = station.WaitFor(e => e.Event == DAEvent.EVENT_WIFI_INFORMATION && e.EventAddress.Address.Equals(listener.Address));
                Assert.Equal("StandInNet", report.DeviceInfo.WiFi.SSID);
                // The SSID from the earlier type 0 report is still there, and it also survives a
                // copy of the event's device.
                Assert.Equal("StandInNet", report.DeviceInfo.MakeCopy().WiFi.SSID);
            }
        }

        [LanFact]
        public void AnAudioProfileReportReachesEachFamily()
        {
            using (Station station = new Station())
            {
                DeviceInterface[] devices = station.ListenAndFind();
                foreach (string mac in new[] { Station.Ip7Mac, Station.Sw7Mac, Station.Sr7Mac })
                    station.WaitFor(DAEvent.EVENT_IMIA, mac);

                IP7AudioProfile[] profiles = { devices[0].IP7.AudioProfile, devices[1].SW7.AudioProfile, devices[2].SR7.AudioProfile };
                for (int unit = 0; unit < 3; unit++)
                {
                    // DeviceStandIn writes the MAC's last byte, 1 to 3, as the profile number.
                    Assert.Equal(unit + 1, profiles[unit].ProfileNumber);
                    Assert.Equal(devices[unit].Mac, profiles[unit].Mac);
                    Assert.EndsWith("Stand-in profile", profiles[unit].Name);
                    // Register 5 is stored as the bytes 5, 0x01, 10 at offset 78 + 5 * 3. The
                    // address therefore reads low byte first as 0x0105, and the value is 2 * 5.
                    Assert.Equal(0x0105, profiles[unit].GetRegister(5).Register);
                    Assert.Equal(10, profiles[unit].GetRegister(5).Value);
                }
            }
        }
    }
}
