using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JoinCount
{
    partial class FormMain
    {
        private IContainer components = null;
        private Label labDrop;
        private System.Windows.Forms.Button btnOutputFolder;
        private System.Windows.Forms.TableLayoutPanel tableBottom;
        private System.Windows.Forms.TableLayoutPanel tableTop;
        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.Button btnOpenFile;
        private System.Windows.Forms.Button btnJoin;
        private System.Windows.Forms.Button btnCount;
        private System.Windows.Forms.Button btnMarks;
        private System.Windows.Forms.Button btnSummary;
        private System.Windows.Forms.Button btnNumberPages;
        private System.Windows.Forms.Button btnExtra;
        private System.Windows.Forms.Button btnUnsign;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            labDrop = new Label();
            btnOutputFolder = new System.Windows.Forms.Button();
            tableBottom = new System.Windows.Forms.TableLayoutPanel();
            btnOpenFile = new System.Windows.Forms.Button();
            tableTop = new System.Windows.Forms.TableLayoutPanel();
            btnUnsign = new System.Windows.Forms.Button();
            btnExtra = new System.Windows.Forms.Button();
            btnSummary = new System.Windows.Forms.Button();
            btnMarks = new System.Windows.Forms.Button();
            btnJoin = new System.Windows.Forms.Button();
            btnAbout = new System.Windows.Forms.Button();
            btnCount = new System.Windows.Forms.Button();
            btnNumberPages = new System.Windows.Forms.Button();
            btnFolder = new System.Windows.Forms.Button();
            tableBottom.SuspendLayout();
            tableTop.SuspendLayout();
            SuspendLayout();
            // 
            // labDrop
            // 
            labDrop.Dock = DockStyle.Fill;
            labDrop.Location = new Point(0, 176);
            labDrop.Name = "labDrop";
            labDrop.Size = new Size(598, 119);
            labDrop.TabIndex = 0;
            labDrop.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnOutputFolder
            // 
            btnOutputFolder.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            btnOutputFolder.AutoEllipsis = true;
            btnOutputFolder.Location = new Point(96, 7);
            btnOutputFolder.Margin = new Padding(3, 2, 3, 2);
            btnOutputFolder.Name = "btnOutputFolder";
            btnOutputFolder.Padding = new Padding(20, 5, 20, 5);
            btnOutputFolder.Size = new Size(199, 40);
            btnOutputFolder.TabIndex = 1;
            btnOutputFolder.Text = "Open folder";
            btnOutputFolder.UseVisualStyleBackColor = true;
            // 
            // tableBottom
            // 
            tableBottom.AutoSize = true;
            tableBottom.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableBottom.ColumnCount = 4;
            tableBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tableBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tableBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableBottom.Controls.Add(btnOutputFolder, 1, 0);
            tableBottom.Controls.Add(btnOpenFile, 2, 0);
            tableBottom.Dock = DockStyle.Bottom;
            tableBottom.Location = new Point(0, 295);
            tableBottom.Name = "tableBottom";
            tableBottom.Padding = new Padding(5, 5, 5, 10);
            tableBottom.RowCount = 1;
            tableBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableBottom.Size = new Size(598, 59);
            tableBottom.TabIndex = 2;
            // 
            // btnOpenFile
            // 
            btnOpenFile.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            btnOpenFile.AutoEllipsis = true;
            btnOpenFile.Location = new Point(301, 7);
            btnOpenFile.Margin = new Padding(3, 2, 3, 2);
            btnOpenFile.Name = "btnOpenFile";
            btnOpenFile.Padding = new Padding(20, 5, 20, 5);
            btnOpenFile.Size = new Size(199, 40);
            btnOpenFile.TabIndex = 2;
            btnOpenFile.Text = "Open file";
            btnOpenFile.UseVisualStyleBackColor = true;
            // 
            // tableTop
            // 
            tableTop.AutoSize = true;
            tableTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableTop.ColumnCount = 7;
            tableTop.ColumnStyles.Add(new ColumnStyle());
            tableTop.ColumnStyles.Add(new ColumnStyle());
            tableTop.ColumnStyles.Add(new ColumnStyle());
            tableTop.ColumnStyles.Add(new ColumnStyle());
            tableTop.ColumnStyles.Add(new ColumnStyle());
            tableTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableTop.ColumnStyles.Add(new ColumnStyle());
            tableTop.Controls.Add(btnUnsign, 2, 0);
            tableTop.Controls.Add(btnExtra, 3, 3);
            tableTop.Controls.Add(btnSummary, 0, 2);
            tableTop.Controls.Add(btnMarks, 0, 1);
            tableTop.Controls.Add(btnJoin, 0, 0);
            tableTop.Controls.Add(btnAbout, 6, 0);
            tableTop.Controls.Add(btnCount, 1, 0);
            tableTop.Controls.Add(btnNumberPages, 0, 3);
            tableTop.Controls.Add(btnFolder, 5, 1);
            tableTop.Dock = DockStyle.Top;
            tableTop.Location = new Point(0, 0);
            tableTop.Name = "tableTop";
            tableTop.Padding = new Padding(15, 5, 15, 5);
            tableTop.RowCount = 4;
            tableTop.RowStyles.Add(new RowStyle());
            tableTop.RowStyles.Add(new RowStyle());
            tableTop.RowStyles.Add(new RowStyle());
            tableTop.RowStyles.Add(new RowStyle());
            tableTop.Size = new Size(598, 176);
            tableTop.TabIndex = 3;
            // 
            // btnUnsign
            // 
            btnUnsign.Anchor = AnchorStyles.Left;
            btnUnsign.AutoSize = true;
            btnUnsign.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnUnsign.Location = new Point(244, 9);
            btnUnsign.Margin = new Padding(0, 2, 3, 2);
            btnUnsign.Name = "btnUnsign";
            btnUnsign.Size = new Size(113, 30);
            btnUnsign.TabIndex = 9;
            btnUnsign.Text = "Unsign PDFs";
            btnUnsign.UseVisualStyleBackColor = true;
            // 
            // btnExtra
            // 
            btnExtra.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            btnExtra.AutoSize = true;
            btnExtra.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnExtra.Location = new Point(363, 159);
            btnExtra.Margin = new Padding(3, 5, 3, 2);
            btnExtra.Name = "btnExtra";
            btnExtra.Padding = new Padding(3, 2, 3, 2);
            btnExtra.Size = new Size(12, 10);
            btnExtra.TabIndex = 8;
            btnExtra.UseVisualStyleBackColor = true;
            // 
            // btnSummary
            // 
            btnSummary.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            btnSummary.AutoSize = true;
            btnSummary.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableTop.SetColumnSpan(btnSummary, 3);
            btnSummary.Location = new Point(18, 94);
            btnSummary.Margin = new Padding(3, 5, 3, 2);
            btnSummary.Name = "btnSummary";
            btnSummary.Padding = new Padding(3, 2, 3, 2);
            btnSummary.Size = new Size(339, 34);
            btnSummary.TabIndex = 6;
            btnSummary.Text = "Insert summary page";
            btnSummary.UseVisualStyleBackColor = true;
            // 
            // btnMarks
            // 
            btnMarks.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            btnMarks.AutoSize = true;
            btnMarks.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableTop.SetColumnSpan(btnMarks, 3);
            btnMarks.Location = new Point(18, 53);
            btnMarks.Margin = new Padding(3, 10, 3, 2);
            btnMarks.Name = "btnMarks";
            btnMarks.Padding = new Padding(3, 2, 3, 2);
            btnMarks.Size = new Size(339, 34);
            btnMarks.TabIndex = 5;
            btnMarks.Text = "Add bookmarks";
            btnMarks.UseVisualStyleBackColor = true;
            // 
            // btnJoin
            // 
            btnJoin.Anchor = AnchorStyles.Left;
            btnJoin.AutoSize = true;
            btnJoin.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnJoin.Location = new Point(18, 9);
            btnJoin.Margin = new Padding(3, 2, 0, 2);
            btnJoin.Name = "btnJoin";
            btnJoin.Size = new Size(116, 30);
            btnJoin.TabIndex = 3;
            btnJoin.Text = "Join PDF files";
            btnJoin.UseVisualStyleBackColor = true;
            // 
            // btnAbout
            // 
            btnAbout.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            btnAbout.AutoSize = true;
            btnAbout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnAbout.Location = new Point(512, 7);
            btnAbout.Margin = new Padding(3, 2, 3, 2);
            btnAbout.Name = "btnAbout";
            btnAbout.Padding = new Padding(3, 2, 3, 2);
            btnAbout.Size = new Size(68, 34);
            btnAbout.TabIndex = 1;
            btnAbout.Text = "About";
            btnAbout.UseVisualStyleBackColor = true;
            // 
            // btnCount
            // 
            btnCount.Anchor = AnchorStyles.Left;
            btnCount.AutoSize = true;
            btnCount.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnCount.Location = new Point(134, 9);
            btnCount.Margin = new Padding(0, 2, 0, 2);
            btnCount.Name = "btnCount";
            btnCount.Size = new Size(110, 30);
            btnCount.TabIndex = 4;
            btnCount.Text = "Count pages";
            btnCount.UseVisualStyleBackColor = true;
            // 
            // btnNumberPages
            // 
            btnNumberPages.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            btnNumberPages.AutoSize = true;
            btnNumberPages.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableTop.SetColumnSpan(btnNumberPages, 3);
            btnNumberPages.Location = new Point(18, 135);
            btnNumberPages.Margin = new Padding(3, 5, 3, 2);
            btnNumberPages.Name = "btnNumberPages";
            btnNumberPages.Padding = new Padding(3, 2, 3, 2);
            btnNumberPages.Size = new Size(339, 34);
            btnNumberPages.TabIndex = 7;
            btnNumberPages.Text = "Number pages";
            btnNumberPages.UseVisualStyleBackColor = true;
            // 
            // btnFolder
            // 
            btnFolder.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnFolder.AutoSize = true;
            btnFolder.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableTop.SetColumnSpan(btnFolder, 2);
            btnFolder.Location = new Point(462, 45);
            btnFolder.Margin = new Padding(3, 2, 3, 2);
            btnFolder.Name = "btnFolder";
            btnFolder.Padding = new Padding(5, 7, 5, 7);
            tableTop.SetRowSpan(btnFolder, 2);
            btnFolder.Size = new Size(118, 44);
            btnFolder.TabIndex = 2;
            btnFolder.Text = "Select folder";
            btnFolder.UseVisualStyleBackColor = true;
            // 
            // FormMain
            // 
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(598, 354);
            Controls.Add(labDrop);
            Controls.Add(tableTop);
            Controls.Add(tableBottom);
            KeyPreview = true;
            Margin = new Padding(3, 2, 3, 2);
            MaximizeBox = false;
            MinimumSize = new Size(600, 400);
            Name = "FormMain";
            FormClosing += FormMain_FormClosing;
            Shown += FormMain_Shown;
            KeyDown += FormMain_KeyDown;
            tableBottom.ResumeLayout(false);
            tableTop.ResumeLayout(false);
            tableTop.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
