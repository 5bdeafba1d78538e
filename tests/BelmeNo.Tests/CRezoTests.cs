/*
 * Checks that CRezo.GetAdressMAC returns one uppercase, dash-separated address per network
 * interface, or an empty string for an interface without one.
 */
using System.Net.NetworkInformation;
using BelmeNo.CCom;
using Xunit;

namespace BelmeNo.Tests
{
    public class CRezoTests
    {
        [Fact]
        public void UneAdresseMacParInterface()
        {
            string[] adresses = CRezo.GetAdressMAC();

            Assert.Equal(NetworkInterface.GetAllNetworkInterfaces().Length, adresses.Length);
            Assert.All(adresses, a => Assert.Matches("^([0-9A-F]{2}(-[0-9A-F]{2})*)?$", a));
            // 17 characters means six bytes: twelve hex digits and five dashes.
            Assert.Contains(adresses, a => a.Length == 17);
        }
    }
}
