using System;
using Xunit;

namespace BelroFen.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void RunsWithScratchDataFolder()
        {
            Assert.Equal("/tmp/belrofen-tests/config", Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"));
        }
    }
}
