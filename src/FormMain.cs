/*
 * Takes dropped or chosen PDF files and folders and runs one of three jobs on them: joining them
 * into one PDF, writing page-count lists as text and Excel files, or writing copies with their
 * signature fields removed. The constructor wires the mode buttons to local setters, which store
 * the chosen job in Program.Work and restyle the buttons. Both drag-and-drop and the folder button
 * feed a list of folders and a list of PDFs into Work. Work refuses to start while Program.Working
 * is set, disables the controls, runs the job on a pool thread, then shows ReportResult and
 * restores the controls. Per-run state is kept in Program's static fields: Cancelled, FoundPDFs,
 * OutputPath and RootDir are reset or set for each run and read once the job ends.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using IDS;

namespace JoinCount
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Sets up the controls, builds the three mode setters and the click actions, then applies
        /// the stored mode. The licensed-only buttons are visible only when Sett.Licensed is true.
        /// </summary>
        public FormMain()
        {
            // InitializeComponent is passed in here rather than called directly, and every line
            // below uses designer controls, so this call must stay first.
            Interface.Forms.Set(this, InitializeComponent, init: true);
            // The drop prompt uses a bold font 5 points larger than the settings font.
            labDrop.Font = Interface.UI.TryGetFontBold(Sett.Font.SizeInPoints + 5f);

            btnExtra.Text = Str.ArrowDown.TrimStart();

            // The item is built from the current Program.RemoveSignatures value. The click handler
            // below keeps the flag and the check mark in step.
            ToolStripMenuItem btnRemoveSignatures = Interface.MenuX.NewItem(
                "Remove digital signatures",
                Program.RemoveSignatures,
                _async: true);

            // Each click flips the flag and copies the new value to the check mark. AddPages reads
            // the flag while joining.
            btnRemoveSignatures.Click += (object sender, EventArgs e)
                => btnRemoveSignatures.Checked = Program.RemoveSignatures = !Program.RemoveSignatures;

            // This is the drop-down that the last action in the list below opens under btnExtra.
            Interface.MenuX MenuExtra = Interface.MenuX.Get(this, btnRemoveSignatures);

            // The prompt is translated once here and reused by all three mode setters, which put
            // it back on the label whenever the mode changes.
            string drop = Translate.Trans.Get("DROP PDFs and/or FOLDERS");

            // Join mode gives btnJoin the larger padding (15 against 10) and the checked look.
            // When licensed, it also restores the three option buttons from their stored Program
            // flags and enables them again.
            void SetJoinMode()
            {
                Program.Work = WorkType.Join;

                // Layout is suspended while three paddings change, so the table is laid out only
                // once, at ResumeLayout.
                tableTop.SuspendLayout();
                btnJoin.Padding = new Padding(5, 15, 5, 15);
                btnCount.Padding = new Padding(0, 10, 5, 10);
                btnUnsign.Padding = new Padding(0, 10, 5, 10);

                _ = Interface.CBtn.Check(btnJoin);
                _ = Interface.CBtn.Uncheck(btnCount, btnUnsign);

                // Without a license the option buttons are hidden further down, so they are left
                // untouched here.
                if (Sett.Licensed)
                {
                    _ = Interface.CBtn.Set(btnMarks, Program.AddMarks, anim: true);
                    _ = Interface.CBtn.Set(btnSummary, Program.InsertSummary, anim: true);
                    _ = Interface.CBtn.Set(btnNumberPages, Program.NumberPages, anim: true);
                    _ = Interface.CBtn.Set(btnExtra, _act: false, anim: true);
                }
                tableTop.ResumeLayout();
                labDrop.Text = drop;
            }

            // Count mode marks btnCount as active. Bookmarks, summary and numbering do not apply
            // to counting, so their buttons are unchecked and disabled. The Program flags behind
            // them are not changed, so join mode can restore them later.
            void SetCountMode()
            {
                Program.Work = WorkType.Count;

                tableTop.SuspendLayout();
                btnJoin.Padding = new Padding(5, 10, 0, 10);
                btnCount.Padding = new Padding(5, 15, 5, 15);
                btnUnsign.Padding = new Padding(0, 10, 5, 10);

                _ = Interface.CBtn.Check(btnCount);
                _ = Interface.CBtn.Uncheck(btnJoin, btnUnsign);

                if (Sett.Licensed)
                    _ = Interface.CBtn.UncheckDisable(btnMarks, btnSummary, btnNumberPages, btnExtra);
                tableTop.ResumeLayout();
                labDrop.Text = drop;
            }

            // Unsign mode marks btnUnsign as active and, like count mode, disables the join-only
            // options without changing their stored flags.
            void SetUnSignMode()
            {
                Program.Work = WorkType.UnSign;

                tableTop.SuspendLayout();
                btnJoin.Padding = new Padding(5, 10, 0, 10);
                btnCount.Padding = new Padding(5, 10, 0, 10);
                btnUnsign.Padding = new Padding(5, 15, 5, 15);

                _ = Interface.CBtn.Check(btnUnsign);
                _ = Interface.CBtn.Uncheck(btnJoin, btnCount);

                if (Sett.Licensed)
                    _ = Interface.CBtn.UncheckDisable(btnMarks, btnSummary, btnNumberPages, btnExtra);
                tableTop.ResumeLayout();
                labDrop.Text = drop;
            }

            // Each button lines up with the action at the same index: btnFolder with the folder
            // dialog, the three mode buttons with their setters, the three options with their flag
            // toggles, and btnExtra with the menu. Reordering one array without the other mixes up
            // the handlers.
            _ = Interface.CBtn.Add(
                new Button[]
                {
                    btnFolder, btnJoin, btnCount, btnUnsign,
                    btnMarks, btnSummary, btnNumberPages, btnExtra
                },
                new MethodInvoker[]
                {
                    async () =>
                    {
                        using FolderBrowserDialog fb = new FolderBrowserDialog();

                        // The dialog opens at the last folder used. A chosen folder is processed
                        // as one dropped folder with no loose PDFs.
                        fb.ShowNewFolderButton = false;
                        fb.SelectedPath = Program.LastFolder;

                        // Closing the dialog without OK starts nothing.
                        if (fb.ShowDialog() == DialogResult.OK)
                            await Work(
                                new List<string> { fb.SelectedPath },
                                new List<string>(),
                                new Progress<string>(ReportProgress));
                    },
                    SetJoinMode, SetCountMode, SetUnSignMode,

                    () => _ = Interface.CBtn.Set(btnMarks, _check: Program.AddMarks = !Program.AddMarks),

                    () => _ = Interface.CBtn.Set(btnSummary, _check: Program.InsertSummary = !Program.InsertSummary),

                    () => _ = Interface.CBtn.Set(btnNumberPages, _check: Program.NumberPages = !Program.NumberPages),

                    () => MenuExtra.ShowOnBottomLeft(btnExtra)
                });

            // The button opens the About box with false. The F1 handler below passes true.
            void ShowAbout()
                => Interface.UI.ShowAbout(false);

            // Every licensed-only control is hidden without a license. Only the join, count,
            // folder and About buttons remain.
            btnUnsign.Visible = btnMarks.Visible =
            btnSummary.Visible = btnNumberPages.Visible =
            btnExtra.Visible = Sett.Licensed;

            // The stored mode picks the starting state. Any other value means unsign, which
            // without a license falls back to join mode.
            switch (Program.Work)
            {
                case WorkType.Join:
                    SetJoinMode();
                    break;
                case WorkType.Count:
                    SetCountMode();
                    break;
                default:
                    if (Sett.Licensed)
                        SetUnSignMode();
                    else SetJoinMode();
                    break;
            }

            // The actions follow the array order: About, open the output folder, open the output
            // file.
            _ = Interface.Btn.Add(
                new Button[] { btnAbout, btnOutputFolder, btnOpenFile },
                new MethodInvoker[]
                {
                    ShowAbout,
                    () =>
                    {
                        // OutputPath is checked again at click time. If the path no longer exists,
                        // the button is disabled instead of opening anything.
                        if (Str.NotEmpty(Program.OutputPath) && IO.Paths.Is(Program.OutputPath))
                            Run.OpenPathInDir(Program.OutputPath);
                        else Interface.Btn.Disable(btnOutputFolder);
                    },
                    () =>
                    {
                        // Only an existing file is opened. After an unsign run OutputPath is a
                        // folder, so this check fails.
                        if (Str.NotEmpty(Program.OutputPath) && IO.Files.Is(Program.OutputPath))
                            Run.OpenFile(Program.OutputPath);
                        else Interface.Btn.Disable(btnOpenFile);
                    }
                });

            // Nothing has been produced yet at startup, so both output buttons start disabled.
            // Work enables them after a successful run.
            _ = Interface.Btn.Disable(btnOutputFolder, btnOpenFile);
        }

        /// <summary>
        /// The move and drag-drop handlers are attached once the form is shown. Focus then goes to
        /// the table rather than to any button.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            Interface.UI.SetMoveForm(this, labDrop, tableTop, tableBottom);

            Interface.UI.SetDragDrop(dragEnter, dragDrop, this);

            _ = tableTop.Focus();
        }

        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 works while any control has focus, because the designer turns KeyPreview on for
            // the form.
            if (e.KeyCode == Keys.F1)
                Interface.UI.ShowAbout(true);
        }

        /// <summary>
        /// Setting Program.Cancelled lets a running job stop at its next check, and the settings
        /// are written before the form goes away. e.Cancel ends as false, so the close always goes
        /// ahead.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;

            Program.Cancelled = true;
            Program.WriteSettings();

            e.Cancel = false;
        }

        /// <summary>
        /// A drag is accepted as soon as one item is a folder or ends in ".pdf", with case ignored.
        /// Items of other kinds do not block it. The form is activated when it is not already the
        /// active window.
        /// </summary>
        private void dragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop, false))
                {
                    if (IO.Paths.IsFolder(path) || Str.EndsWith(path, ".pdf", true))
                    {
                        e.Effect = DragDropEffects.All;

                        if (ActiveForm != this)
                            Interface.Forms.Activate(this, false);
                        return;
                    }
                }
            }

            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Dropped items are split into folders and PDFs, and anything else is dropped. Both lists
        /// are sorted ascending, so the first entry of each decides RootDir in Work.
        /// </summary>
        private void dragDrop(object sender, DragEventArgs e)
        {
            _ = tableTop.Focus();

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                List<string> dirs = new List<string>();
                List<string> pdfs = new List<string>();

                foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop, false))
                {
                    if (IO.Paths.IsFolder(path))
                        dirs.Add(path);
                    else if (Str.EndsWith(path, ".pdf", true))
                        pdfs.Add(path);
                }

                dirs.Sort(Compare.Comparer.StrAsc);
                pdfs.Sort(Compare.Comparer.StrAsc);

                DoWork(dirs, pdfs);
            }
        }

        /// <summary>
        /// Lets the drop handler start Work without awaiting it. The Progress object is created on
        /// the UI thread, so its ReportProgress callbacks run on the UI thread even when the job
        /// reports from a pool thread.
        /// </summary>
        private async void DoWork(List<string> dirs, List<string> pdfs)
        {
            await Work(dirs, pdfs, new Progress<string>(ReportProgress));
        }

        /// <summary>
        /// The steps run in this order: the re-entry check, disabling controls, resetting per-run
        /// state, choosing fonts, setting RootDir, running the job, showing the result, restoring
        /// controls. The jobs and helpers are local functions that capture dirs, pdfs, pr and the
        /// fonts.
        /// </summary>
        private async Task Work(List<string> dirs, List<string> pdfs, IProgress<string> pr)
        {
            // A drop made while a job runs is answered with a message, and the running job carries
            // on untouched.
            if (Program.Working)
            {
                _ = Interface.UI.Say(
                    Translate.Trans.Get("Already working!"),
                    fadeInOut: false);
                return;
            }

            Program.Working = true;

            // Every control that could start another job or change an option is disabled for the
            // whole run.
            _ = Interface.CBtn.Disable(btnFolder, btnJoin, btnUnsign, btnCount,
                                       btnMarks, btnSummary, btnNumberPages, btnExtra);

            _ = Interface.Btn.Disable(btnAbout, btnOutputFolder, btnOpenFile);

            // ReportResult and the output buttons read these three values after the job, so they
            // start empty, false and 0 on each run.
            Program.OutputPath = Str.Empty;
            Program.Cancelled = false;
            Program.FoundPDFs = 0;

            #region Fonts

            // These fonts are used only for the text of the join summary page.
            iTextSharp.text.Font bold, font, big;

            try
            {
                // Arial from the Windows fonts folder, with Identity-H encoding and embedding,
                // lets file names with any Unicode characters appear in the summary. If the font
                // cannot be loaded, the catch falls back to the built-in Helvetica fonts.
                BaseFont bf = BaseFont.CreateFont(
                    IO.Paths.WinDrive + "windows/fonts/arial.ttf", BaseFont.IDENTITY_H, true);

                font = new iTextSharp.text.Font(bf, 12);
                big = new iTextSharp.text.Font(bf, 16);
                bold = new iTextSharp.text.Font(bf, 12, iTextSharp.text.Font.BOLD);
            }
            catch
            {
                font = FontFactory.GetFont(FontFactory.HELVETICA, 12);
                big = FontFactory.GetFont(FontFactory.HELVETICA, 16);
                bold = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 12);
            }

            #endregion

            try
            {
                // RootDir comes from the folder part of the first sorted folder, or else of the
                // first PDF. All outputs are written under it, and LastFolder becomes the folder
                // dialog's next starting point.
                if (dirs.Count > 0)
                    Program.LastFolder = Program.RootDir = IO.Paths.GetDir(dirs[0]);
                else if (pdfs.Count > 0)
                    Program.LastFolder = Program.RootDir = IO.Paths.GetDir(pdfs[0]);

                // When neither list has anything, no job runs. FoundPDFs stays 0, so ReportResult
                // gives the "none" message for the current mode.
                if (dirs.Count > 0 || pdfs.Count > 0)
                {
                    // Jobs run on a pool thread, so the UI thread stays free to show progress and
                    // the FormXFA dialog. The default case is unsign.
                    switch (Program.Work)
                    {
                        case WorkType.Join:
                            await Task.Run(Run_Join);
                            break;
                        case WorkType.Count:
                            await Task.Run(Run_Count);
                            break;
                        default:
                            await Task.Run(Run_UnSign);
                            break;
                    }
                }

                // This line runs after the await, back on the UI thread, so it can set the label
                // directly.
                labDrop.Text = Program.Cancelled
                    ? Translate.Trans.Get("JOB CANCELLED") : ReportResult();
            }
            catch (Exception er)
            {
                // An exception thrown by a job lands here. The controls are still restored below.
                labDrop.Text = Translate.Trans.Get("Oops. Got an error :(");
                _ = Interface.UI.Say(er);
            }

            // The option buttons come back only in join mode, as the mode setters also require.
            _ = Interface.CBtn.Enable(btnJoin, btnCount, btnUnsign, btnFolder);
            if (Program.Work == WorkType.Join)
                _ = Interface.CBtn.Enable(btnMarks, btnSummary, btnNumberPages, btnExtra);

            _ = Interface.Btn.Enable(btnAbout);
            // Join enables the result buttons only when more than one PDF went into a written
            // file. Count and unsign need at least one. Unsign produces a folder, so only the
            // folder button applies. For count, OutputPath is the last Excel list written.
            switch (Program.Work)
            {
                case WorkType.Join:
                    _ = Interface.Btn.Set(!Program.Cancelled && Program.FoundPDFs > 1,
                                          btnOutputFolder, btnOpenFile);
                    break;
                case WorkType.Count:
                    _ = Interface.Btn.Set(!Program.Cancelled && Program.FoundPDFs > 0,
                                          btnOutputFolder, btnOpenFile);
                    break;
                default:
                    _ = Interface.Btn.Set(!Program.Cancelled && Program.FoundPDFs > 0,
                                          btnOutputFolder);
                    break;
            }
            // Working is cleared only after the controls are restored, so a new drop cannot start
            // a run during that step.
            Program.Working = false;

            #region JOIN

            // Collects page counts into MarkSets: set 0 for the summary, then one set for loose
            // PDFs and one per folder found. It then copies the pages into an in-memory PDF,
            // optionally with a summary at the front, adds page numbers or bookmarks, and writes
            // the file. It runs on a pool thread and returns early on cancel, on refusal or when a
            // write fails.
            void Run_Join()
            {
                pr.Report(Translate.Trans.Get("Indexing PDF files..."));
                Threads.Th.Wait(100);

                // When no usable output path is found, the method returns before reading any PDF,
                // leaving FoundPDFs at 0.
                if (!GetAvailablePath(out string path))
                    return;

                #region SwapTranslations

                bool SwapTrans = false; string[] swaps = null; int swapsCount = 0;

                // SwapTranslations.txt may hold lines of the form text=replacement that override
                // the summary wording. SwapTrans is false when the file cannot be read, and then
                // the normal translations are used.
                SwapTrans = IO.Files.ReadLines(
                    Sett.File("SwapTranslations.txt", ResType.Settings),
                    ref swaps, ref swapsCount);

                #endregion

                using (MemoryStream pdfStream = Data.MS())
                {
                    string summaryTitle, err;

                    bool skipXFA;

                    int num = 0, total = 0, summaryPagesCount = 0, addedPages = 0;

                    // skipXFA records the user's choice to skip XFA forms, so that question is
                    // asked at most once per run.
                    skipXFA = false;

                    summaryTitle = SwapTranslation("Summary");

                    err = Translate.Trans.Get("Error reading a PDF file. Skip and continue?");

                    // Set 0 holds only the summary mark, counted as 1 page for now. The join and
                    // bookmark loops start at index 1 to step over it, while the summary listing
                    // starts at 0 and includes it.
                    List<MarkSet> Sets = new List<MarkSet>
                    {
                        new MarkSet { Marks = new List<Mark>() { new Mark(summaryTitle, 1) }}
                    };

                    PdfCopy pdfCopy; Document document;

                    #region RootDir

                    if (pdfs.Count > 0)
                    {
                        // Loose PDFs share one set named after RootDir. Files that count 0 pages
                        // are left out of it.
                        MarkSet rootSet = new MarkSet(Program.RootDir);

                        for (int i = 0, iLen = pdfs.Count; i < iLen; ++i)
                        {
                            string pdf = pdfs[i];

                            // Results of PDFPageCount: -1 stops the whole join, 0 skips the file,
                            // and a positive count adds it to the set.
                            int k = PDFPageCount(pdf);

                            if (Program.Cancelled || k < 0)
                                return;
                            else if (k > 0)
                            {
                                rootSet.Add(pdf, k);
                                total += k;
                                ++num;
                            }
                        }

                        if (rootSet.Marks.Count > 0)
                            Sets.Add(rootSet);
                    }

                    #endregion

                    #region Other Dirs

                    // This list is refilled by GetFilesSorted for each folder, and dir_pdfsLen
                    // gives how many entries are valid.
                    List<string> dir_pdfs = null;
                    int dir_pdfsLen = 0;

                    for (int i = 0, i_len = dirs.Count; i < i_len; ++i)
                    {
                        string dir = dirs[i];

                        // The list for one folder can include files from folders below it, as the
                        // folder check inside the loop shows, so one dropped folder can yield
                        // several sets.
                        MarkSet dirSet = new MarkSet(dir, IsSubDir: true);

                        // A folder whose file listing fails is skipped entirely.
                        if (IO.Folders.GetFilesSorted(dir, ".pdf", ref dir_pdfs, ref dir_pdfsLen, Sett.Licensed))
                        {
                            for (int j = 0; j < dir_pdfsLen; ++j)
                            {
                                string pdf = dir_pdfs[j];

                                string newDir = IO.Paths.GetDir(pdf);

                                // When the folder changes, the current set is stored when it holds
                                // files, and a new named set begins for the new folder. The
                                // comparison ignores case.
                                if (Str.NotEqual(dir, newDir, IgnoreCase: true))
                                {
                                    dir = newDir;

                                    if (dirSet.Marks.Count > 0)
                                        Sets.Add(dirSet);
                                    // For example, files a\1.pdf, a\b\2.pdf and a\b\3.pdf give the
                                    // set a holding 1.pdf and the set a\b holding 2.pdf and 3.pdf.
                                    dirSet = new MarkSet(dir, IsSubDir: true);
                                }

                                int k = PDFPageCount(pdf);

                                if (Program.Cancelled || k < 0)
                                    return;
                                else if (k > 0)
                                {
                                    dirSet.Add(pdf, k);
                                    total += k;
                                    ++num;
                                }
                            }

                            // The last folder's set is only added here, after the loop ends.
                            if (dirSet.Marks.Count > 0)
                                Sets.Add(dirSet);
                        }
                    }

                    #endregion

                    // With fewer than two usable PDFs nothing is joined and no file is written.
                    // FoundPDFs still records 0 or 1, so ReportResult can choose its message.
                    // Without a license only the first set after the summary is joined, so only
                    // its files count.
                    if ((Program.FoundPDFs = Sett.Licensed || Sets.Count < 2 ? num : Sets[1].Marks.Count) < 2)
                        return;

                    // Page counting is finished at this point. Everything below copies pages.
                    pr.Report(Translate.Trans.Get("Joining PDF files..."));
                    Threads.Th.Wait(300);

                    // Pages go into pdfStream in memory, and the file is written only at the end,
                    // so a join that stops partway leaves no output file.
                    document = new Document();
                    pdfCopy = new PdfCopy(document, pdfStream);

                    // Full compression is set before the document opens, so it applies to every
                    // page copied.
                    pdfCopy.SetFullCompression();
                    document.Open();

                    #region Summary

                    // The summary is added only when licensed, when the option is on and when
                    // there are pages to join. Its text lists the page counts read before joining.
                    if (Sett.Licensed && Program.InsertSummary && total > 0)
                    {
                        PdfReader summaryReader =
                            new PdfReader(Summary_Pdf_Byte_Array());

                        Mark summaryMark = Sets[0].Marks[0];

                        // The summary mark takes the real page count, and total grows by it. For
                        // example, a 1-page summary and 10 pages of files give a total of 11, and
                        // the first file then starts on page 2.
                        summaryPagesCount = summaryMark.PageCount = summaryReader.NumberOfPages;
                        total += summaryPagesCount;

                        // A one-page summary is imported from this first build. For a longer one,
                        // the summary is built again after its mark has taken the real count, and
                        // every page of the new build is imported.
                        if (summaryPagesCount == 1)
                        {
                            pdfCopy.AddPage(pdfCopy.GetImportedPage(summaryReader, 1));
                            ++addedPages;
                        }
                        summaryReader.Close();

                        if (summaryPagesCount > 1)
                        {
                            summaryReader = new PdfReader(Summary_Pdf_Byte_Array());

                            for (int i = 1; i <= summaryPagesCount; ++i)
                            {
                                pdfCopy.AddPage(pdfCopy.GetImportedPage(summaryReader, i));
                                ++addedPages;
                            }

                            summaryReader.Close();
                        }
                    }

                    #endregion
                    #region Joining

                    // Starts at set 1 to step over the summary set. Without a license the loop
                    // stops after the first set, so only that set is joined.
                    for (int i_sets = 1, iLen_sets = Sets.Count; i_sets < iLen_sets; ++i_sets)
                    {
                        MarkSet set = Sets[i_sets];

                        for (int j = 0, jLen = set.Marks.Count; j < jLen; ++j)
                        {
                            Mark mark = set.Marks[j];

                            // Marks with 0 pages were never counted in and add nothing.
                            if (mark.PageCount > 0)
                            {
                                string pdf = set.GetPath(mark);
                                // added holds the page total before this file, so the difference
                                // afterwards is what this file actually added.
                                int added = addedPages;

                                // A failed file the user chose to skip still returns true from
                                // AddPages, and its mark keeps only the pages that were added, for
                                // the bookmarks. Only a refusal or cancellation stops the join,
                                // and then nothing is written or reported as joined.
                                if (AddPages(pdf, mark.PageCount) && !Program.Cancelled)
                                {
                                    // For example, a file counted at 5 pages that fails while
                                    // reading page 3, and is then skipped, has already added 2
                                    // pages, so its mark becomes 2.
                                    mark.PageCount = addedPages - added;
                                    continue;
                                }
                                else
                                {
                                    // With FoundPDFs at 0, ReportResult says there is nothing to
                                    // join and the output buttons stay disabled.
                                    Program.FoundPDFs = 0;
                                    return;
                                }
                            }
                        }

                        if (!Sett.Licensed) break;
                    }

                    #endregion
                    #region File Writing

                    // total and addedPages include the summary pages. addedPages is the page count
                    // of the joined document, which is below total when a file was skipped during
                    // joining.
                    if (total > 0)
                    {
                        // For numbering, the finished iTextSharp document is closed and reopened
                        // with PDFsharp for editing. The numbers are drawn on it, and the result
                        // is copied once more through iTextSharp so that bookmarks can be added.
                        if (Sett.Licensed && Program.NumberPages)
                        {
                            document.Close();
                            using (PdfSharp.Pdf.PdfDocument pdfDoc = PdfSharp.Pdf.IO.PdfReader.Open(Data.MS(pdfStream), PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify))
                            {
                                // These options set how PDFsharp compresses the document when it
                                // is saved.
                                pdfDoc.Options.CompressContentStreams = true;
                                pdfDoc.Options.EnableCcittCompressionForBilevelImages = true;
                                pdfDoc.Options.UseFlateDecoderForJpegImages = PdfSharp.Pdf.PdfUseFlateDecoderForJpegImages.Automatic;
                                pdfDoc.Options.FlateEncodeMode = PdfSharp.Pdf.PdfFlateEncodeMode.BestCompression;

                                // Summary pages are left unnumbered, but the label counts them.
                                // With a 1-page summary and 11 pages in all, the first numbered
                                // page reads "2/11" and the last reads "11/11".
                                for (int i = summaryPagesCount; i < addedPages; ++i)
                                {
                                    PdfSharp.Pdf.PdfPage pdfPage = pdfDoc.Pages[i];

                                    // XGraphics draws on top of the page's existing content.
                                    XGraphics pageGraphics = XGraphics.FromPdfPage(pdfPage);

                                    XFont numberFont = new XFont("Verdana", 10, XFontStyleEx.Regular);

                                    XRect textRect;

                                    // The text box starts 20 points from the left and ends 30
                                    // points above the bottom, and the number sits at its
                                    // bottom-left corner. For landscape pages the box uses the
                                    // height as its width and the width, less 30, as its bottom
                                    // edge.
                                    if (pdfPage.Orientation == PdfSharp.PageOrientation.Portrait)
                                        textRect = new XRect(20, 0, pdfPage.Width,
                                                                   pdfPage.Height - 30);
                                    else textRect = new XRect(20, 0, pdfPage.Height,
                                                                     pdfPage.Width - 30);

                                    XStringFormat numberFormat = XStringFormats.BottomLeft;

                                    // The label is i + 1 over addedPages, which is the page count
                                    // of the joined document, summary included.
                                    pageGraphics.DrawString(string.Concat(i + 1, '/', addedPages),
                                                            numberFont, XBrushes.Black, textRect,
                                                            numberFormat);
                                }

                                // Bookmarks are added during the re-copy in
                                // Numbered_Pdf_Byte_Array, after PDFsharp has saved the
                                // numbered document.
                                if (!IO.Try.WriteData(Numbered_Pdf_Byte_Array(pdfDoc), path))
                                {
                                    Program.FoundPDFs = 0;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Without numbering, the bookmarks go into pdfCopy while it is still
                            // open, before the document is closed and the stream written.
                            AddBookmarks(pdfCopy);
                            document.Close();
                            if (!IO.Try.WriteData(pdfStream.ToArray(), path))
                            {
                                Program.FoundPDFs = 0;
                                return;
                            }
                        }
                    }
                    // OutputPath is set only after a successful write of a join holding at least
                    // two PDFs.
                    if (Program.FoundPDFs > 1)
                        Program.OutputPath = path;

                    #endregion

                    // Files under 300 bytes count as 0 and are skipped. Only one-page files are
                    // checked for XFA forms. For those, the user can skip them, which sets skipXFA
                    // and returns 0 for this file and every later one, or stop with -1. A read
                    // error asks whether to skip the file (0) or stop (-1).
                    int PDFPageCount(string pdf)
                    {
                        try
                        {
                            if (new FileInfo(pdf).Length < 300L)
                                return 0;

                            using PdfReader reader = new PdfReader(pdf);
                            int pageCount = reader.NumberOfPages;

                            if (pageCount == 1 && new XfaForm(reader).XfaPresent)
                            {
                                if (skipXFA) return 0;
                                if (Interface.UI.Ask(Translate.Trans.Get("Can't join XFA PDFs. Skip and continue?"),
                                    fadeInOut: false))
                                {
                                    skipXFA = true;
                                    return 0;
                                }
                                else return -1;
                            }

                            return pageCount;
                        }
                        catch (Exception er)
                        {
                            return Interface.UI.Ask(er, Str.Join(err, Str.NLL, pdf)) ? 0 : -1;
                        }
                    }

                    // A file under 300 bytes returns true without adding pages, so its mark
                    // becomes 0 and gets no bookmark. An exception asks the user: true skips the
                    // file and keeps any pages already added, and false stops the join.
                    bool AddPages(string pdf, int pageCount)
                    {
                        try
                        {
                            if (new FileInfo(pdf).Length < 300L)
                                return true;

                            PdfReader reader = new PdfReader(pdf);

                            // With RemoveSignatures on, the signature fields are removed through a
                            // stamper into memory. The reader is then reopened on the stamped
                            // bytes, so the copied pages come from the unsigned version.
                            if (Program.RemoveSignatures)
                            {
                                using (MemoryStream memStream = new MemoryStream())
                                {
                                    PdfStamper stamper = new PdfStamper(reader, memStream);
                                    AcroFields af = stamper.AcroFields;
                                    IList<string> signatureNames = af.GetSignatureNames();
                                    for (int i = 0, i_len = signatureNames.Count; i < i_len; ++i)
                                        _ = af.RemoveField(signatureNames[i]);

                                    stamper.Close();
                                    reader.Close();

                                    reader = new PdfReader(memStream.ToArray());
                                }
                            }

                            for (int i = 1; i <= pageCount; ++i)
                            {
                                pdfCopy.AddPage(pdfCopy.GetImportedPage(reader, i));
                                ++addedPages;
                            }

                            reader.Close();
                            return true;
                        }
                        catch (Exception er)
                        {
                            return Interface.UI.Ask(er, Str.Join(err, Str.NLL, pdf));
                        }
                    }

                    // Adds bookmarks only when licensed and AddMarks is on. The summary bookmark
                    // points to page 1. page starts after the summary pages, each named set gets a
                    // top-level bookmark at its first page, and each file gets a child bookmark at
                    // its first page. For example, a 1-page summary and a set holding files of 3
                    // and 4 pages give the set and its first file page 2, and the second file page
                    // 5.
                    void AddBookmarks(PdfCopy copy)
                    {
                        if (Sett.Licensed && Program.AddMarks)
                        {
                            PdfOutline parent = copy.RootOutline;

                            if (Program.InsertSummary)
                                _ = NewMark(1, summaryTitle);

                            int page = summaryPagesCount;

                            for (int i_sets = 1, iLen_sets = Sets.Count; i_sets < iLen_sets; ++i_sets)
                            {
                                MarkSet set = Sets[i_sets];

                                // A set without a name puts its file bookmarks at the top level.
                                if (set.GotName)
                                    parent = NewMark(page + 1, set.Name);
                                else parent = copy.RootOutline;

                                for (int j = 0, jLen = set.Marks.Count; j < jLen; ++j)
                                {
                                    Mark m = set.Marks[j];

                                    if (m.PageCount > 0)
                                    {
                                        _ = NewSubMark(page + 1, m.Name);
                                        page += m.PageCount;
                                    }
                                }
                            }

                            // NewSubMark uses whichever outline parent holds when it is called,
                            // which is the current folder bookmark.
                            PdfOutline NewSubMark(int pageN, string name)
                                => new PdfOutline(parent, PdfAction.GotoLocalPage(
                                    pageN, new PdfDestination(PdfDestination.FIT), copy), name);
                        }

                        // Unlike NewSubMark, this one always attaches to the root outline.
                        PdfOutline NewMark(int pageN, string name)
                            => new PdfOutline(copy.RootOutline,
                                PdfAction.GotoLocalPage(pageN, new PdfDestination(PdfDestination.FIT), copy), name);
                    }

                    // Builds the summary PDF: a centred title, a blank line, then for each set its
                    // name in bold, followed by one line per file giving its page count and page
                    // range. Set 0's mark counts as 1 page on the first build and takes the real
                    // summary length before any second build, so the listed ranges line up with
                    // the joined file. A 3-page file that follows a 1-page summary reads "(3
                    // pages, 2-4)".
                    byte[] Summary_Pdf_Byte_Array()
                    {
                        using (MemoryStream memStream = Data.MS())
                        {
                            Document summary = new Document();
                            PdfWriter.GetInstance(summary, memStream);
                            summary.Open();

                            summary.Add(Summary_MainTitle(summaryTitle));
                            summary.Add(new Paragraph(Str.SP, big));

                            string page = SwapTranslation("page");
                            string pages = SwapTranslation("pages");

                            int page_number = 1;
                            for (int i_sets = 0, i_sets_len = Sets.Count; i_sets < i_sets_len; ++i_sets)
                            {
                                MarkSet set = Sets[i_sets];
                                if (set.GotName)
                                    summary.Add(new Paragraph(set.Name, bold));

                                for (int j = 0, j_len = set.Marks.Count; j < j_len; ++j)
                                {
                                    Mark mark = set.Marks[j];
                                    StringBuilder SB = new StringBuilder(mark.Name);
                                    _ = SB.Append(" (");
                                    _ = SB.Append(mark.PageCount);
                                    _ = SB.Append(" " + Translate.Trans.Get(mark.PageCount == 1 ? page : pages) + ", ");
                                    _ = SB.Append(page_number);
                                    // A one-page file shows only its start page, and longer files
                                    // show the range from first to last.
                                    if (mark.PageCount > 1)
                                    {
                                        _ = SB.Append('-');
                                        _ = SB.Append(page_number + mark.PageCount - 1);
                                    }
                                    _ = SB.Append(')');

                                    summary.Add(new Paragraph(SB.ToString(), font));

                                    page_number += mark.PageCount;
                                }
                            }

                            #region Mentions

                            // Lines from Mentions.txt are added after a blank line under a bold
                            // heading. An empty line still adds a paragraph, made of a space.
                            string[] mentions = null;
                            int mentionsLen = 0;

                            if (IO.Files.ReadLines(
                                Sett.File("Mentions.txt", ResType.Settings),
                                ref mentions,
                                ref mentionsLen))
                            {
                                summary.Add(new Paragraph(Str.SP, big));
                                summary.Add(new Paragraph(Translate.Trans.Get("Mentions:"), bold));
                                for (int i = 0; i < mentionsLen; ++i)
                                {
                                    string mention = mentions[i];
                                    summary.Add(new Paragraph(Str.IsEmpty(mention) ? Str.SP : mention, font));
                                }
                            }

                            #endregion

                            // Closing the document completes the PDF inside memStream before its
                            // bytes are read.
                            summary.Close();

                            return memStream.ToArray();
                        }
                    }

                    // Saves the numbered PDFsharp document to memory, reads it back with
                    // iTextSharp and copies every page in order into a new PdfCopy, then adds the
                    // bookmarks before closing. The page order does not change, so the bookmark
                    // page numbers taken from Sets still match.
                    byte[] Numbered_Pdf_Byte_Array(PdfSharp.Pdf.PdfDocument numbered)
                    {
                        MemoryStream numberedStream = Data.MS();
                        MemoryStream memStream = Data.MS();
                        numbered.Save(numberedStream);
                        numberedStream.Position = 0;

                        PdfReader reader = new PdfReader(numberedStream);
                        Document doc = new Document();
                        PdfCopy copy = new PdfCopy(doc, memStream);

                        copy.SetFullCompression();
                        doc.Open();

                        for (int i = 1; i <= reader.NumberOfPages; ++i)
                            copy.AddPage(copy.GetImportedPage(reader, i));

                        AddBookmarks(copy);
                        doc.Close();

                        return memStream.ToArray();
                    }
                }

                // The first swap line whose left side exactly matches text (case-sensitive) gives
                // the replacement. Lines without exactly one '=' are ignored. For example,
                // "Summary=Contents" turns "Summary" into "Contents". With no match, the normal
                // translation is used.
                string SwapTranslation(string text)
                {
                    if (SwapTrans)
                    {
                        for (int i = 0; i < swapsCount; ++i)
                        {
                            string[] pair = swaps[i].Trim().Split('=');
                            if (pair.Length == 2 && pair[0] == text)
                                return pair[1];
                        }
                    }

                    return Translate.Trans.Get(text);
                }
            }

            // The output is named "_" plus a folder name, plus ".pdf", inside RootDir. That folder
            // is the dropped one when exactly one folder was dropped, and RootDir otherwise. The
            // return value decides whether joining goes ahead.
            bool GetAvailablePath(out string path)
            {
                string endName = IO.Paths.GetName(dirs.Count == 1 ? dirs[0] : Program.RootDir);

                path = Program.RootDir + Str.DS + "_" + endName + ".pdf";
                return IO.Files.GetAvailablePath(ref path);
            }

            // The summary title is centred and uses the 16-point font.
            Paragraph Summary_MainTitle(string text)
            {
                Paragraph title = new Paragraph(text, big);
                title.SetAlignment("Center");
                return title;
            }

            #endregion
            #region LIST

            // Counts pages into groups: loose PDFs form one group, and each dropped folder forms
            // one group that holds every file listed for it. Groups without pages are dropped, and
            // FoundPDFs adds up the PDFs listed. Cancellation or -1 from PDFPageCount returns
            // before any list is written.
            void Run_Count()
            {
                pr.Report(Translate.Trans.Get("Reading PDF files..."));
                Threads.Th.Wait(100);

                string err = Translate.Trans.Get("Error reading a PDF file. Skip and continue?");
                List<Group> gList = new List<Group>();
                int i, iLen;
                string pdf;

                #region RootDir

                if (pdfs.Count > 0)
                {
                    // The '_' prefix sets the loose-files group apart from the folder groups, and
                    // it also becomes part of that group's list file names.
                    Group group = new Group
                    {
                        Name = '_' + IO.Paths.GetName(Program.RootDir)
                    };

                    for (i = 0, iLen = pdfs.Count; i < iLen; ++i)
                    {
                        pdf = pdfs[i];

                        int k = PDFPageCount(pdf);

                        if (Program.Cancelled || k < 0)
                            return;
                        else if (k > 0)
                        {
                            group.PDFs.Add(new PDF
                            {
                                Name = IO.Paths.GetNameWithoutExt(pdf),
                                PageCount = k
                            });
                            group.TotalPagesCount += k;
                        }
                    }

                    if (group.TotalPagesCount > 0)
                    {
                        gList.Add(group);
                        Program.FoundPDFs += group.PDFs.Count;
                    }
                }

                #endregion
                #region Other Dirs

                string dir;
                List<string> dirPdfs = null;
                int dirPdfsLen = 0;
                for (i = 0, iLen = dirs.Count; i < iLen; ++i)
                {
                    dir = dirs[i];

                    if (IO.Folders.GetFilesSorted(dir, ".pdf", ref dirPdfs, ref dirPdfsLen, Sett.Licensed))
                    {
                        Group group = new Group
                        {
                            Name = IO.Paths.GetName(dir)
                        };

                        for (int j = 0; j < dirPdfsLen; ++j)
                        {
                            pdf = dirPdfs[j];

                            int k = PDFPageCount(pdf);

                            if (Program.Cancelled || k < 0)
                                return;
                            else if (k > 0)
                            {
                                group.PDFs.Add(new PDF
                                {
                                    Name = IO.Paths.GetNameWithoutExt(pdf),
                                    PageCount = k
                                });
                                group.TotalPagesCount += k;
                            }
                        }

                        if (group.TotalPagesCount > 0)
                        {
                            gList.Add(group);
                            Program.FoundPDFs += group.PDFs.Count;
                        }
                    }
                }

                #endregion

                WritePDFsLists(gList);

                // Unlike the join version, a one-page XFA form here is not skipped. Its page count
                // comes from the user through XfaFormDialog.
                int PDFPageCount(string pdf)
                {
                    try
                    {
                        if (new FileInfo(pdf).Length < 300L)
                            return 0;

                        using PdfReader reader = new PdfReader(pdf);

                        int pageCount = reader.NumberOfPages;

                        return pageCount == 1 && new XfaForm(reader).XfaPresent
                            ? XfaFormDialog(pdf)
                            : pageCount;
                    }
                    catch (Exception er)
                    {
                        return Interface.UI.Ask(er, Str.Join(err, Str.NLL, pdf)) ? 0 : -1;
                    }
                }
            }

            // Runs on the pool thread. It stores the path and sets FormShown before sending the
            // empty report, because ReportProgress clears FormShown when the dialog closes. The
            // thread then polls every 500 ms and returns Program.NumberOfPagesXFA as it stands
            // once the dialog is gone.
            int XfaFormDialog(string pdf)
            {
                Program.XfaPDF = pdf;
                Program.FormShown = true;

                pr.Report(Str.Empty);
                while (Program.FormShown)
                    Task.Delay(500).Wait();

                return Program.NumberOfPagesXFA;
            }

            // Writes the lists into the "_PDF page counts" folder under RootDir, after deleting
            // that folder's old lists. Every group gets an Excel list, and when licensed it also
            // gets two text lists. For example, a group named Scans with 3 files and 12 pages
            // gives "Scans_ 12 pages.txt", "Scans_ 3 PDF files.txt" and "Scans.xlsx". Licensed
            // runs with more than one group also write the combined lists.
            void WritePDFsLists(List<Group> gList)
            {
                string path = Str.JoinDS(Program.RootDir, "_PDF page counts");

                int gCount = gList.Count;
                // With no groups, nothing is deleted or written.
                if (gCount == 0) return;

                DeleteOldLists();

                pr.Report("Writing files...");
                Threads.Th.Wait(100);

                #region Groups

                for (int i_g = 0; i_g < gCount; ++i_g)
                {
                    Group g = gList[i_g];

                    if (Program.Cancelled)
                        return;
                    else if (Sett.Licensed)
                    {
                        int iLen;
                        // Both writers are filled in the same loop, so line n of the names file
                        // and line n of the pages file describe the same PDF.
                        using (StreamWriter namesWriter = Data.SW)
                        {
                            using (StreamWriter pagesWriter = Data.SW)
                            {
                                iLen = g.PDFs.Count;

                                for (int i = 0; i < iLen; ++i)
                                {
                                    PDF pdf = g.PDFs[i];

                                    namesWriter.WriteLine(pdf.Name);
                                    pagesWriter.WriteLine(pdf.PageCount);
                                }

                                _ = IO.Try.WriteSW(pagesWriter, Str.Join(path, Str.DS, g.Name,
                                    "_ ", Str.N(g.TotalPagesCount), " pages.txt"));
                            }

                            _ = IO.Try.WriteSW(namesWriter, Str.Join(path, Str.DS, g.Name, "_ ", Str.N(iLen), " PDF files.txt"));
                        }
                    }

                    // CreateExcelList sets Program.OutputPath on each call, so after the loop it
                    // holds the last list written, or is empty if that write failed.
                    _ = CreateExcelList(g, path);
                }

                #endregion
                #region ALL

                // The combined lists are written only when licensed, not cancelled, and there is
                // more than one group.
                if (Sett.Licensed && !Program.Cancelled && gCount > 1)
                {
                    Group combined = new Group
                    {
                        Name = "_ALL COMBINED"
                    };

                    // The combined group keeps the group order, so its Excel page ranges run on
                    // across all folders.
                    for (int i = 0, iLen = gCount; i < iLen; ++i)
                    {
                        Group g = gList[i];
                        combined.PDFs.AddRange(g.PDFs);
                        combined.TotalPagesCount += g.TotalPagesCount;
                    }

                    PDF pdf;
                    using (StreamWriter namesWriter = Data.SW)
                    {
                        int count = combined.PDFs.Count;
                        using (StreamWriter pagesWriter = Data.SW)
                        {
                            for (int i = 0; i < count; ++i)
                            {
                                pdf = combined.PDFs[i];
                                namesWriter.WriteLine(pdf.Name);
                                pagesWriter.WriteLine(pdf.PageCount);
                            }

                            _ = IO.Try.WriteSW(pagesWriter, Str.Join(path, Str.DS, "_ALL ", Str.N(combined.TotalPagesCount), " pages.txt"));
                        }

                        _ = IO.Try.WriteSW(namesWriter, Str.Join(path, Str.DS, "_ALL ", Str.N(count), " PDF files.txt"));
                    }

                    if (!Program.Cancelled)
                        _ = CreateExcelList(combined, path);
                }

                #endregion

                // Deletes only the .txt and .xlsx files that belong to this run's groups, plus the
                // "_ALL " lists when there is more than one group. A failed delete stops the whole
                // clean-up, and an exception is shown as a message rather than thrown.
                void DeleteOldLists()
                {
                    if (Directory.Exists(path))
                    {
                        pr.Report("Deleting old lists...");

                        try
                        {
                            string[] all = Directory.GetFiles(path, "*");

                            for (int i = 0, iLen = all.Length; i < iLen; ++i)
                            {
                                string filePath = all[i];

                                if (filePath.EndsWith(".txt", Str.Case) || filePath.EndsWith(".xlsx", Str.Case))
                                {
                                    string fileName = IO.Paths.GetName(filePath);

                                    if (gCount > 1 && fileName.StartsWith("_ALL ", Str.Case))
                                    {
                                        if (!IO.Try.DeleteFile(filePath, Program.Cancelled))
                                            return;
                                    }

                                    for (int i_g = 0; i_g < gCount; ++i_g)
                                    {
                                        // A group's lists are "<name>.xlsx" and the text lists
                                        // "<name>_ N pages.txt" and "<name>_ N PDF files.txt", so
                                        // the lists of a folder whose name only begins with the
                                        // group name stay.
                                        if (fileName.Equals(gList[i_g].Name + ".xlsx", Str.Case) ||
                                            fileName.StartsWith(gList[i_g].Name + "_ ", Str.Case))
                                        {
                                            if (IO.Try.DeleteFile(filePath, Program.Cancelled))
                                                break;
                                            else return;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception er)
                        {
                            _ = Interface.UI.Say(Program.Cancelled,
                                "Could not delete old lists." + Str.NL + er.Message,
                                fadeInOut: true);
                        }
                    }
                }
            }

            #endregion

            #region UnSign

            // Writes copies without signature fields into a new "_Unsigned PDFs" folder under
            // RootDir, keeping each file's path relative to RootDir. For example, with RootDir
            // C:\Docs, the file C:\Docs\x\a.pdf goes to C:\Docs\_Unsigned PDFs\x\a.pdf. Only files
            // that had signatures are written, and FoundPDFs counts them.
            void Run_UnSign()
            {
                pr.Report(Translate.Trans.Get("Indexing PDF files..."));
                Threads.Th.Wait(100);

                string path = Str.JoinDS(Program.RootDir, "_Unsigned PDFs");
                string err = Translate.Trans.Get("Error reading a PDF file. Skip and continue?");

                // If no output folder path is available, the method returns before reading any
                // file.
                if (!IO.Folders.GetAvailablePath(ref path))
                    return;

                List<string> PDFs = new List<string>();

                // Loose PDFs come first, then the files of each folder in dropped order.
                if (pdfs.Count > 0)
                    PDFs.AddRange(pdfs);

                for (int i = 0, iLen = dirs.Count; i < iLen; ++i)
                    if (IO.Folders.GetFiles(dirs[i], ".pdf", out List<string> dirPdfs,
                        out int dirPdfsLen, Sett.Licensed) && dirPdfsLen > 0)
                    {
                        PDFs.AddRange(dirPdfs);
                        if (Program.Cancelled) return;
                    }

                pr.Report(Translate.Trans.Get("Processing PDF files..."));
                Threads.Th.Wait(100);

                for (int i = 0, iLen = PDFs.Count; i < iLen; ++i)
                {
                    string pdf = PDFs[i];

                    string dir = IO.Paths.GetDir(pdf);

                    // Files under 300 bytes are skipped, as in the other jobs.
                    if (new FileInfo(pdf).Length < 300L)
                        continue;

                    try
                    {
                        using PdfReader reader = new PdfReader(pdf);

                        using (MemoryStream msFile = new MemoryStream())
                        {
                            PdfStamper pStamper = new PdfStamper(reader, msFile);
                            AcroFields af = pStamper.AcroFields;
                            IList<string> signatureNames = af.GetSignatureNames();
                            int total_signatures = signatureNames.Count;

                            // Full compression applies only to the copies that are written.
                            // Unsigned files are stamped but never saved.
                            pStamper.SetFullCompression();
                            if (total_signatures == 0) // If there are not signatures
                                pStamper.Close();
                            else
                            {
                                for (int j = 0; j < total_signatures; ++j)
                                    _ = af.RemoveField(signatureNames[j]);

                                pStamper.Close();

                                string output = pdf.Replace(Program.RootDir, path);
                                dir = IO.Paths.GetDir(output);
                                // Subfolders below the output folder are created as each file
                                // needs them.
                                if (!Directory.Exists(dir))
                                    _ = Directory.CreateDirectory(dir);

                                byte[] bytes = msFile.ToArray();
                                using (FileStream fs = new FileStream(output, FileMode.Create))
                                    fs.Write(bytes, 0, bytes.Length); //write to a file

                                ++Program.FoundPDFs;
                            }
                        }

                        reader.Close();
                    }
                    catch (Exception er)
                    {
                        // After a read error the user chooses whether to go on to the next file or
                        // stop the job.
                        if (Interface.UI.Ask(er, Str.Join(err, Str.NLL, pdf)))
                            continue;
                        else break;
                    }
                }

                // OutputPath points to the folder only when at least one file was written.
                if (Program.FoundPDFs > 0)
                    Program.OutputPath = path;
            }

            #endregion
        }

        /// <summary>
        /// Runs on the UI thread through Progress. An empty string is the signal from XfaFormDialog
        /// to show FormXFA, not text to display. Closing the dialog with anything but OK sets
        /// Program.Cancelled. FormShown is cleared in either case, which releases the waiting
        /// worker.
        /// </summary>
        private void ReportProgress(string s)
        {
            if (Str.IsEmpty(s))
            {
                using (FormXFA fx = new FormXFA())
                    if (fx.ShowDialog() != DialogResult.OK)
                        Program.Cancelled = true;

                Program.FormShown = false;
            }
            else labDrop.Text = s;
        }

        /// <summary>
        /// Picks the final message from the mode and FoundPDFs. For join, 3 gives "3 PDFs JOINED",
        /// 1 asks for two or more PDFs, and 0 says there is nothing to join. Count and unsign use a
        /// singular or plural wording through Option.
        /// </summary>
        internal static string ReportResult()
        {
            switch (Program.Work)
            {
                case WorkType.Join:
                    return Program.FoundPDFs switch
                    {
                        > 1 => Str.JoinSP(Str.N(Program.FoundPDFs),
                                          Translate.Trans.Get("PDFs JOINED")),
                        1 => Translate.Trans.Get("DROP 2 PDFs OR MORE"),
                        _ => Translate.Trans.Get("NO PDFs TO JOIN"),
                    };
                case WorkType.Count:
                    return Program.FoundPDFs > 0
                        ? Str.JoinSP(Translate.Trans.Get("PAGES COUNTED FOR"),
                                     Str.N(Program.FoundPDFs), Option("PDF", "PDFs"))
                        : Translate.Trans.Get("NO PDFs FOUND");
                default:
                    return Program.FoundPDFs > 0
                        ? Str.JoinSP(Str.N(Program.FoundPDFs),
                                     Option("PDF UNSIGNED", "PDFs UNSIGNED"))
                        : Translate.Trans.Get("NO SIGNED PDFs FOUND");
            }
        }

        /// <summary>
        /// The singular form is used only for exactly 1, so 0 takes the plural.
        /// </summary>
        internal static string Option(string one, string many)
            => Translate.Trans.Get(Program.FoundPDFs != 1 ? many : one);

        /// <summary>
        /// Builds one worksheet named after the group. Row 1 holds the title, merged across three
        /// columns, and row 2 the headers. From row 3 each PDF gets a number, a description and a
        /// page text. The file goes to "&lt;group name&gt;.xlsx" in path, and OutputPath is set to
        /// it, or cleared when the write fails.
        /// </summary>
        internal static bool CreateExcelList(Group g, string path)
        {
            using ExcelPackage excel = new ExcelPackage();

            ExcelWorksheet worksheet = excel.Workbook.Worksheets.Add(g.Name);

            worksheet.TabColor = Color.Black;
            worksheet.DefaultRowHeight = 12.0;
            worksheet.Cells.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            worksheet.Row(1).Style.Font.Bold = true;
            worksheet.Row(2).Style.Font.Bold = true;
            worksheet.Row(1).Height = 20.0;
            worksheet.Column(1).Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Column(2).Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
            worksheet.Column(3).Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Row(1).Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Row(2).Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Cells[1, 1].Value = g.Name;
            worksheet.Cells[2, 1].Value = Translate.Trans.Get("No." + Str.NL + "crt.");
            worksheet.Cells[2, 2].Value = Translate.Trans.Get("Document" + Str.NL + "description");
            worksheet.Cells[2, 3].Value = Translate.Trans.Get("The number" + Str.NL + "of pages");

            char[] delim = new char[2] { ' ', '_' };

            // The rows of data start under the two header rows. firstPage is the running first
            // page of each file.
            int row = 3, firstPage = 1;

            string page = Translate.Trans.Get("page"),
                pages = Translate.Trans.Get("pages"),
                sep = " - ";

            for (int i = 0, iCount = g.PDFs.Count; i < iCount; ++i)
            {
                PDF pdf = g.PDFs[i];

                string[] nameParts = pdf.Name.Split(delim, StringSplitOptions.RemoveEmptyEntries);

                // A name such as "03 Invoice" splits into "03" for the number column and "Invoice"
                // for the description. Names that do not start with a digit, or have only one
                // part, get the running position i + 1 instead.
                if (nameParts.Length > 1 && char.IsNumber(nameParts[0][0]))
                {
                    worksheet.Cells[row, 1].Value = nameParts[0];
                    worksheet.Cells[row, 2].Value = pdf.Name.Remove(0, nameParts[0].Length).Trim();
                }
                else
                {
                    worksheet.Cells[row, 1].Value = i + 1;
                    worksheet.Cells[row, 2].Value = pdf.Name;
                }

                if (pdf.PageCount == 1)
                    worksheet.Cells[row, 3].Value
                        = Str.Join(PagesText(pdf.PageCount), "(", Str.N(firstPage), ")");
                else worksheet.Cells[row, 3].Value
                        = Str.Join(PagesText(pdf.PageCount), "(", Str.N(firstPage),
                        sep, Str.N(firstPage + pdf.PageCount - 1), ")");

                firstPage += pdf.PageCount;
                ++row;
            }

            // The title cells are merged once all rows are filled. The columns are auto-fitted
            // before wrapping is turned on.
            worksheet.Cells[1, 1, 1, 3].Merge = true;
            worksheet.Cells.AutoFitColumns();
            worksheet.Cells.Style.WrapText = true;

            string totalPath = path + Str.DS + g.Name + ".xlsx";
            bool success = IO.Try.WriteData(excel.GetAsByteArray(), totalPath);
            Program.OutputPath = success ? totalPath : Str.Empty;
            return success;

            string PagesText(int n) => n == 1 ? Str.Join(Str.N(n), Str.SP, page, Str.SP) : Str.Join(Str.N(n), Str.SP, pages, Str.SP);
        }
    }
}
