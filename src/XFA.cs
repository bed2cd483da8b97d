/*
 * Shows a dialog asking the user to type a page count for the PDF at Program.XfaPDF, with buttons
 * to open that file or its folder. Every edit of the text box is parsed straight into
 * Program.NumberOfPagesXFA. OK is enabled only for a positive integer, and it closes the dialog
 * with DialogResult.OK. MarkSet and Mark pair PDF names in one directory with their page counts.
 */
using IDS;
using static IDS.Interface;
using static IDS.Interface.Forms;
using static IDS.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Timer=System.Windows.Forms.Timer;

namespace JoinCount {
#pragma warning disable IDE1006
	internal class MarkSet {
		private readonly string Dir=Str.Empty;
		public readonly bool GotName;
		/// <summary>
		/// Removes every occurrence of the root path returned by Str.AddDS, so a directory outside
		/// that root keeps its full path.
		/// </summary>
		public string Name=>Dir.Replace(Str.AddDS(Program.RootDir), Str.Empty);
		public List<Mark> Marks=new List<Mark>();
		public MarkSet() {}
		public MarkSet(string dir, bool IsSubDir=true) {
			Dir=dir;
			GotName=IsSubDir;
		}
		public void Add(string path, int pageCount) =>Marks.Add(new Mark(Paths.GetNameWithoutExt(path), pageCount));
		/// <summary>
		/// Add stores names without extensions, so a file added as "a.pdf" is rebuilt here as Dir,
		/// separator, "a.pdf".
		/// </summary>
		public string GetPath(Mark mark) =>Str.Join(Dir, Str.DS, mark.Name, ".pdf");
	}
	internal class Mark {
		public string Name = Str.Empty;
		public int PageCount;
		public Mark() {}
		public Mark(int pageCount) => PageCount=pageCount;
		public Mark(string name, int pageCount) {
			Name=name;
			PageCount=pageCount;
		}
	}
	public class FormXFA:Form {
#pragma warning restore IDE1006
		private IContainer components;
		private Label labPages;
		private Button btnOK;
		private TableLayoutPanel tableBottom;
		private TableLayoutPanel tablePages;
		private Button btnOpenInFolder;
		private Button btnOpenPDF;
		private Button btnCancel;
		private TextBox tboxPages;
		private Label labBottom;
		private Label labTop;
		private readonly Timer timerEnable=new Timer { Interval=200 };
		public FormXFA() {
			Forms.Set(this, InitializeComponent, null, SaveBounds.Location, false);
			// Takes the bounds of whichever form is active while this one is being constructed.
			Bounds=ActiveForm.Bounds;
			labPages.Font=UI.TryGetFontBold(Sett.Font.SizeInPoints+5);
			tboxPages.Font=UI.TryGetFontBold(Sett.Font.SizeInPoints+2);
			CBtn.Add(new[] { btnOpenInFolder, btnOpenPDF }, new MethodInvoker[] {
				() => {
					tboxPages.Focus();
					Run.OpenFileInDir(Program.XfaPDF, false, true);
				},
				() => {
					tboxPages.Focus();
					Run.OpenPath(Program.XfaPDF, false, true);
				}
			});
			Btn.Add(new[] { btnCancel, btnOK }, new MethodInvoker[] {
				Close,
				() => {
					DialogResult=DialogResult.OK;
					Close();
				}
			});
			// The open buttons stay disabled until Tick runs, 200 ms after Shown starts the timer.
			CBtn.Disable(btnOpenInFolder, btnOpenPDF);
			Btn.Disable(btnOK);
			timerEnable.Tick += Tick;
			TBox.UpdateColors(tboxPages);
			labPages.Text="Manual page count required for "+Str.NL+Paths.GetNameWithoutExt(Program.XfaPDF);
			tboxPages.Text="0";
		}
		private void FormXFA_Shown(object sender, EventArgs e) {
			UI.SetMoveForm(this, labPages, labTop, labBottom, tablePages, tableBottom);
			tboxPages.Focus();
			timerEnable.Enabled=true;
		}
		private void FormXFA_KeyPress(object sender, KeyPressEventArgs e) {
			if(e.KeyChar=='\r') btnOK.PerformClick();
		}
		private void Tick(object sender, EventArgs e) {
			// Stops the timer first, so the buttons are enabled once only.
			timerEnable.Enabled=false;
			CBtn.Enable(btnOpenInFolder, btnOpenPDF);
		}

		/// <summary>
		/// On failure TryParse writes 0, so the shared field holds the last value even after
		/// Cancel; " 12 " gives 12 and enables OK, while "0" or "abc" leave it disabled.
		/// </summary>
		private void tboxPages_TextChanged(object sender, EventArgs e) =>
			Btn.Set(btnOK, int.TryParse(tboxPages.Text.Trim(), out Program.NumberOfPagesXFA) && Program.NumberOfPagesXFA>0);

