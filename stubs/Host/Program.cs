// The phone's command line: dotnet run --project stubs/Host -- --data DIR [--activity NAME] [--proxy URL] [SCRIPT]
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			string data = null, activity = null, script = null, proxy = null;
			for (int i = 0; i < args.Length; i++)
				switch (args[i])
				{
					case "--data": data = args[++i]; break;
					case "--activity": activity = args[++i]; break;
					case "--proxy": proxy = args[++i]; break;
					default: script = args[i]; break;
				}
			if (data == null)
			{
				Console.Error.WriteLine("usage: Host --data DIR [--activity NAME] [--proxy http://127.0.0.1:PORT] [SCRIPT]");
				return 2;
			}
			// The app's own URLs stay; its HTTP goes through the proxy (or http_proxy) to the server stand-in.
			if (proxy != null)
				HttpClient.DefaultProxy = new WebProxy(proxy);
			var phone = new Phone(data, Console.WriteLine);
			var started = false;
			var input = script == null ? Console.In : new StreamReader(script);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
					continue;
				if (!started && !Phone.IsSetup(line))
				{
					phone.Start(activity);
					started = true;
				}
				Console.WriteLine("> " + line.Trim());
				phone.Run(line);
			}
			if (!started)
				phone.Start(activity);
			return 0;
		}
	}
}
