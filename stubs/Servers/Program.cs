// Stand-in of the SDK's sign-in, pay and statistics service: the program. Listens on
// 127.0.0.1:$STANDIN_PORT (default 8700), prints what it serves and each request, and runs until
// standard input closes or Ctrl-C / SIGTERM; with --no-stdin (or STANDIN_NO_STDIN=1) it ignores
// standard input, for starting it in the background.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Servers
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = StandInServer.DefaultPort;
			string portText = Environment.GetEnvironmentVariable("STANDIN_PORT");
			if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, out port))
			{
				Console.Error.WriteLine("STANDIN_PORT is not a number: " + portText);
				return 2;
			}
			bool watchStdin = Array.IndexOf(args, "--no-stdin") < 0 && Environment.GetEnvironmentVariable("STANDIN_NO_STDIN") != "1";

			StandInServer server = new StandInServer();
			server.OnRequest = line => Console.WriteLine(line);
			try
			{
				server.Start(port);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
				return 1;
			}

			Console.Write(SdkService.Describe(server.Port));
			Console.Write(GameServers.Describe());
			Console.WriteLine(watchStdin ? "Running until standard input closes or Ctrl-C." : "Running until Ctrl-C or SIGTERM.");
			Console.Out.Flush();

			ManualResetEventSlim done = new ManualResetEventSlim(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
			using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; done.Set(); }))
			{
				if (watchStdin)
				{
					Thread reader = new Thread(() =>
					{
						try
						{
							while (Console.In.ReadLine() != null)
							{
							}
						}
						catch (Exception)
						{
						}
						done.Set();
					}) { IsBackground = true };
					reader.Start();
				}
				done.Wait();
			}
			server.Stop();
			Console.WriteLine("stopped");
			return 0;
		}
	}
}
