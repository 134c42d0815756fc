// Stand-in of the SDK's sign-in, pay and statistics service: a plain HTTP/1.1 server on
// 127.0.0.1 (any Host header is taken, so the engine's host map may keep the code's hosts)
// answering through SdkService. Usable as a library: Start(port), Stop(), Port, Service.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
	public class StandInServer : IDisposable
	{
		public const int DefaultPort = 8700;

		private readonly SdkService _service = new SdkService();
		private readonly GameServers _games = new GameServers();
		private readonly List<string> _requests = new List<string>();
		private TcpListener _listener;
		private Thread _acceptThread;
		private volatile bool _running;

		/// <summary>
		/// The port listened on; with Start(0), the free one the system gave.
		/// </summary>
		public int Port { get; private set; }

		public bool IsRunning
		{
			get { return _running; }
		}

		/// <summary>
		/// Accounts, captchas, QR codes and statistics logs, and the stand-in-only calls on them.
		/// </summary>
		public SdkService Service
		{
			get { return _service; }
		}

		/// <summary>
		/// The game's asset server and CDN (dkversion.txt, the code bundles, the .7z packages).
		/// </summary>
		public GameServers Games
		{
			get { return _games; }
		}

		/// <summary>
		/// Called with one line per request answered ("GET /u/?act=login&amp;... -> 200"), passwords
		/// masked. Main prints them.
		/// </summary>
		public Action<string> OnRequest;

		/// <summary>
		/// Listens on 127.0.0.1:port (0 picks a free port) and answers on a background thread.
		/// </summary>
		public void Start(int port)
		{
			if (_running)
				throw new InvalidOperationException("already listening on " + Port);
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_running = true;
			_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "StandInServer:" + Port };
			_acceptThread.Start();
		}

		public void Stop()
		{
			if (!_running)
				return;
			_running = false;
			_listener.Stop();
			_acceptThread.Join(2000);
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>
		/// The requests answered so far, as "METHOD target", passwords masked.
		/// </summary>
		public List<string> GetRequests()
		{
			lock (_requests)
				return new List<string>(_requests);
		}

		private void AcceptLoop()
		{
			while (_running)
			{
				TcpClient client;
				try
				{
					client = _listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}
				Task.Run(() => Serve(client));
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					client.ReceiveTimeout = 15000;
					client.SendTimeout = 15000;
					NetworkStream stream = client.GetStream();
					StandInRequest request;
					try
					{
						request = StandInRequest.Read(stream);
					}
					catch (Exception e)
					{
						StandInResponse.Text("bad request: " + e.Message, 400).Write(stream);
						return;
					}
					if (request == null)
						return;

					StandInResponse response;
					if (request.Path.TrimEnd('/') == "/standin/requests")
					{
						response = StandInResponse.Text(string.Join("\n", GetRequests()) + "\n");
					}
					else
					{
						try
						{
							response = _games.Handle(request) ?? _service.Handle(request, Port);
						}
						catch (Exception e)
						{
							response = StandInResponse.Text("stand-in error: " + e, 500);
						}
					}
					string line = request.Method + " " + MaskPassword(request.Target);
					lock (_requests)
						_requests.Add(line);
					Action<string> onRequest = OnRequest;
					if (onRequest != null)
						onRequest(line + " -> " + response.Status);
					response.Write(stream);
				}
				catch (Exception)
				{
					// The client went away; nothing to answer.
				}
			}
		}

		private static string MaskPassword(string target)
		{
			return Regex.Replace(target, "([?&]password=)[^&]*", "$1***", RegexOptions.IgnoreCase);
		}
	}
}
