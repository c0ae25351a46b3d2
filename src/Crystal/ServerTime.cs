using System;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using IO = System.IO;

namespace Crystal
{
	public static class ServerTime
    {
        /// <summary>
        /// NTP timestamps count seconds from 1900-01-01 UTC.
        /// </summary>
        public static DateTime NtpBase { get { return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc); } }
        /// <summary>
        /// Set once by Shutdown and never reset; later fetches return immediately without calling
        /// back.
        /// </summary>
        public static bool IsShuttingDown { get; private set; }
        public static bool UseTcp = false;
        public const string ServerAddr = "pool.ntp.org";
        public const string ServerAddrTcp = "time.nist.gov";
        public const int Timeout = 5000;
        public const int AttemptLimit = 3;
        public const int AttemptSleep = 60000;

        /// <summary>
        /// Runs on a new thread, so the callback is invoked off Unity's main thread.
        /// </summary>
        public static void Get (Action<DateTime> callback, string serverAddr = ServerAddr, int timeout = Timeout, int attemptLimit = AttemptLimit, int attemptSleep = AttemptSleep)
        {
            if (UseTcp)
            {
                Thread t = new Thread(delegate()
                {
                    GetTcp (callback, timeout, attemptLimit, attemptSleep);
                });
                t.Start ();
            }
            else
            {
                Thread t = new Thread(delegate()
                {
                    GetNtp (callback, serverAddr, timeout, attemptLimit, attemptSleep);
                });
                t.Start ();
            }
        }

