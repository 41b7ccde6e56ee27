using Xunit;
namespace BelroFen.Tests { public class SmokeTests { [Fact] public void Runs() { Assert.True(true); } } }
