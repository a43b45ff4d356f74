// Stand-in for the Crownwood.Magic library (menus) used by the WLAN visualizer's main window,
// written from its callers on top of System.Windows.Forms.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Crownwood.Magic.Menus
{
	/// <summary>
	/// One menu entry. Text "-" makes it a separator; commands in MenuCommands make it a submenu.
	/// </summary>
	public class MenuCommand
	{
		private MenuCommands cChildren = new MenuCommands();

		public MenuCommand(string text) : this(text, Shortcut.None, null) {}
		public MenuCommand(string text, EventHandler click) : this(text, Shortcut.None, click) {}
		public MenuCommand(string text, Shortcut shortcut) : this(text, shortcut, null) {}

		public MenuCommand(string text, Shortcut shortcut, EventHandler click)
		{
			Text = text;
			Shortcut = shortcut;
			Enabled = true;
			Visible = true;
			if (click != null) Click += click;
		}

		public string Text { get; set; }
		public bool Enabled { get; set; }
		public bool Checked { get; set; }
		public bool Visible { get; set; }
		public Shortcut Shortcut { get; set; }
		public MenuCommands MenuCommands { get { return cChildren; } }

		public event EventHandler Click;

		/// <summary>
		/// Raises Click with this command as sender, only while it is enabled.
		/// </summary>
		public void PerformClick()
		{
			if (Enabled && Click != null) Click(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Ordered commands of a menu; the same command may appear more than once.
	/// </summary>
	public class MenuCommands : Collection<MenuCommand>
	{
		internal event EventHandler Changed;

		protected override void InsertItem(int index, MenuCommand item) { base.InsertItem(index, item); OnChanged(); }
		protected override void SetItem(int index, MenuCommand item) { base.SetItem(index, item); OnChanged(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
		protected override void ClearItems() { base.ClearItems(); OnChanged(); }

		private void OnChanged()
		{
			if (Changed != null) Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Menu bar showing its MenuCommands through a MenuStrip. Each drop-down is rebuilt from the
	/// commands whenever it opens, and the form's KeyDown runs commands by their shortcuts.
	/// </summary>
	public class MenuControl : Control, IMessageFilter
	{
		private MenuCommands cCommands = new MenuCommands();
		private MenuStrip cStrip;
		private Form cKeyForm;

		public MenuControl()
		{
			cStrip = new ShortcutStrip(this);
			cStrip.Dock = DockStyle.Top;
			cStrip.SizeChanged += delegate { Height = cStrip.Height; };
			Controls.Add(cStrip);
			Height = cStrip.Height;
			cCommands.Changed += new EventHandler(OnCommandsChanged);
		}

		public MenuCommands MenuCommands { get { return cCommands; } }

		private void OnCommandsChanged(object sender, EventArgs e)
		{
			Clear(cStrip.Items);
			foreach (MenuCommand cCommand in cCommands)
			{
				if (!cCommand.Visible || cCommand.Text == "-") continue;
				ToolStripMenuItem cItem = new ToolStripMenuItem(cCommand.Text);
				cItem.Enabled = cCommand.Enabled;
				cItem.Tag = cCommand;
				cItem.Click += new EventHandler(OnItemClick);
				cItem.DropDownOpening += new EventHandler(OnDropDownOpening);
				Build(cItem.DropDownItems, cCommand.MenuCommands);
				cStrip.Items.Add(cItem);
			}
		}

		private void OnDropDownOpening(object sender, EventArgs e)
		{
			ToolStripMenuItem cItem = (ToolStripMenuItem)sender;
			Build(cItem.DropDownItems, ((MenuCommand)cItem.Tag).MenuCommands);
		}

		private void Build(ToolStripItemCollection cItems, MenuCommands cSource)
		{
			Clear(cItems);
			foreach (MenuCommand cCommand in cSource)
			{
				if (!cCommand.Visible) continue;
				if (cCommand.Text == "-")
				{
					cItems.Add(new ToolStripSeparator());
					continue;
				}
				ToolStripMenuItem cItem = new ToolStripMenuItem(cCommand.Text);
				cItem.Enabled = cCommand.Enabled;
				cItem.Checked = cCommand.Checked;
				cItem.Tag = cCommand;
				if (cCommand.MenuCommands.Count > 0)
				{
					Build(cItem.DropDownItems, cCommand.MenuCommands);
				}
				else
				{
					if (cCommand.Shortcut != Shortcut.None)
					{
						cItem.ShortcutKeyDisplayString = ShortcutText(cCommand.Shortcut);
					}
					cItem.Click += new EventHandler(OnItemClick);
				}
				cItems.Add(cItem);
			}
		}

		private static void Clear(ToolStripItemCollection cItems)
		{
			ToolStripItem[] cOld = new ToolStripItem[cItems.Count];
			cItems.CopyTo(cOld, 0);
			cItems.Clear();
			foreach (ToolStripItem cItem in cOld) cItem.Dispose();
		}

		private void OnItemClick(object sender, EventArgs e)
		{
			MenuCommand cCommand = (MenuCommand)((ToolStripItem)sender).Tag;
			if (cCommand.MenuCommands.Count == 0) cCommand.PerformClick();
		}

		private static string ShortcutText(Shortcut eShortcut)
		{
			Keys eKeys = (Keys)eShortcut;
			string sText = "";
			if ((eKeys & Keys.Control) != 0) sText += "Ctrl+";
			if ((eKeys & Keys.Shift) != 0) sText += "Shift+";
			if ((eKeys & Keys.Alt) != 0) sText += "Alt+";
			Keys eKey = eKeys & Keys.KeyCode;
			if (eKey >= Keys.D0 && eKey <= Keys.D9) return sText + (char)('0' + (eKey - Keys.D0));
			return sText + eKey;
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			AttachForm();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			AttachForm();
		}

		private void AttachForm()
		{
			Form cForm = FindForm();
			if (cForm == cKeyForm) return;
			if (cKeyForm != null)
			{
				cKeyForm.KeyDown -= new KeyEventHandler(OnFormKeyDown);
				Application.RemoveMessageFilter(this);
			}
			cKeyForm = cForm;
			if (cForm == null) return;
			cForm.KeyPreview = true;
			cForm.KeyDown += new KeyEventHandler(OnFormKeyDown);
			Application.AddMessageFilter(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Application.RemoveMessageFilter(this);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Mono without a window manager gives the keyboard focus to no window when the focused
		/// control of a closed dialog is destroyed; its keys then come with no window and reach no
		/// control. Such a key gives the focus back to the form and runs its command.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			if ((m.Msg != 0x100 && m.Msg != 0x104) || m.HWnd != IntPtr.Zero || !TakesLostKeys()) return false;
			(cKeyForm.ActiveControl ?? cKeyForm).Focus();
			MenuCommand cCommand = Find(cCommands, (Shortcut)((Keys)(int)m.WParam | ModifierKeys));
			if (cCommand == null) return false;
			cCommand.PerformClick();
			return true;
		}

		private bool TakesLostKeys()
		{
			if (cKeyForm == null || !cKeyForm.Visible || !cKeyForm.Enabled) return false;
			if (Form.ActiveForm != null && Form.ActiveForm != cKeyForm) return false;
			foreach (Form cForm in Application.OpenForms)
			{
				if (cForm != cKeyForm && cForm.Modal) return false;
			}
			return true;
		}

		/// <summary>
		/// After Escape from a drop-down Mono keeps the bar in keyboard menu mode and hands keys
		/// here instead of to the form, so shortcuts are looked up here as well.
		/// </summary>
		private class ShortcutStrip : MenuStrip
		{
			private MenuControl cOwner;

			public ShortcutStrip(MenuControl owner)
			{
				cOwner = owner;
			}

			protected override bool ProcessCmdKey(ref Message m, Keys keyData)
			{
				MenuCommand cCommand = Find(cOwner.cCommands, (Shortcut)keyData);
				if (cCommand == null) return base.ProcessCmdKey(ref m, keyData);
				foreach (ToolStripItem cItem in Items)
				{
					if (cItem.Selected)
					{
						ProcessDialogKey(Keys.Escape);
						break;
					}
				}
				cCommand.PerformClick();
				return true;
			}
		}

		private void OnFormKeyDown(object sender, KeyEventArgs e)
		{
			MenuCommand cCommand = Find(cCommands, (Shortcut)e.KeyData);
			if (cCommand == null) return;
			e.Handled = true;
			e.SuppressKeyPress = true;
			cCommand.PerformClick();
		}

		/// <summary>
		/// First enabled, visible command with this shortcut, searched through enabled, visible
		/// submenus only.
		/// </summary>
		private static MenuCommand Find(MenuCommands cSource, Shortcut eShortcut)
		{
			if (eShortcut == Shortcut.None) return null;
			foreach (MenuCommand cCommand in cSource)
			{
				if (!cCommand.Enabled || !cCommand.Visible) continue;
				if (cCommand.Shortcut == eShortcut) return cCommand;
				MenuCommand cFound = Find(cCommand.MenuCommands, eShortcut);
				if (cFound != null) return cFound;
			}
			return null;
		}
	}
}