        private static void GetTcp (Action<DateTime> callback, int timeout, int attemptLimit, int attemptSleep)
        {
            // Use this and init to unity time for a default result, or min val for a wholly invalid result
            DateTime dt = new DateTime ();

            // Instantiate logger
            LogWrap log = new LogWrap (LogCat.Crystal);

            // Fire up a stopwatch
            Stopwatch sw = new Stopwatch ();
            sw.Start ();

            int attempt = 0;
            while (!IsValid (dt) && (attempt < attemptLimit) && !IsShuttingDown)
            {
                attempt++;
                log.AppendFormat ("Server time fetch attempt {0}. ", attempt);

                try
                {
                    using (TcpClient tc = new TcpClient ())
                    {
                        tc.SendTimeout = timeout;
                        tc.ReceiveTimeout = timeout;
                        // Port 13 is the Daytime protocol, which sends one line and closes.
                        tc.Connect (ServerAddrTcp, 13);

                        using (NetworkStream ns = tc.GetStream ())
                        {
                            using (IO.StreamReader sr = new IO.StreamReader (ns))
                            {
                                string phrase = sr.ReadToEnd (); // 53128 14-05-09 12:38:30 50 0 0 0.0 UTC(NIST) *

                                // Takes characters 7 to 23, the "yy-MM-dd HH:mm:ss" part of the
                                // sample line.
                                string timeVal = phrase.Substring (7, 17);
                                dt = DateTime.ParseExact(timeVal, "yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                                log.AppendFormat ("Server time in UTC from {0} is {1}. ", ServerAddrTcp, dt.ToString ("u"));
                                log.AppendFormat ("Trimmed server response text: '{0}'\n", phrase.Trim ());
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogWrap.LogErrorFormat ("Could not retrieve server time on attempt {0}.\n{1}", attempt, e);
                }

                // If time is not valid and attempts remain, sleep
                if (!IsValid (dt) && !IsShuttingDown && attempt < attemptLimit)
                {
                    log.AppendFormat ("Time fetch failed, sleeping for {0}ms...\n", attemptSleep);
                    Thread.Sleep (attemptSleep);
                }
            }

            // No callback fires when shutting down.
            if (IsShuttingDown) { sw.Stop (); return; } // Exit thread and app if valid because it means we're shutting down

            // Null result here indicates that there was an exception captured during the entire try/catch process
            if (!IsValid (dt))
            {
                log.AppendFormat ("Failed to get server time from {0}, returning default time of {1}\n", ServerAddrTcp, dt.ToString ());
            }

            sw.Stop ();
            log.AppendFormat ("Get server time took {0}ms", sw.ElapsedMilliseconds);
            log.Output ();

            // Callback gets DateTime.MinValue on failure; check with IsValid.
            callback.Invoke (dt);
        }

        private static void GetNtp (Action<DateTime> callback, string serverAddr, int timeout, int attemptLimit, int attemptSleep)
        {
            // Use this and init to unity time for a default result, or min val for a wholly invalid result
            DateTime dt = new DateTime ();

	        // Instantiate logger
	        LogWrap log = new LogWrap (LogCat.Crystal);

	        // Fire up a stopwatch
	        Stopwatch sw = new Stopwatch ();
	        sw.Start ();

	        // Try up to attemptLimit times unless the value is already valid
	        int attempt = 0;
	        while (!IsValid (dt) && (attempt < attemptLimit) && !IsShuttingDown)
	        {
	            attempt++;
                log.AppendFormat ("Server time fetch attempt {0}. ", attempt);

	            try
	            {
                    byte[] ntpData = new byte[48];
                    // First byte of a 48-byte NTP client request.
                    ntpData[0] = 0x1B; //LeapIndicator = 0 (no warning), VersionNum = 3 (IPv4 only), Mode = 3 (Client Mode)

                    // Uses only the first resolved address; IPv6-only results fail on the IPv4
                    // socket.
                    IPAddress[] addresses = Dns.GetHostEntry (serverAddr).AddressList;
                    IPEndPoint ipEndPoint = new IPEndPoint (addresses[0], 123);

                    using (Socket socket = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                    {
                        socket.Connect (ipEndPoint);
                        socket.ReceiveTimeout = timeout;
                        socket.Send (ntpData);
                        // The reply overwrites the request buffer in place.
                        socket.Receive (ntpData);

                        log.AppendLineFormat ("Server response from {0} is {1}", serverAddr, Util.BytesToString (ntpData));
                    }

                    //Offset to get to the part of the message that contains the integer part of the seconds field.

                    // Get the seconds part
                    ulong intPart = BitConverter.ToUInt32 (ntpData, 40);
                    ulong fractPart = BitConverter.ToUInt32 (ntpData, 44);

                    // Substitute for Flip4Bytes that wasn't found in online examples
                    intPart =   SwapEndianness (intPart);
                    fractPart = SwapEndianness (fractPart);

                    // Turn into a milliseconds value
                    ulong milliseconds = (intPart * 1000ul) + (fractPart * 1000ul / 0x100000000ul);
                    log.AppendLineFormat ("Secs {0:n0}. Fraction {1:n0}. Ms from DateTime.MinValue is {2:n0}.", intPart, fractPart, milliseconds);

                    // Final check is on the range of the result
                    if (milliseconds > 0)
                    {
                        // Add these milliseconds to the offset
                        dt = NtpBase.AddMilliseconds ((long) milliseconds);
                    }
                }
                catch (Exception e)
                {
                    LogWrap.LogErrorFormat ("Could not retrieve server time on attempt {0}.\n{1}", attempt, e);
                }

                // If time is not valid and attempts remain, sleep
                if (!IsValid (dt) && !IsShuttingDown && attempt < attemptLimit)
                {
                    log.AppendFormat ("Time fetch failed, sleeping for {0}ms...\n", attemptSleep);
                    Thread.Sleep (attemptSleep);
                }
	        }

            if (IsShuttingDown) { sw.Stop (); return; } // Exit thread and app if valid because it means we're shutting down

	        // Null result here indicates that there was an exception captured during the entire try/catch process
	        if (!IsValid (dt))
	        {
	            log.AppendFormat ("Failed to get server time from {0}, returning default time of {1}\n", serverAddr, dt.ToString ());
	        }

            sw.Stop ();
            log.AppendFormat ("Get server time took {0}ms", sw.ElapsedMilliseconds);
            log.Output ();

	        callback.Invoke (dt);
        }

        private static uint SwapEndianness (ulong x)
        {
            // Reverses the four low bytes; higher bits are dropped.
            return (uint) (((x & 0x000000ff) << 24) +
                           ((x & 0x0000ff00) << 8) +
                           ((x & 0x00ff0000) >> 8) +
                           ((x & 0xff000000) >> 24));
        }

        public static bool IsValid (DateTime dt)
        {
            // Default DateTime equals MinValue, so an unset result is invalid.
            return !dt.Equals (DateTime.MinValue);
        }

        /// <summary>
        /// Call from OnApplicationQuit on active scene to kill all threads open by this class
        /// </summary>
        public static void Shutdown ()
        {
            // Running threads notice this only between attempts, not during a blocking read or
            // sleep.
            IsShuttingDown = true;
        }
    }
}
