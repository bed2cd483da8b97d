/*
 * Holds the tool's global state and options, saves the options as bit flags in a small settings
 * file, and starts the main window. Main hands run and no to Sett.Run. run sets the settings path,
 * loads the flags, creates the form and registers a message handler before showing it.
 */
using IDS;
using static IDS.Controls;
using static IDS.Interface;
using static IDS.IO;
using static IDS.Str;
using System;
using System.Collections;
using IO = System.IO;
using JoinCount.Properties;
using System.Windows.Forms;

namespace JoinCount
{
	internal enum WorkType
	{
		Join,
		Count,
		UnSign
	}

	internal static class Program
	{
		public static bool FormShown = false;
		public static bool Working = false;
		public static bool Cancelled = false;

		public static string LastFolder =	Paths.Desktop;

		public static WorkType Work =			WorkType.Join;
		public static bool AddMarks =			false;
		public static bool InsertSummary =		false;
		public static bool NumberPages =		false;
		public static bool RemoveSignatures =	false;
		public	static string XfaPDF;
		public	static string OutputPath;
		public static string RootDir;
		public static string SettingsFile;

		public static int FoundPDFs, NumberOfPagesXFA;

		[STAThread]
		static void Main()
			{ Sett.Run(Resources.ResourceManager, run, no); }

		static bool ReadSettings()
		{
			using (var br = Try.BR(SettingsFile, out int fileLen))
			{
				if (Try.FileHasData(fileLen))
				{
					// Bit 0 picks Count over Join, and bits 1–4 are the options. Bit 5 overrides
					// both with UnSign, so bits 0 and 5 set give UnSign.
					var flags = new BitArray(br.ReadBytes(2));
					Work = flags[0] ? WorkType.Count : WorkType.Join;
					AddMarks =			flags[1];
					InsertSummary =		flags[2];
					NumberPages =		flags[3];
					RemoveSignatures =	flags[4];
					if (flags[5])
						Work = WorkType.UnSign;
				}
				// On a missing or empty file every field keeps its initial value and false is
				// returned.
				return Try.FileHasData(fileLen);
			}
		}

		/// <summary>
		/// Argument order must match the bit indices ReadSettings uses, or each option loads into
		/// the wrong field.
		/// </summary>
		internal static bool WriteSettings() {
			using (var bw = Data.BW)
				return Try.Write(bw,
					() => bw.Write(Data.ToBytes(2,
						Work == WorkType.Count,
						AddMarks,
						InsertSummary,
						NumberPages,
						RemoveSignatures,
						Work == WorkType.UnSign)),
					SettingsFile);
		}

		private static void run() {
			// SettingsFile must be assigned before ReadSettings opens it.
			SettingsFile = Sett.File("Settings.dat", ResType.APPDATA);
			ReadSettings();
			var form = new FormMain();

			Sett.Set(false, Extract, (o, e) => {
				// A "Start" message brings the already created form to the front.
				if (IPC.Is(e, "Start"))
					Interface.Forms.Activate(form, true); },
				null, true);

			Application.Run(form);}

		private static void no()
			{ IPC.SendAppRuns(); }

		static void Extract()
		{
			// Writes the three label prefixes as the default translation text.
			Try.WriteTextCon(JoinNL("Summary=", "page=", "pages="),
				Sett.File("_SwapTranslations.txt", ResType.ASSEMBLY));

			Try.CreateSettFileCon("_Mentions.txt");
		}
	}
}
