using ObleDor;
using Xunit;

namespace ObleDor.Tests
{
    // Version and MD5: no network is touched; a Control only lists the adapters when it is created.
    public class VersionAndHashTests
    {
        [Fact]
        public void VersionIsTheAssemblysVersion()
        {
            Control control = new Control();

            Assert.Equal(typeof(Control).Assembly.GetName().Version.ToString(), control.Version);
        }

        [Fact]
        public void GetMd5HashGivesTheLowerCaseHexDigest()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Control.GetMd5Hash("abc"));
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Control.GetMd5Hash(""));
        }
    }
}
