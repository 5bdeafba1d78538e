/*
 * Lists the physical address of every network interface the system reports, in that order, as
 * uppercase hex strings with hyphens between bytes; it returns null, not an empty array, when no
 * interface is found or any step throws.
 */
using System.Net.NetworkInformation;

namespace BelmeNo.CCom
{
    /// <summary>
    /// Controleur pour réseau
    /// </summary>
    public class CRezo
    {
        public static string[] GetAdressMAC()
        {
            // Starts empty so that each formatted address can be passed to CUtil.AddToArray, whose
            // result replaces the array.
            string[] adressMAC = new string[0];

            try
            {
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

                if (nics == null || nics.Length < 1)
                {
                    return null;
                }

                foreach (NetworkInterface ni in nics)
                {
                    IPInterfaceProperties properties = ni.GetIPProperties();

                    PhysicalAddress physicalAddress = ni.GetPhysicalAddress();
                    byte[] bytes = physicalAddress.GetAddressBytes();
                    string macAdress = "";
                    // Each byte becomes two hex digits, with a hyphen between bytes, so 00,1A,2B
                    // gives 00-1A-2B; an interface with no address bytes adds an empty string.
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        macAdress += bytes[i].ToString("X2");
                        if (i != bytes.Length - 1)
                        {
                            macAdress += "-";
                        }
                    }
                    adressMAC = CUtil.AddToArray(adressMAC, macAdress);
                }
            }
            catch
            {
                return null;
            }

            return adressMAC;
        }
    }
}
