// Stand-in for the NTP servers the game asks for the time (not reachable here): a small NTP server on this machine's
// loopback that answers with this machine's clock.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace TimeServerStandIn
{
	public sealed class NtpServer : IDisposable
	{
		readonly UdpClient _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

		/// <summary>Answers on 127.0.0.1 at <see cref="Port"/> until disposed.</summary>
		public NtpServer() => Task.Run(Serve);

		public string Host => "127.0.0.1";

		public int Port => ((IPEndPoint)_udp.Client.LocalEndPoint).Port;

		async Task Serve()
		{
			while (true)
			{
				UdpReceiveResult request;
				try
				{
					request = await _udp.ReceiveAsync();
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (SocketException)
				{
					continue;
				}
				var reply = new byte[48];
				reply[0] = 0x1C; // LI = 0, VN = 3, Mode = 4 (server)
				var seconds = (uint)(DateTimeOffset.UtcNow - new DateTimeOffset(1900, 1, 1, 0, 0, 0, TimeSpan.Zero)).TotalSeconds;
				reply[40] = (byte)(seconds >> 24);
				reply[41] = (byte)(seconds >> 16);
				reply[42] = (byte)(seconds >> 8);
				reply[43] = (byte)seconds;
				await _udp.SendAsync(reply, reply.Length, request.RemoteEndPoint);
			}
		}

		public void Dispose() => _udp.Dispose();
	}
}