		protected override void Dispose(bool disposing) {
			if(disposing&&(components!=null)) components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			labPages=new Label();
			btnOK=new Button();
			tableBottom=new TableLayoutPanel();
			btnCancel=new Button();
			tboxPages=new TextBox();
			tablePages=new TableLayoutPanel();
			btnOpenInFolder=new Button();
			btnOpenPDF=new Button();
			labBottom=new Label();
			labTop=new Label();
			tableBottom.SuspendLayout();
			tablePages.SuspendLayout();
			SuspendLayout();
			labPages.AutoEllipsis=true;
			labPages.Dock=DockStyle.Fill;
			labPages.Location=new Point(0, 30);
			labPages.Name="labPages";
			labPages.Size=new Size(478, 72);
			labPages.TabIndex=0;
			labPages.TextAlign=ContentAlignment.MiddleCenter;
			btnOK.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			btnOK.AutoSize=true;
			btnOK.AutoSizeMode=AutoSizeMode.GrowAndShrink;
			btnOK.Location=new Point(317, 8);
			btnOK.Name="btnOK";
			btnOK.Padding=new Padding(5);
			btnOK.Size=new Size(148, 40);
			btnOK.TabIndex=1;
			btnOK.Text="OK";
			btnOK.UseVisualStyleBackColor=true;
			tableBottom.AutoSize=true;
			tableBottom.AutoSizeMode=AutoSizeMode.GrowAndShrink;
			tableBottom.ColumnCount=3;
			tableBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableBottom.Controls.Add(btnCancel, 0, 0);
			tableBottom.Controls.Add(btnOK, 2, 0);
			tableBottom.Controls.Add(tboxPages, 1, 0);
			tableBottom.Dock=DockStyle.Bottom;
			tableBottom.Location=new Point(0, 188);
			tableBottom.Name="tableBottom";
			tableBottom.Padding=new Padding(10, 5, 10, 5);
			tableBottom.RowCount=1;
			tableBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableBottom.Size=new Size(478, 56);
			tableBottom.TabIndex=2;
			btnCancel.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			btnCancel.AutoSize=true;
			btnCancel.AutoSizeMode=AutoSizeMode.GrowAndShrink;
			btnCancel.Location=new Point(13, 8);
			btnCancel.Name="btnCancel";
			btnCancel.Padding=new Padding(5);
			btnCancel.Size=new Size(146, 40);
			btnCancel.TabIndex=2;
			btnCancel.Text="Cancel";
			btnCancel.UseVisualStyleBackColor=true;
			tboxPages.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			tboxPages.BorderStyle=BorderStyle.FixedSingle;
			tboxPages.Location=new Point(172, 10);
			tboxPages.Margin=new Padding(10, 5, 10, 0);
			tboxPages.Name="tboxPages";
			tboxPages.Size=new Size(132, 26);
			tboxPages.TabIndex=3;
			tboxPages.TextAlign=HorizontalAlignment.Center;
			tboxPages.TextChanged+=tboxPages_TextChanged;
			tablePages.AutoSize=true;
			tablePages.AutoSizeMode=AutoSizeMode.GrowAndShrink;
			tablePages.ColumnCount=2;
			tablePages.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tablePages.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tablePages.Controls.Add(btnOpenInFolder, 0, 0);
			tablePages.Controls.Add(btnOpenPDF, 1, 0);
			tablePages.Dock=DockStyle.Bottom;
			tablePages.Location=new Point(0, 102);
			tablePages.Name="tablePages";
			tablePages.Padding=new Padding(50, 10, 50, 0);
			tablePages.RowCount=1;
			tablePages.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tablePages.Size=new Size(478, 56);
			tablePages.TabIndex=3;
			btnOpenInFolder.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			btnOpenInFolder.AutoSize=true;
			btnOpenInFolder.AutoSizeMode=AutoSizeMode.GrowAndShrink;
			btnOpenInFolder.Location=new Point(53, 13);
			btnOpenInFolder.Name="btnOpenInFolder";
			btnOpenInFolder.Padding=new Padding(5);
			btnOpenInFolder.Size=new Size(183, 40);
			btnOpenInFolder.TabIndex=2;
			btnOpenInFolder.Text="Open folder";
			btnOpenInFolder.UseVisualStyleBackColor=true;
			btnOpenPDF.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			btnOpenPDF.AutoSize=true;
			btnOpenPDF.AutoSizeMode=AutoSizeMode.GrowAndShrink;
			btnOpenPDF.Location=new Point(242, 13);
			btnOpenPDF.Name="btnOpenPDF";
			btnOpenPDF.Padding=new Padding(5);
			btnOpenPDF.Size=new Size(183, 40);
			btnOpenPDF.TabIndex=1;
			btnOpenPDF.Text="Open PDF";
			btnOpenPDF.UseVisualStyleBackColor=true;
			labBottom.Dock=DockStyle.Bottom;
			labBottom.Location=new Point(0, 158);
			labBottom.Name="labBottom";
			labBottom.Size=new Size(478, 30);
			labBottom.TabIndex=4;
			labBottom.TextAlign=ContentAlignment.MiddleCenter;
			labTop.Dock=DockStyle.Top;
			labTop.Location=new Point(0, 0);
			labTop.Name="labTop";
			labTop.Size=new Size(478, 30);
			labTop.TabIndex=5;
			labTop.TextAlign=ContentAlignment.MiddleCenter;
			AutoScaleDimensions=new SizeF(9F, 20F);
			AutoScaleMode=AutoScaleMode.Font;
			ClientSize=new Size(478, 244);
			Controls.Add(labPages);
			Controls.Add(labTop);
			Controls.Add(tablePages);
			Controls.Add(labBottom);
			Controls.Add(tableBottom);
			KeyPreview=true;
			MaximizeBox=false;
			MinimizeBox=false;
			MinimumSize=new Size(500, 300);
			Name="FormXFA";
			ShowInTaskbar=false;
			StartPosition=FormStartPosition.Manual;
			Text="OpiGen";
			Shown+=FormXFA_Shown;
			KeyPress+=FormXFA_KeyPress;
			tableBottom.ResumeLayout(false);
			tableBottom.PerformLayout();
			tablePages.ResumeLayout(false);
			tablePages.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
