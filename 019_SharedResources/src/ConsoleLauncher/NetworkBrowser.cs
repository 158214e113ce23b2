/*
 * Static helpers that discover hosts on the local network in three ways. getNetworkComputers uses
 * NetServerEnum, GetLocalNetworkComputers walks the ARP table with ping and reverse DNS, and
 * GetIpList/GetIpSingle sweep a /24 with asynchronous pings. The sweeps share static state:
 * returnOfList receives hits from PingCompletedCallback and DisplayReply, tryCount counts pings
 * still outstanding under the SafeTest mutex, and callers spin until tryCount is back to zero. Two
 * sweeps at once would share that list and counter. scancounter is bumped throughout as a progress
 * value.
 */
using System;
using System.Net;
using System.Text;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Collections;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ConsoleLauncher
{
    public sealed class NetworkBrowser
    {
        #region Network API calls
        /// <summary>
        /// Size of the fixed physical-address array in MIB_IPNETROW.
        /// </summary>
        private const Int32 MAXLEN_PHYSADDR = 8;
        private const Int32 REVERSE_DNS_TIMEOUT = 3000;
        /// <summary>
        /// The expected result of the size-probe call in GetLocalNetworkComputers.
        /// </summary>
        private const Int32 ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>
        /// Mirrors the IP Helper MIB_IPNETROW row. The fields are 4 + 4 + 8 + 4 + 4, so each row is
        /// 24 bytes.
        /// </summary>
        private struct MIB_IPNETROW
        {
            [MarshalAs(UnmanagedType.U4)]
            public Int32 dwIndex;
            [MarshalAs(UnmanagedType.U4)]
            public Int32 dwPhysAddrLen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAXLEN_PHYSADDR)]
            private Byte[] bPhysAddr;
            /// <summary>
            /// IPv4 address in network byte order.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public Int32 dwAddr;
            [MarshalAs(UnmanagedType.U4)]
            public Int32 dwType;
        }

        /// <summary>
        /// Level-100 server record: a platform id and a pointer to a wide-character name.
        /// </summary>
        public struct _SERVER_INFO_100
        {
            internal int sv100_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string sv100_name;
        }
        [DllImport("Netapi32", CharSet = CharSet.Auto, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
        public static extern int NetServerEnum([MarshalAs(UnmanagedType.LPWStr)] string ServerNane, int dwLevel, ref IntPtr pBuf, int dwPrefMaxLen, out int dwEntriesRead, out int dwTotalEntries, int dwServerType, string domain, out int dwResumeHandle);
        [DllImport("Netapi32", SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
        public static extern int NetApiBufferFree(IntPtr pBuf);
        [DllImport("IpHlpApi.dll")]
        [return: MarshalAs(UnmanagedType.U4)]
        static extern int GetIpNetTable(IntPtr pIpNetTable,
           [MarshalAs(UnmanagedType.U4)] ref int pdwSize, bool bOrder);

        /// <summary>
        /// Returns the names from one NetServerEnum call at level 100. A non-zero return gives an
        /// empty list, and an exception gives null.
        /// </summary>
        public static ArrayList getNetworkComputers()
        {
            ArrayList networkComputers = new ArrayList();
            IntPtr BufPtr = IntPtr.Zero;
            IntPtr tmpBuf = IntPtr.Zero;
            int entriesread;
            int totalentries;
            int resHandle = 0;
            int sizeofINFO = Marshal.SizeOf(typeof(_SERVER_INFO_100));

            try
            {
                if (NetServerEnum(null , 100, ref BufPtr, -1, out entriesread, out totalentries, 3, null, out resHandle) == 0)
                {
                    for (int i = 0; i < entriesread; i++)
                    {
                        // Entry i sits at BufPtr + i * sizeofINFO. On a 64-bit process the struct
                        // is 16 bytes (int, padding, pointer), so entry 2 starts at offset 32.
                        _SERVER_INFO_100 svrInfo = (_SERVER_INFO_100)Marshal.PtrToStructure(new IntPtr((long)BufPtr + (i * sizeofINFO)), typeof(_SERVER_INFO_100));
                        networkComputers.Add(svrInfo.sv100_name);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Network Error {0}", ex);
                return null;
            }
            finally
            {
                // Runs in every case, including after the null return.
                NetApiBufferFree(BufPtr);
            }

            return networkComputers;
        }

        /// <summary>
        /// Returns a list of IPHostEntry
        /// -> Get a list of all found hosts in our local network
        /// </summary>
        /// <returns></returns>
        public static List<IPHostEntry> GetLocalNetworkComputers()
        {
            // Returns the private-range ARP-table entries that answer a ping and have a
            // reverse-DNS name.
            Int32 bytesNeeded = 0;
            IntPtr buffer = IntPtr.Zero;
            List<IPHostEntry> m_IpHostEntries = new List<IPHostEntry>();
            // The first call passes no buffer and only reports the size needed. Any other result
            // throws a Win32Exception, which is outside the try and reaches the caller.
            Int32 result = GetIpNetTable(IntPtr.Zero, ref bytesNeeded, false);
            if (result != ERROR_INSUFFICIENT_BUFFER)
            {
                throw new System.ComponentModel.Win32Exception(result);
            }

            try
            {
                buffer = Marshal.AllocCoTaskMem(bytesNeeded);
                result = GetIpNetTable(buffer, ref bytesNeeded, false);
                if (result != 0)
                {
                    throw new System.ComponentModel.Win32Exception(result);
                }
                // The table begins with a 4-byte row count, followed by the rows.
                Int32 entries = Marshal.ReadInt32(buffer);
                IntPtr currentBuffer = new IntPtr(buffer.ToInt64()
                   + Marshal.SizeOf(typeof(Int32)));
                MIB_IPNETROW[] tbl = new MIB_IPNETROW[entries];
                for (Int32 index = 0; index < entries; index++)
                {
                    // Row i is read at offset 4 + i * 24.
                    tbl[index] = (MIB_IPNETROW)Marshal.PtrToStructure(new IntPtr(
                       currentBuffer.ToInt64() + (index * Marshal.SizeOf(typeof(MIB_IPNETROW)))
                       ), typeof(MIB_IPNETROW));
                    // BitConverter uses machine byte order. On little-endian hardware, the
                    // network-order dwAddr comes out as the octets in dotted order, for example
                    // 192, 168, 1, 5.
                    Byte[] byteIpAddress = System.BitConverter.GetBytes(
                       tbl[index].dwAddr);
                    IPHostEntry hostEntry = null;
                    try
                    {
                        IPAddress address = new IPAddress(byteIpAddress);
                        // on this IP we should do a reverse IP lookup. So firt check if the PC is active.
                        if (isIPLocal(address) == true)
                        {
                            // The 10 ms timeout skips slow hosts quickly, at the cost of missing
                            // any that answer later.
                            Ping ping = new Ping();
                            if ((ping.Send(address, 10).Status == IPStatus.Success))
                            {
                                // PC is online.
                                Console.WriteLine(string.Format("Reverse DNS on : {0}:{1}:{2}:{3}", byteIpAddress[0], byteIpAddress[1], byteIpAddress[2], byteIpAddress[3]));
                                // A null result, meaning a timeout or a failed lookup, leaves the
                                // host out.
                                String reverseDNS = GetReverseDNS(address, REVERSE_DNS_TIMEOUT);
                                if (reverseDNS != null)
                                {
                                    hostEntry = new IPHostEntry();
                                    hostEntry.HostName = reverseDNS;
                                    hostEntry.AddressList = new IPAddress[1];
                                    hostEntry.AddressList[0] = address;
                                    m_IpHostEntries.Add(hostEntry);
                                }
                            }
                            else
                            {
                                Console.WriteLine(string.Format("Unreachable : {0}:{1}:{2}:{3}", byteIpAddress[0], byteIpAddress[1], byteIpAddress[2], byteIpAddress[3]));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //none found, we can try another IP
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the entries gathered so far are still returned.
                System.Console.WriteLine("Exception: {0}", ex.ToString());
            }
            finally
            {
                Marshal.FreeCoTaskMem(buffer);
            }
            return m_IpHostEntries;
        }

        delegate IPHostEntry GetHostEntryHandler(IPAddress ip);

        /// <summary>
        /// Calls Dns.GetHostEntry through a delegate's BeginInvoke and waits at most timeout ms. A
        /// timeout or an exception gives null, and the lookup still running after a timeout is left
        /// alone.
        /// </summary>
        public static string GetReverseDNS(IPAddress ip, int timeout)
        {
            string hostname = null;
            try
            {
                GetHostEntryHandler callback = new GetHostEntryHandler(Dns.GetHostEntry);
                IAsyncResult result = callback.BeginInvoke(ip, null, null);
                if (result.AsyncWaitHandle.WaitOne(timeout, false))
                {
                    hostname = callback.EndInvoke(result).HostName;
                }
            }
            catch (Exception ex)
            {
                hostname = null;
            }
            return hostname;
        }

        private static bool isIPLocal(IPAddress ipaddress)
        {
            string[] ips = ipaddress.ToString().Split(new string[] { ".", }, StringSplitOptions.RemoveEmptyEntries);
            Int32[] ipInInt = { Int32.Parse(ips[0]), Int32.Parse(ips[1]), Int32.Parse(ips[2]), Int32.Parse(ips[3]) };
            // class A => 10.0.0.1 - 10.255.255.254  mask: 255.0.0.0    or 10.0.0.0/8
            // class B => 172.16.0.1 - 172.31.255.254 mask: 255.255.0.0 or 172.16.0.0/12
            // class C => 192.168.0.1 - 192.168.0.254 mask: 255.255.255.0 or 192.168.0.0/16
            if (ipInInt[0] == 10 ||
                (ipInInt[0] == 192 && ipInInt[1] == 168) ||
                (ipInInt[0] == 172 && (ipInInt[1] >= 16 && ipInInt[1] <= 31)))
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Sweeps .1 to .254 in the /24 of every IPv4 address on this machine, then blocks until
        /// every ping callback has run.
        /// </summary>
        public static List<IPHostEntry> GetIpList(ref List<IPHostEntry> list)
        {
            // The static field and the caller's list are the same object. DisplayReply adds to it,
            // so the caller's list fills directly, and it is also what this method returns.
            returnOfList = list;
            string stem = "";
            IPHostEntry Machine = Dns.GetHostEntry(Dns.GetHostName());
            AutoResetEvent waiter = new AutoResetEvent(false);
            foreach (IPAddress lan in Machine.AddressList)
            {
                if (lan.AddressFamily == AddressFamily.InterNetwork)
                {
                    stem = lan.ToString();
                    var ipSpilt = stem.Split('.');
                    stem = string.Format("{0}.{1}.{2}.", ipSpilt[0], ipSpilt[1], ipSpilt[2]);

                    for (Int32 i = 1; i < 255; i++)
                    {
                        // Progress is +0.1 per step and wraps to 0 past 999. One 254-address pass
                        // adds 25.4.
                        scancounter += (float)0.1;
                        if (scancounter > 999)
                        {
                            scancounter = 0;
                        }
                        string ip = stem + i.ToString();
                        Ping ping = new Ping();
                        ping.PingCompleted += PingCompletedCallback;
                        byte[] buffer = Encoding.ASCII.GetBytes("Galritra NetComms Ping For CDC's   ");
                        PingOptions options = new PingOptions();
                        // Test to connect to output devices
                        SafeTest.WaitOne();
                        // tryCount is incremented before SendAsync. This stops a fast callback
                        // from taking the count to zero before this ping has been counted.
                        tryCount++;
                        System.Console.WriteLine("++ Try Count {0} Ping {1}", tryCount , ip);
                        // The 5000 ms timeout bounds how long each ping can keep tryCount above
                        // zero.
                        ping.SendAsync(ip, 5000, buffer, options, waiter);
                        SafeTest.ReleaseMutex();
                    }
                }
            }
            // Spins with a 1 ms sleep until every outstanding ping has completed.
            do
            {
                scancounter += (float)0.1;
                if (scancounter > 999)
                {
                    scancounter = 0;
                }
                System.Threading.Thread.Sleep(1);
            }
            while (tryCount != 0);

            System.Console.WriteLine("............   Found {0}",returnOfList.Count );
            return returnOfList;
        }

        /// <summary>
        /// Same sweep as GetIpList, but over the /24 of the given address only. Address is passed
        /// by ref but never changed.
        /// </summary>
        public static  List<IPHostEntry> GetIpSingle( ref List<IPHostEntry> list, ref string Address)
        {
            returnOfList = list;
            string stem = "";
            AutoResetEvent waiter = new AutoResetEvent(false);
            stem = Address;
            var ipSpilt = stem.Split('.');
            stem = string.Format("{0}.{1}.{2}.", ipSpilt[0], ipSpilt[1], ipSpilt[2]);

            for (Int32 i = 1; i < 255; i++)
            {
                scancounter += (float)0.1;
                if (scancounter > 999)
                {
                    scancounter = 0;
                }
                string ip = stem + i.ToString();
                Ping ping = new Ping();
                ping.PingCompleted += PingCompletedCallback;
                byte[] buffer = Encoding.ASCII.GetBytes("Galritra NetComms Ping For CDC's   ");
                PingOptions options = new PingOptions();
                // Test to connect to output devices
                SafeTest.WaitOne();
                tryCount++;
                System.Console.WriteLine("++ Try Count {0} Ping {1}", tryCount, ip);
                ping.SendAsync(ip, 5000, buffer, options, waiter);
                SafeTest.ReleaseMutex();
            }
            // Polls every 100 ms and logs the number of pings still outstanding.
            do
            {
                scancounter += (float)0.1;
                if (scancounter > 999)
                {
                    scancounter = 0;
                }
                System.Threading.Thread.Sleep(100);
                System.Console.WriteLine("Try {0}", tryCount);
            }
            while (tryCount != 0);

            System.Console.WriteLine("............   Found {0}", returnOfList.Count);
            return returnOfList;
        }

        /// <summary>
        /// Runs once per ping, including failures and timeouts. tryCount is decremented last, so
        /// when the sweeping thread sees zero, every reply has already been added to returnOfList.
        /// </summary>
        static void PingCompletedCallback(object sender, PingCompletedEventArgs e)
        {
            scancounter += (float)0.1;
            if (scancounter > 999)
            {
                scancounter = 0;
            }
            if (e.Cancelled)
            {
                ((AutoResetEvent)e.UserState).Set();
            }
            if (e.Error != null)
            {
                ((AutoResetEvent)e.UserState).Set();
            }
            // On an error the reply can be null, and DisplayReply then returns at once.
            DisplayReply(e.Reply);
            ((AutoResetEvent)e.UserState).Set();
            SafeTest.WaitOne();
            tryCount--;
            SafeTest.ReleaseMutex();
        }
        /// <summary>
        /// Resolves each successful reply's address to a host entry and appends it to returnOfList.
        /// Failed lookups are dropped.
        /// </summary>
        public static void DisplayReply(PingReply reply)
        {
            if (reply == null)
                return;
            if (reply.Status == IPStatus.Success)
            {
                scancounter += (float)0.1;
                if (scancounter > 999)
                {
                    scancounter = 0;
                }
                try
                {
                    IPHostEntry hostInfo = Dns.GetHostEntry(reply.Address);
                    // Lowercased so that callers can compare against the lowercased
                    // Dns.GetHostName.
                    hostInfo.HostName = hostInfo.HostName.ToLower();
                    // Callbacks run on pool threads, so appends to the shared list are serialized.
                    lock (returnOfList)
                    {
                        returnOfList.Add(hostInfo);
                    }
                }
                catch (Exception error)
                {
                }

            }
        }
        /// <summary>
        /// Guards every change to tryCount.
        /// </summary>
        static Mutex SafeTest = new Mutex();
        /// <summary>
        /// Number of pings sent but not yet completed.
        /// </summary>
        static int tryCount;
        /// <summary>
        /// Shared progress value. Scanning code adds 0.1 per step and wraps past 999; 1000 marks a
        /// finished scan with results. The launcher's ServerSelectWindow shows it.
        /// </summary>
        public static float scancounter = 0;
        /// <summary>
        /// Target list for the current sweep, set at the start of GetIpList and GetIpSingle.
        /// </summary>
        static List<IPHostEntry> returnOfList;
    }
}
