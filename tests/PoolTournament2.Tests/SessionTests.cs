using System;
using PoolTournament2.Classes;
using Xunit;

namespace PoolTournament2.Tests
{
    public class SessionTests
    {
        /// <summary>
        /// A missing value is stored with its default, so the second read no longer sees the
        /// default it is given; a stored value is read back.
        /// </summary>
        [Fact]
        public void RegistrySettingsRoundTrip()
        {
            string section = "Test" + Guid.NewGuid().ToString("N");

            Assert.Equal("EN", Session.ReadFromRegistry(section, "Language", "EN"));
            Assert.Equal("EN", Session.ReadFromRegistry(section, "Language", "CZ"));

            Assert.True(Session.StoreToRegistry(section, "ConnectionString", "Data Source=here"));
            Assert.Equal("Data Source=here", Session.ReadFromRegistry(section, "ConnectionString", "other"));
        }
    }
}
