using ObleDor;
using Xunit;

namespace ObleDor.Tests
{
    // Jobs 9 and 10: the WiFi and audio-profile reports the stand-in sends after its answers.
    public class ReportTests
    {
        [LanFact]
        public void AWiFiReportRaisesEventWiFiInformation()
        {
            using (Station station = new Station())
            {
                station.ListenAndFind();

                PelsaTra report = station.WaitFor(ElriTo.EVENT_WIFI_INFORMATION, Station.Ip7Mac);
                Assert.Equal("WIFI_INFORMATION", report.eventName);
                IP7WiFiInterface wiFi = report.DeviceInfo.WiFi;
                Assert.Equal("StandInNet", wiFi.SSID);
                Assert.Equal(Station.DeviceAddress, wiFi.WirelessAddress);
                Assert.Equal("255.255.255.0", wiFi.WirelessSubnet);
                Assert.Equal("WPA2_PSK", wiFi.Encryption.ToString());
                Assert.Equal("02:00:00:00:0a:01", wiFi.AP_MAC);
                Assert.False(wiFi.isDHCP);
            }
        }

        [LanFact]
        public void AnAudioProfileReportReachesEachFamily()
        {
            using (Station station = new Station())
            {
                DeviceInterface[] devices = station.ListenAndFind();
                foreach (string mac in new[] { Station.Ip7Mac, Station.Sw7Mac, Station.Sr7Mac })
                    station.WaitFor(ElriTo.EVENT_IMIA, mac);

                GalneTo[] profiles = { devices[0].IP7.AudioProfile, devices[1].SW7.AudioProfile, devices[2].SR7.AudioProfile };
                for (int unit = 0; unit < 3; unit++)
                {
                    Assert.Equal(unit + 1, profiles[unit].ProfileNumber);
                    Assert.Equal(devices[unit].Mac, profiles[unit].Mac);
                    Assert.EndsWith("Stand-in profile", profiles[unit].Name);
                    Assert.Equal(0x0105, profiles[unit].GetRegister(5).Register);
                    Assert.Equal(10, profiles[unit].GetRegister(5).Value);
                }
            }
        }
    }
}
