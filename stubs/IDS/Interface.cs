// Stand-in for the maker's IDS library, which can't be had: the forms, messages and controls that
// JoinCount calls. The cosmetic flags (anim, fadeInOut, _async) are accepted and not acted on.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IDS
{
	public static class Controls
	{
	}

	public static class Interface
	{
		public static class Forms
		{
			public enum SaveBounds
			{
				Location
			}

			public static void Set(Form form, Action initializeComponent, string title = null,
				SaveBounds bounds = default, bool init = false)
			{
				initializeComponent();
				form.Font = Sett.Font;
				if (string.IsNullOrEmpty(form.Text))
					form.Text = title ?? Sett.Product;
			}

			public static void Activate(Form form, bool _)
			{
				if (form.InvokeRequired)
				{
					form.BeginInvoke((Action)(() => Activate(form, _)));
					return;
				}
				if (form.WindowState == FormWindowState.Minimized)
					form.WindowState = FormWindowState.Normal;
				form.Activate();
				form.BringToFront();
			}
		}

		public static class UI
		{
			public static Font TryGetFontBold(float size)
			{
				try { return new Font(Sett.Font.FontFamily, size, FontStyle.Bold); }
				catch { return Sett.Font; }
			}

			/// <summary>
			/// Shows a message box on the UI thread, from whichever thread asks.
			/// </summary>
			static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
				if (owner != null && owner.InvokeRequired)
					return (DialogResult)owner.Invoke((Func<DialogResult>)(() => Show(text, buttons, icon)));
				return MessageBox.Show(owner, text, Sett.Product, buttons, icon);
			}

			public static bool Say(string text, bool fadeInOut = true)
				=> Show(text, MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK;

			public static bool Say(bool quiet, string text, bool fadeInOut = true)
				=> quiet || Say(text, fadeInOut);

			public static bool Say(Exception er)
				=> Show(er.Message, MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK;

			public static bool Ask(string text, bool fadeInOut = true)
				=> Show(text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

			public static bool Ask(Exception er, string text)
				=> Ask(Str.Join(er.Message, Str.NLL, text));

			public static void ShowAbout(bool _)
			{
				var version = Assembly.GetEntryAssembly()?.GetName().Version;
				Show(Str.JoinNL(Sett.Product, "Version " + version), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			/// <summary>
			/// Dragging any of the controls with the left button moves the form.
			/// </summary>
			public static void SetMoveForm(Form form, params Control[] controls)
			{
				Point start = Point.Empty;
				foreach (var control in controls)
				{
					control.MouseDown += (o, e) => {
						if (e.Button == MouseButtons.Left)
							start = Control.MousePosition; };
					control.MouseMove += (o, e) => {
						if (e.Button != MouseButtons.Left)
							return;
						Point now = Control.MousePosition;
						form.Location = new Point(form.Left + now.X - start.X, form.Top + now.Y - start.Y);
						start = now; };
				}
			}

			/// <summary>
			/// Files dropped on the form or on any control inside it reach enter and drop.
			/// </summary>
			public static void SetDragDrop(DragEventHandler enter, DragEventHandler drop, Form form)
			{
				void Wire(Control control)
				{
					control.AllowDrop = true;
					control.DragEnter += enter;
					control.DragDrop += drop;
					foreach (Control child in control.Controls)
						Wire(child);
				}
				Wire(form);
			}
		}

		public static class Btn
		{
			public static bool Add(Button[] buttons, MethodInvoker[] actions)
			{
				for (int i = 0; i < buttons.Length; ++i)
				{
					MethodInvoker action = actions[i];
					buttons[i].Click += (o, e) => action();
				}
				return true;
			}

			public static bool Enable(params Button[] buttons) => Set(true, buttons);

			public static bool Disable(params Button[] buttons) => Set(false, buttons);

			public static bool Set(bool on, params Button[] buttons)
			{
				foreach (var b in buttons)
					b.Enabled = on;
				return on;
			}

			public static bool Set(Button button, bool on) => Set(on, new[] { button });
		}

		/// <summary>
		/// Buttons that show a checked state in their colours.
		/// </summary>
		public static class CBtn
		{
			public static bool Add(Button[] buttons, MethodInvoker[] actions) => Btn.Add(buttons, actions);

			public static bool Check(Button button) => Show(true, button);

			public static bool Uncheck(params Button[] buttons) => Show(false, buttons);

			static bool Show(bool check, params Button[] buttons)
			{
				foreach (var b in buttons)
				{
					b.BackColor = check ? SystemColors.Highlight : SystemColors.Control;
					b.ForeColor = check ? SystemColors.HighlightText : SystemColors.ControlText;
					b.UseVisualStyleBackColor = !check;
				}
				return check;
			}

			public static bool Set(Button button, bool _check = false, bool _act = true, bool anim = false)
			{
				button.Enabled = true;
				if (_act)
					Show(_check, button);
				return true;
			}

			public static bool UncheckDisable(params Button[] buttons)
			{
				Show(false, buttons);
				return Disable(buttons);
			}

			public static bool Enable(params Button[] buttons) => Btn.Enable(buttons);

			public static bool Disable(params Button[] buttons) => Btn.Disable(buttons);
		}

		/// <summary>
		/// A drop-down menu of items.
		/// </summary>
		public class MenuX
		{
			readonly ContextMenuStrip menu = new ContextMenuStrip();

			public static ToolStripMenuItem NewItem(string text, bool @checked, bool _async = false)
				=> new ToolStripMenuItem(Translate.Trans.Get(text)) { Checked = @checked };

			public static MenuX Get(Form form, params ToolStripItem[] items)
			{
				var menuX = new MenuX();
				menuX.menu.Font = form.Font;
				menuX.menu.Items.AddRange(items);
				return menuX;
			}

			public void ShowOnBottomLeft(Control control) => menu.Show(control, new Point(0, control.Height));
		}

		public static class TBox
		{
			public static void UpdateColors(TextBox box)
			{
				box.BackColor = SystemColors.Window;
				box.ForeColor = SystemColors.WindowText;
			}
		}
	}
}
