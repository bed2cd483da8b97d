/*
 * Each test builds small PDFs with iTextSharp inside a temporary folder of its own, runs a job
 * through FormMain's private Work method by reflection, and checks the label text the job leaves
 * plus the files it writes, which are read back with PdfReader or EPPlus. xUnit makes a new
 * instance for every test, so the constructor points Program.SettingsFile into that folder and
 * puts Program.Work back to Join, and Dispose deletes the folder afterwards. Other tests check the
 * result messages, the settings round trip, the mode buttons and FormXFA's page box. The last test
 * starts the built program twice under mono.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace JoinCount.Tests
{
	/// <summary>
	/// The jobs through FormMain and Program as the program joins them. The tests share Program's
	/// static state, so they run one at a time (-parallel none).
	/// </summary>
	public class JobTests : IDisposable
	{
		/// <summary>
		/// The Guid gives each test its own folder, so one test's PDFs and lists never reach
		/// another test's counts or free names.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "JoinCountTests", Guid.NewGuid().ToString("N"));

		public JobTests()
		{
			Directory.CreateDirectory(root);
			// With the settings file in the new folder, ReadSettings finds no file on its first
			// call, which the settings test expects.
			Program.SettingsFile = Path.Combine(root, "Settings.dat");
			Program.Work = WorkType.Join;
		}

		public void Dispose() => Directory.Delete(root, true);

		/// <summary>
		/// GetField gives null for a name that is not a private instance field, so a wrong name
		/// fails here with a NullReferenceException.
		/// </summary>
		static T Field<T>(object o, string name) =>
			(T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

		/// <summary>
		/// A PDF of the given pages, each page as wide as width, so that pages can be told apart.
		/// </summary>
		static string MakePdf(string path, int pages, float width = 300)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			var doc = new Document(new iTextSharp.text.Rectangle(width, 400));
			var stream = new MemoryStream();
			PdfWriter.GetInstance(doc, stream);
			doc.Open();
			for (int i = 1; i <= pages; ++i)
			{
				doc.NewPage();
				doc.Add(new Paragraph("Page " + i + " of " + Path.GetFileName(path)));
			}
			// The bytes are taken only after Close, which finishes the PDF in the stream.
			doc.Close();
			File.WriteAllBytes(path, stream.ToArray());
			return path;
		}

		/// <summary>
		/// Runs FormMain's job on the dropped folders and files, and gives the label it ends with.
		/// </summary>
		string Work(WorkType type, List<string> dirs, List<string> pdfs)
		{
			Program.Work = type;
			using var form = new FormMain();
			// Work takes the folders, the loose files and a progress sink, and its result is cast
			// to Task, so it is awaited and not just called.
			var work = typeof(FormMain).GetMethod("Work", BindingFlags.NonPublic | BindingFlags.Instance);
			var progress = new Progress<string>();
			// Task.Run with a Func<Task> completes only when the inner Task does, so the 60-second
			// wait covers the whole job and not only its start.
			Assert.True(Task.Run(() => (Task)work.Invoke(form, new object[] { dirs, pdfs, progress }))
				.Wait(TimeSpan.FromSeconds(60)), "the job did not end");
			return Field<Label>(form, "labDrop").Text;
		}

		[Fact]
		public void JoinWritesTheFolderPdfsInNameOrderBesideIt()
		{
			// The files are made out of name order, and each has its own page width (a 100, b 200,
			// c 300), so the order of the joined pages shows the order of the sources.
			string dir = Path.Combine(root, "Letters");
			MakePdf(Path.Combine(dir, "b.pdf"), 2, 200);
			MakePdf(Path.Combine(dir, "a.pdf"), 1, 100);
			MakePdf(Path.Combine(dir, "c.pdf"), 3, 300);
			File.WriteAllText(Path.Combine(dir, "tiny.pdf"), "%PDF-1.4 too small to be read");

			// tiny.pdf cannot be read as a PDF, so it is left out: 3 joined, not 4.
			Assert.Equal("3 PDFs JOINED", Work(WorkType.Join, new List<string> { dir }, new List<string>()));

			string output = Path.Combine(root, "_Letters.pdf");
			Assert.Equal(output, Program.OutputPath);
			var reader = new PdfReader(output);
			Assert.Equal(6, reader.NumberOfPages);
			var widths = new List<float>();
			for (int i = 1; i <= 6; ++i)
				widths.Add(reader.GetPageSize(i).Width);
			// a gives 1 page, b gives 2 and c gives 3, so 6 pages in name order read as 100, 200,
			// 200, 300, 300, 300.
			Assert.Equal(new float[] { 100, 200, 200, 300, 300, 300 }, widths);
			reader.Close();

			// The next join of the same folder takes the next free name.
			Work(WorkType.Join, new List<string> { dir }, new List<string>());
			Assert.Equal(Path.Combine(root, "_Letters (2).pdf"), Program.OutputPath);
		}

		[Fact]
		public void JoinOfFewerThanTwoPdfsWritesNothing()
		{
			string one = MakePdf(Path.Combine(root, "one.pdf"), 2);

			// A single PDF is refused even though it has 2 pages, because the rule counts files,
			// not pages, and a folder that does not exist gives the no-PDFs message.
			Assert.Equal("DROP 2 PDFs OR MORE", Work(WorkType.Join, new List<string>(), new List<string> { one }));
			Assert.Equal("NO PDFs TO JOIN", Work(WorkType.Join, new List<string> { Path.Combine(root, "none") }, new List<string>()));
			// Neither job sets an output path, and only the source file stays in the folder.
			Assert.Equal("", Program.OutputPath);
			Assert.Equal(new[] { one }, Directory.GetFiles(root, "*.pdf"));
		}

		[Fact]
		public void CountWritesOneListForEachGroupAndDeletesTheOldOnes()
		{
			string dir = Path.Combine(root, "Docs");
			MakePdf(Path.Combine(dir, "01 Intro.pdf"), 2);
			MakePdf(Path.Combine(dir, "Report.pdf"), 1);
			string loose = MakePdf(Path.Combine(root, "Loose.pdf"), 3);
			string lists = Path.Combine(root, "_PDF page counts");
			Directory.CreateDirectory(lists);
			// The stale list for Docs, in a form the job no longer writes, is expected to be
			// deleted when the job writes Docs.xlsx.
			File.WriteAllText(Path.Combine(lists, "Docs_ 9 pages.txt"), "stale");

			// 3 is the two PDFs inside Docs plus the loose one.
			Assert.Equal("PAGES COUNTED FOR 3 PDFs",
				Work(WorkType.Count, new List<string> { dir }, new List<string> { loose }));

			Assert.False(File.Exists(Path.Combine(lists, "Docs_ 9 pages.txt")));
			using (var excel = new ExcelPackage(new FileInfo(Path.Combine(lists, "Docs.xlsx"))))
			{
				var sheet = excel.Workbook.Worksheets[1];
				Assert.Equal("Docs", sheet.Cells[1, 1].Text);
				// Row 1 holds the folder name, and the files start at row 3. "01 Intro" is split
				// into its number and its name, "Report" gets its place in the list, 2, and the
				// page ranges run on across files: pages 1 to 2, then page 3, written as "1 page"
				// in the singular.
				Assert.Equal(new[] { "01", "Intro", "2 pages (1 - 2)" },
					new[] { sheet.Cells[3, 1].Text, sheet.Cells[3, 2].Text, sheet.Cells[3, 3].Text });
				Assert.Equal(new[] { "2", "Report", "1 page (3)" },
					new[] { sheet.Cells[4, 1].Text, sheet.Cells[4, 2].Text, sheet.Cells[4, 3].Text });
			}
			// Loose files are listed under "_" plus the name of the folder they lie in.
			string looseList = Path.Combine(lists, "_" + Path.GetFileName(root) + ".xlsx");
			using (var excel = new ExcelPackage(new FileInfo(looseList)))
				Assert.Equal("3 pages (1 - 3)", excel.Workbook.Worksheets[1].Cells[3, 3].Text);
			Assert.Equal(Path.Combine(lists, "Docs.xlsx"), Program.OutputPath);
		}

		[Fact]
		public void ReportResultNamesWhatEachJobDid()
		{
			(WorkType, int, string)[] cases = {
				(WorkType.Join, 0, "NO PDFs TO JOIN"),
				(WorkType.Join, 1, "DROP 2 PDFs OR MORE"),
				(WorkType.Join, 4, "4 PDFs JOINED"),
				(WorkType.Count, 0, "NO PDFs FOUND"),
				(WorkType.Count, 1, "PAGES COUNTED FOR 1 PDF"),
				(WorkType.Count, 2, "PAGES COUNTED FOR 2 PDFs"),
				(WorkType.UnSign, 0, "NO SIGNED PDFs FOUND"),
				(WorkType.UnSign, 1, "1 PDF UNSIGNED"),
			};
			foreach (var (work, found, text) in cases)
			{
				Program.Work = work;
				Program.FoundPDFs = found;
				Assert.Equal(text, FormMain.ReportResult());
			}
		}

		[Fact]
		public void SettingsAreReadBackAndMissingSettingsKeepTheDefaults()
		{
			var read = typeof(Program).GetMethod("ReadSettings", BindingFlags.NonPublic | BindingFlags.Static);

			// The first read returns false, since the fresh folder has no settings file, and the
			// constructor's Join stays as it is.
			Assert.False((bool)read.Invoke(null, null));
			Assert.Equal(WorkType.Join, Program.Work);

			Program.Work = WorkType.Count;
			Program.NumberPages = true;
			Assert.True(Program.WriteSettings());
			// The values are changed between the write and the read, so only a real read brings
			// back Count and true.
			Program.Work = WorkType.Join;
			Program.NumberPages = false;

			Assert.True((bool)read.Invoke(null, null));
			Assert.Equal(WorkType.Count, Program.Work);
			Assert.True(Program.NumberPages);
			Assert.False(Program.AddMarks || Program.InsertSummary || Program.RemoveSignatures);
			// Program's state is static and lives on into the next test, so NumberPages is put
			// back.
			Program.NumberPages = false;
		}

		[Fact]
		public void ModeButtonsSwitchTheMode()
		{
			using var form = new FormMain();
			// PerformClick acts only on a button that can be selected, so the form has to be shown
			// first.
			form.Show();
			Field<Button>(form, "btnCount").PerformClick();
			Assert.Equal(WorkType.Count, Program.Work);
			Field<Button>(form, "btnJoin").PerformClick();
			Assert.Equal(WorkType.Join, Program.Work);
		}

		[Fact]
		public void XfaPageCountTakesOnlyAWholeNumberAboveZero()
		{
			using var host = new Form();
			host.Show();
			// Messages are pumped for up to 100 × 50 ms = 5 s, until the host is the active form,
			// before FormXFA is made.
			for (int i = 0; i < 100 && Form.ActiveForm == null; ++i)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Program.XfaPDF = Path.Combine(root, "form.pdf");
			using var fx = new FormXFA();
			fx.Show();
			var pages = Field<TextBox>(fx, "tboxPages");
			var ok = Field<Button>(fx, "btnOK");
			var keyPress = typeof(FormXFA).GetMethod("FormXFA_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance);

			// Zero, negatives, decimals, words and an empty box all keep OK disabled.
			foreach (var text in new[] { "0", "-2", "2.5", "two", "" })
			{
				pages.Text = text;
				Assert.False(ok.Enabled, text);
			}
			// Enter with no valid number leaves DialogResult at None, so the form stays open.
			keyPress.Invoke(fx, new object[] { fx, new KeyPressEventArgs('\r') });
			Assert.Equal(DialogResult.None, fx.DialogResult);

			// Spaces around the number are accepted, and the value reaches
			// Program.NumberOfPagesXFA at once, before OK.
			pages.Text = " 7 ";
			Assert.True(ok.Enabled);
			Assert.Equal(7, Program.NumberOfPagesXFA);
			keyPress.Invoke(fx, new object[] { fx, new KeyPressEventArgs('\r') });
			Assert.Equal(DialogResult.OK, fx.DialogResult);
		}

		[Fact]
		public void ASecondStartEndsAndLeavesTheFirstRunning()
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JoinCount.exe");
			Process Start()
			{
				var info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false };
				// Under mono, ApplicationData follows XDG_CONFIG_HOME, so the settings folder, the
				// product name under ApplicationData, lands inside root.
				info.EnvironmentVariables["XDG_CONFIG_HOME"] = root;
				return Process.Start(info);
			}

			using var first = Start();
			try
			{
				// The template files are written once the first copy listens for later starts.
				string mentions = Path.Combine(root, "JoinCount", "_Mentions.txt");
				// This waits for up to 300 × 100 ms = 30 s.
				for (int i = 0; i < 300 && !File.Exists(mentions); ++i)
					Thread.Sleep(100);
				Assert.True(File.Exists(mentions));
				Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "_SwapTranslations.txt")));

				using var second = Start();
				// The second copy finds the loopback port taken and must end within 20 s, while
				// the first keeps running.
				Assert.True(second.WaitForExit(20000), "the second start did not end");
				Assert.False(first.HasExited);
			}
			finally
			{
				// The first copy is killed even when an assert fails, so it does not linger and
				// keep the port.
				first.Kill();
			}
		}
	}
}
