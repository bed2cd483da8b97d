// Stand-in for the maker's IDS library, which can't be had: the start, settings and licence
// members, and the message that a later start sends to the running copy, as JoinCount calls them.
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace IDS
{
	public enum ResType
	{
		APPDATA,
		ASSEMBLY,
		Settings
	}

	public static class Sett
	{
		internal static ResourceManager Resources;
		static TcpListener listener;

		/// <summary>
		/// The licence check. This stand-in has no licence server behind it, so it always refuses.
		/// </summary>
		public static bool Licensed => false;

		public static Font Font { get; } = new Font(FontFamily.GenericSansSerif, 11f);

		internal static string Product =>
			Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product
			?? AppDomain.CurrentDomain.FriendlyName;

		/// <summary>
		/// Runs the program, or, when another copy already listens on IPC.Port, hands over to no.
		/// </summary>
		public static void Run(ResourceManager resources, Action run, Action no)
		{
			Resources = resources;
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			listener = new TcpListener(IPAddress.Loopback, IPC.Port);
			try { listener.Start(); }
			catch (SocketException)
			{
				no();
				return;
			}
			run();
		}

		/// <summary>
		/// Writes the program's template files, then passes each message from a later start to
		/// handler on the calling (UI) thread.
		/// </summary>
		public static void Set(bool _, Action extract, EventHandler<IPC.Message> handler, object sender, bool __)
		{
			extract();
			if (listener == null)
				return;
			var ui = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
			new Thread(() => {
				while (true)
				{
					using var client = listener.AcceptTcpClient();
					using var reader = new StreamReader(client.GetStream());
					var message = new IPC.Message(reader.ReadLine());
					ui.Post(o => handler(sender, message), null);
				} })
				{ IsBackground = true }.Start();
		}

		public static string File(string name, ResType type)
		{
			if (type == ResType.ASSEMBLY)
				return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
			var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Product);
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, name);
		}
	}

	public static class IPC
	{
		/// <summary>
		/// The loopback port on which the first copy listens; only this machine is ever asked.
		/// </summary>
		public const int Port = 47815;

		public class Message : EventArgs
		{
			public readonly string Text;
			public Message(string text) => Text = text;
		}

		public static bool Is(Message e, string text) => e.Text == text;

		/// <summary>
		/// Tells the running copy that the program was started again.
		/// </summary>
		public static void SendAppRuns()
		{
			using var client = new TcpClient();
			client.Connect(IPAddress.Loopback, Port);
			using var writer = new StreamWriter(client.GetStream());
			writer.WriteLine("Start");
		}
	}
}
