// Stand-in for the maker's IDS library, which can't be had: the strings, data, translations and
// helpers that JoinCount calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace IDS
{
	public static class Str
	{
		public const string Empty = "";
		public const string SP = " ";
		public static readonly string NL = Environment.NewLine;
		public static readonly string NLL = NL + NL;
		public static readonly string DS = Path.DirectorySeparatorChar.ToString();
		public const string ArrowDown = " \u25BC";
		public const StringComparison Case = StringComparison.OrdinalIgnoreCase;

		public static string Join(params string[] parts) => string.Concat(parts);
		public static string JoinSP(params string[] parts) => string.Join(SP, parts);
		public static string JoinDS(params string[] parts) => string.Join(DS, parts);
		public static string JoinNL(params string[] parts) => string.Join(NL, parts);
		public static string N(int n) => n.ToString();
		public static string AddDS(string path) => path.TrimEnd(Path.DirectorySeparatorChar) + DS;
		public static bool IsEmpty(string s) => string.IsNullOrEmpty(s);
		public static bool NotEmpty(string s) => !string.IsNullOrEmpty(s);

		public static bool EndsWith(string s, string end, bool ignoreCase)
			=> s.EndsWith(end, ignoreCase ? Case : StringComparison.Ordinal);

		public static bool NotEqual(string a, string b, bool IgnoreCase)
			=> !string.Equals(a, b, IgnoreCase ? Case : StringComparison.Ordinal);
	}

	public static class Data
	{
		public static MemoryStream MS() => new MemoryStream();

		/// <summary>
		/// A copy of the stream's bytes; the stream may already be closed.
		/// </summary>
		public static MemoryStream MS(MemoryStream stream) => new MemoryStream(stream.ToArray());

		public static StreamWriter SW => new StreamWriter(new MemoryStream());

		public static BinaryWriter BW => new BinaryWriter(new MemoryStream());

		/// <summary>
		/// count bytes holding the bits in BitArray's layout: bit i in byte i/8 at bit i%8.
		/// </summary>
		public static byte[] ToBytes(int count, params bool[] bits)
		{
			var bytes = new byte[count];
			new BitArray(bits).CopyTo(bytes, 0);
			return bytes;
		}
	}

	/// <summary>
	/// Opens files and folders with the desktop's handler: xdg-open on Linux.
	/// </summary>
	public static class Run
	{
		public static bool OpenFile(string path)
		{
			try
			{
				if (Environment.OSVersion.Platform == PlatformID.Unix)
					Process.Start("xdg-open", "\"" + path + "\"");
				else Process.Start(path);
				return true;
			}
			catch (Exception er)
			{
				Interface.UI.Say(er);
				return false;
			}
		}

		public static bool OpenPath(string path, bool _, bool __) => OpenFile(path);

		public static bool OpenPathInDir(string path) => OpenFile(IO.Paths.GetDir(path));

		public static bool OpenFileInDir(string path, bool _, bool __) => OpenPathInDir(path);
	}

	public static class Translate
	{
		public static class Trans
		{
			/// <summary>
			/// The translation kept in the program's resources, else text itself.
			/// </summary>
			public static string Get(string text) => Sett.Resources?.GetString(text) ?? text;
		}
	}

	public static class Threads
	{
		public static class Th
		{
			public static void Wait(int ms) => Thread.Sleep(ms);
		}
	}

	public static class Compare
	{
		public static class Comparer
		{
			public static readonly IComparer<string> StrAsc = StringComparer.CurrentCultureIgnoreCase;
		}
	}
}
