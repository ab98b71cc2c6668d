/*
 * Gets the current UTC time over NTP, trying each host in NtpServers in order and returning the
 * first answer, or null if every host fails. Each query sends a single 48-byte client request over
 * UDP and waits up to one second for the reply. Only the whole seconds of the reply's transmit
 * timestamp are used.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace BrateVo.DotRike.Game
{
	/// <summary>
	/// 内部時計のずれを修正するための時刻ソース提供。
	/// NTPから正確な時刻を取得します。
	/// </summary>
	public class TimeService
	{
		/// <summary>
		/// NTPサーバへの接続タイムアウト[ms]
		/// </summary>
		private const int ReceiveTimeout = 1000;

		/// <summary>
		/// NTP時刻を取得します。
		/// </summary>
		/// <returns>時間</returns>
		public DateTimeOffset? GetNtpTime()
		{
			foreach (var ntpServer in NtpServers)
			{
				var time = GetNtpTime(ntpServer);
				if (time.HasValue)
				{
					return time;
				}
			}

			return null;
		}

		/// <summary>
		/// NTP時刻を取得します。
		/// </summary>
		/// <param name="ntpServer">NTPサーバのホスト名</param>
		/// <returns>時間</returns>
		private DateTimeOffset? GetNtpTime(string ntpServer)
		{
			// Port 0 lets the OS choose a local port; Receive later overwrites endPoint with the
			// address of the sender.
			IPEndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);

			byte[] data;
			using (var c = new UdpClient(endPoint))
			{
				try
				{

					var ntpData = new byte[48];
					ntpData[0] = 0x0B; // LI = 0 (no warning), VN = 1, Mode = 3 (Client Mode)
					c.Send(ntpData, ntpData.GetLength(0), ntpServer, NtpPort);

					// A receive that times out throws, the catch returns null, and the caller
					// moves on to the next server.
					c.Client.ReceiveTimeout = ReceiveTimeout;
					data = c.Receive(ref endPoint);
				}
				catch (Exception)
				{
					return null;
				}
			}

			// Bytes 40 to 43 hold the big-endian whole seconds of the transmit timestamp, counted
			// from the NTP epoch; for example, bytes E0 00 00 00 give 224 × 2^24 = 3758096384
			// seconds.
			var intPart = (data[40] * Math.Pow(2, 24)) + (data[41] * Math.Pow(2, 16)) + (data[42] * Math.Pow(2, 8)) + data[43];
			var seconds = (long) intPart;

			// The seconds are split into days, hours, minutes and seconds; for example, 90061
			// gives 1 day, 1 h, 1 min and 1 s.
			var days = seconds / 86400;
			long rem = seconds % 86400;
			var hrs = rem / 3600;
			rem %= 3600;
			var mins = rem / 60;
			rem %= 60;
			var secs = rem;

			// The NTP epoch, in UTC, to which the split parts are added.
			var time = new DateTimeOffset(1900, 1, 1, 0, 0, 0, TimeSpan.Zero);
			time = time.AddDays(days);
			time = time.AddHours(hrs);
			time = time.AddMinutes(mins);
			time = time.AddSeconds(secs);
			return time;
		}

		/// <summary>
		/// NTPサーバのポート (設定)
		/// </summary>
		public static int NtpPort { get; set; } = 123;

		/// <summary>
		/// NTPサーバのホスト名 (設定)
		/// </summary>
		public static string[] NtpServers { get; set; } = new[]
		{
			"ntp.nict.jp",
			"time.google.com",
			"time.windows.com",
		};
	}
}
