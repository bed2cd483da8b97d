// Stand-in for the maker's IDS library, which can't be had: the paths, files and folders that
// JoinCount calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IDS
{
	public static class IO
	{
		public static class Paths
		{
			public static string Desktop => Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

			/// <summary>
			/// The root of the system drive, such as "C:\", or "/" where there are no drives.
			/// </summary>
			public static string WinDrive =>
				Environment.GetEnvironmentVariable("SystemDrive") is string drive
					? Str.AddDS(drive) : Path.GetPathRoot(Path.GetTempPath());

			public static string GetDir(string path) => Path.GetDirectoryName(path);

			public static string GetName(string path) => Path.GetFileName(path);

			public static string GetNameWithoutExt(string path) => Path.GetFileNameWithoutExtension(path);

			public static bool Is(string path) => File.Exists(path) || Directory.Exists(path);

			public static bool IsFolder(string path) => Directory.Exists(path);
		}

		public static class Files
		{
			public static bool Is(string path) => File.Exists(path);

			public static bool ReadLines(string path, ref string[] lines, ref int count)
			{
				if (!File.Exists(path))
					return false;
				lines = File.ReadAllLines(path);
				return (count = lines.Length) > 0;
			}

			/// <summary>
			/// Gives path itself when it is free, else the first free "name (2).ext", "name (3).ext"...
			/// </summary>
			public static bool GetAvailablePath(ref string path)
			{
				string dir = Paths.GetDir(path), name = Paths.GetNameWithoutExt(path), ext = Path.GetExtension(path);
				for (int i = 1; i < 10000; ++i)
				{
					string free = i == 1 ? path : Path.Combine(dir, Str.Join(name, " (", Str.N(i), ")", ext));
					if (!Paths.Is(free))
					{
						path = free;
						return true;
					}
				}
				return false;
			}
		}

		public static class Folders
		{
			public static bool GetAvailablePath(ref string path) => Files.GetAvailablePath(ref path);

			public static bool GetFiles(string dir, string ext, out List<string> files, out int count, bool subfolders)
			{
				try
				{
					files = Directory.GetFiles(dir, "*", subfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
						.Where(f => Str.EndsWith(f, ext, true)).ToList();
				}
				catch
				{
					files = new List<string>();
					count = 0;
					return false;
				}
				count = files.Count;
				return true;
			}

			/// <summary>
			/// The files of a folder sorted by name, then, where asked, those of each subfolder in
			/// turn, so that the files of one folder come in a row.
			/// </summary>
			public static bool GetFilesSorted(string dir, string ext, ref List<string> files, ref int count, bool subfolders)
			{
				if (!GetFiles(dir, ext, out files, out count, false))
					return false;
				files.Sort(Compare.Comparer.StrAsc);
				if (subfolders)
				{
					var dirs = Directory.GetDirectories(dir).ToList();
					dirs.Sort(Compare.Comparer.StrAsc);
					foreach (var sub in dirs)
					{
						List<string> subFiles = null;
						int subCount = 0;
						if (GetFilesSorted(sub, ext, ref subFiles, ref subCount, true))
							files.AddRange(subFiles);
					}
				}
				count = files.Count;
				return true;
			}
		}

		public static class Try
		{
			public static bool WriteData(byte[] data, string path)
			{
				try
				{
					Directory.CreateDirectory(Paths.GetDir(path));
					File.WriteAllBytes(path, data);
					return true;
				}
				catch (Exception er)
				{
					Interface.UI.Say(er);
					return false;
				}
			}

			/// <summary>
			/// Writes what the writer holds in its memory stream.
			/// </summary>
			public static bool WriteSW(StreamWriter writer, string path)
			{
				writer.Flush();
				return WriteData(((MemoryStream)writer.BaseStream).ToArray(), path);
			}

			public static bool Write(BinaryWriter writer, Action write, string path)
			{
				write();
				writer.Flush();
				return WriteData(((MemoryStream)writer.BaseStream).ToArray(), path);
			}

			public static bool DeleteFile(string path, bool quiet)
			{
				try
				{
					File.Delete(path);
					return true;
				}
				catch (Exception er)
				{
					Interface.UI.Say(quiet, er.Message);
					return false;
				}
			}

			/// <summary>
			/// A reader over the whole file and its length, or an empty reader and 0 where there is
			/// no file.
			/// </summary>
			public static BinaryReader BR(string path, out int fileLen)
			{
				byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
				fileLen = data.Length;
				return new BinaryReader(new MemoryStream(data));
			}

			public static bool FileHasData(int fileLen) => fileLen > 0;

			public static bool WriteTextCon(string text, string path)
				=> File.Exists(path) || WriteData(System.Text.Encoding.UTF8.GetBytes(text), path);

			public static bool CreateSettFileCon(string name)
				=> WriteTextCon(Str.Empty, Sett.File(name, ResType.Settings));
		}
	}
}
