using Xunit;

namespace ObneDex.Tests
{
    public class FirstStartTests
    {
        [Fact]
        public void FirstStartShowsTheLoginPageInTheServicesLightColours()
        {
            using var phone = new Phone(Service.Shared);

            Assert.StartsWith("== NewLoginPage == background #FFF2F2F2", phone.Screen);
            Assert.Contains("Entry[txtUserName] (Email address):", phone.Screen);
        }
    }
}
