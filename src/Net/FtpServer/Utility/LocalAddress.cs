/*
 * Finds this machine's IP addresses and compares addresses for equality. GetLocalAddresses merges
 * results from a WMI adapter query and from NetworkInterface enumeration, removes IPv6 zone
 * suffixes and duplicates, and returns the list sorted. The WMI query runs only while the static
 * useWMI flag is true; the flag starts false and is cleared after any WMI failure. The
 * IsAddressLocal overloads check an address against a given list, or against a freshly fetched
 * list that includes IPv6, comparing through IsSameIPAddress. A string that is not a dotted IPv4
 * literal is first resolved through DNS. IsSameIPAddressSet compares two collections while
 * ignoring order and duplicates.
 */
using EnterpriseDT.Util.Debug;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Management;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Utility
{
    /// <summary>
    /// Summary description for LocalAddress.
    /// </summary>
    public class LocalAddress
    {
        private static readonly Logger Log = Logger.GetLogger("LocalAddress");

        /// <summary>
        /// Each property returns the same array instance to every caller, so writing into it
        /// changes it for all of them.
        /// </summary>
        private static readonly IPAddress[] anyIPv4 = new IPAddress[] { IPAddress.Any };
        private static readonly IPAddress[] anyIPv6 = new IPAddress[] { IPAddress.IPv6Any };
        private static readonly IPAddress[] any = new IPAddress[] { IPAddress.Any, IPAddress.IPv6Any };

        //some firewalls like easySol2ConnectFirewall and Trintity Workstation API Firewall will show 3 adapters with their WMI calls -
        // the mac address, a nVidia one, and a Miniport one
        private static bool useWMI = false;

        public static IPAddress[] Any => any;

        public static IPAddress[] AnyIPv4 => anyIPv4;

        public static IPAddress[] AnyIPv6 => anyIPv6;

        /// <summary>
        /// A dotted IPv4 literal is compared directly with each entry. Any other string, including
        /// an IPv6 literal, goes through Dns.GetHostEntry, which can block and throws when the name
        /// cannot be resolved.
        /// </summary>
        public static bool IsAddressLocal(string address, string[] localAddresses)
        {
            if (IsDottedDecimalIPV4(address))
            {
                foreach (string localAddress in localAddresses)
                {
                    if (IsSameIPAddress(localAddress, address))
                    {
                        return true;
                    }
                }

                return false;
            }

            // The address counts as local if any one of its resolved addresses matches any one
            // local address.
            IPAddress[] addresses = Dns.GetHostEntry(address).AddressList;

            foreach (string localAddress in localAddresses)
            {
                foreach (IPAddress testAddress in addresses)
                {
                    if (IsSameIPAddress(localAddress, testAddress))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The local list, including IPv6, is rebuilt on every call.
        /// </summary>
        public static bool IsAddressLocal(string address)
        {
            string[] localAddresses = GetLocalAddresses(true);

            return IsAddressLocal(address, localAddresses);
        }

        public static bool IsAddressLocal(IPAddress address, string[] localAddresses)
        {
            foreach (string localAddress in localAddresses)
            {
                if (IsSameIPAddress(localAddress, address))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsAddressLocal(IPAddress address)
        {
            string[] localAddresses = GetLocalAddresses(true);

            return IsAddressLocal(address, localAddresses);
        }

        /// <summary>
        /// Without an argument only IPv4 is returned; the IsAddressLocal overloads pass true.
        /// </summary>
        public static string[] GetLocalAddresses(bool includeIPv6 = false)
        {
            List<string> result = new List<string>();
            
            if (useWMI)
            {
                try
                {
                    foreach (var addr in GetLocalAddressesWMI(includeIPv6)) 
                    {
                        if (!result.Contains(addr))
                        {
                            Log.Debug("Adding local address found by via WMI: {0}", addr);
                            result.Add(addr);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    // The flag is static, so after a single failure WMI is skipped by all later
                    // calls in the process.
                    useWMI = false;
                }
            }

            try
            {
                foreach (var addr in GetLocalAddressesNetInfo(includeIPv6))
                {
                    var onlyaddr = addr;
                    // Removes the zone index, so "fe80::1%12" becomes "fe80::1" and can match the
                    // same address found through WMI.
                    if (onlyaddr.Contains("%")) { onlyaddr = addr.Substring(0, addr.IndexOf("%")); }
                    if (!result.Contains(onlyaddr))
                    {
                        Log.Debug("Adding local address found by via NetInfo (and not WMI): {0}", onlyaddr);
                        result.Add(onlyaddr);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            result.Sort();
            return result.ToArray();
        }

        private static List<string> GetLocalAddressesWMI(bool includeIPv6)
        {
            var ips = new List<string>();
            // Only adapters with IP enabled are queried.
            var mc = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration Where IPEnabled = True");
            foreach (var objMO in mc.Get())
            {
                // This property is a string array that mixes IPv4 and IPv6 entries; adapters
                // without one are skipped.
                var addresses = (String[])objMO["IPAddress"];
                if (addresses == null) continue;
                foreach (var address in addresses)
                {
                    // When IPv6 is not wanted, strings that fail to parse are dropped along with
                    // the IPv6 entries.
                    if (includeIPv6 || 
                        (IPAddress.TryParse(address, out var ipAddress) && ipAddress.AddressFamily != AddressFamily.InterNetworkV6)) 
                    {
                        ips.Add(address);
                    }
                }
            }

            // Throwing here lets GetLocalAddresses disable WMI and rely on NetworkInterface alone.
            if (ips.Count == 0)
            {
                throw new ApplicationException("No IP addresses returned by WMI query.");
            }

            // Loopback entries are added after the empty check, so they cannot make an empty query
            // look successful.
            ips.Add(IPAddress.Loopback.ToString()); //localhost
            if (includeIPv6) { ips.Add(IPAddress.IPv6Loopback.ToString()); } //ipv6 localhost
            return ips;
        }

        private static List<string> GetLocalAddressesNetInfo(bool includeIPv6)
        {
            List<string> ipAddrList = new List<string>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
                    {
                        // IPv4 addresses are always taken, IPv6 only when asked for, and other
                        // address families never.
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork // https://msdn.microsoft.com/en-us/library/system.net.sockets.addressfamily(v=vs.110).aspx 
                            || (includeIPv6 && ip.Address.AddressFamily == AddressFamily.InterNetworkV6))
                        {
                            ipAddrList.Add(ip.Address.ToString());
                        }
                    }
                }
            }

            return ipAddrList;
        }

        public static bool IsSameIPAddressSet(IEnumerable<IPAddress> addresses1, IEnumerable<IPAddress> addresses2)
        {
            // The addresses are compared as their ToString text, so IPv6 addresses that differ
            // only in zone index count as different.
            return IsSameIPAddressSet(addresses1.Select(a => a.ToString()), addresses2.Select(a => a.ToString()));
        }

        public static bool IsSameIPAddressSet(IEnumerable<string> addresses1, IEnumerable<string> addresses2)
        {
            var addresses1Array = addresses1.Distinct().OrderBy(s => s);
            var addresses2Array = addresses2.Distinct().OrderBy(s => s);
            return (!addresses1Array.Except(addresses2Array).Any() && !addresses2Array.Except(addresses1Array).Any());
        }

        public static bool IsSameIPAddress(string address1, string address2)
        {
            // First a case-insensitive text match, which covers IPv6 hex written in either case.
            // address1 must not be null; a null address2 yields false.
            if (address1.ToLower() == address2?.ToLower())
            {
                return true;
            }

            // A numeric comparison catches different spellings of one address, so
            // "0:0:0:0:0:0:0:1" equals "::1".
            bool parsed = IPAddress.TryParse(address2, out IPAddress ipAddress2);
            return parsed && IsSameIPAddress(address1, ipAddress2);
        }

        public static bool IsSameIPAddress(string address1, IPAddress ipAddress2)
        {
            bool parsed = IPAddress.TryParse(address1, out IPAddress ipAddress1);
            // A string that does not parse as an address is never equal to anything.
            return parsed && Equals(ipAddress1, ipAddress2);
        }

        public static bool IsDottedDecimalIPV4(string possibleIP)
        {
            Regex r = new Regex(@"\b(?:\d{1,3}\.){3}\d{1,3}\b");

            bool parsed = IPAddress.TryParse(possibleIP, out IPAddress _);

            return r.IsMatch(possibleIP) && parsed;
        }
    }
}
