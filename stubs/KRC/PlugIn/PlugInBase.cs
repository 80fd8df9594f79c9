// Stands in for the operator panel's plug-in interface: the base control of a plug-in and the
// display data the panel reads from it. Written for this project because the real one can't be
// had here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.KRCModel;
using BelneVel.KRCModel.KeyBar;

namespace BelneVel.PlugIn
{
	/// <summary>
	/// What the panel shows for a plug-in besides its own control: the parameter keys.
	/// </summary>
	public class PlugInDisplay
	{
		/// <summary>
		/// Number of parameter keys on the panel.
		/// </summary>
		public const int ParamKeyCount = 5;

		private readonly ParamKeyButton[] paramKeyBar = new ParamKeyButton[ParamKeyCount];

		/// <summary>
		/// The parameter keys; a plug-in puts a ParamKeyButton into the slot it uses.
		/// </summary>
		public ParamKeyButton[] ParamKeyBar
		{
			get { return paramKeyBar; }
		}
	}

	/// <summary>
	/// Base control of a panel plug-in. The panel (here: the start program or a test) connects it
	/// to the controller model, starts it with Show, sends softkeys through the command map and
	/// Enter/Cancel through Accept and Cancel.
	/// </summary>
	public class PlugInBase : UserControl
	{
		/// <summary>
		/// The controller model, set by Connect.
		/// </summary>
		protected IKRCModel krcModel;

		/// <summary>
		/// The display data the panel reads (parameter keys).
		/// </summary>
		protected PlugInDisplay thisPlugInDisplay = new PlugInDisplay();

		private readonly Dictionary<short, CommandItem.CommandDelegate> commandMap =
			new Dictionary<short, CommandItem.CommandDelegate>();
		private readonly DispMode displayMode;
		private readonly CmdBarMode commandBarMode;
		private string softKeyBarName = "";
		private Size preferedSize;
		private bool isClosed;

		public PlugInBase() : this(DispMode.Normal, CmdBarMode.DEFAULT)
		{
		}

		public PlugInBase(DispMode dispMode, CmdBarMode cmdMode)
		{
			displayMode = dispMode;
			commandBarMode = cmdMode;
		}

		#region Host side

		/// <summary>
		/// Raised when the plug-in names another softkey bar.
		/// </summary>
		public event EventHandler SoftKeyBarChanged;

		/// <summary>
		/// Raised when the base Show runs.
		/// </summary>
		public event EventHandler ShowCalled;

		/// <summary>
		/// Raised when the base OnCancel closes the plug-in.
		/// </summary>
		public event EventHandler Closed;

		public PlugInDisplay PlugInDisplay
		{
			get { return thisPlugInDisplay; }
		}

		public DispMode DisplayMode
		{
			get { return displayMode; }
		}

		public CmdBarMode CommandBarMode
		{
			get { return commandBarMode; }
		}

		/// <summary>
		/// Name of the softkey bar last set with SetSoftKeyBar, "" before that.
		/// </summary>
		public string SoftKeyBarName
		{
			get { return softKeyBarName; }
		}

		public Size PreferedSize
		{
			get { return preferedSize; }
		}

		/// <summary>
		/// True after the base OnCancel, false again after the base Show.
		/// </summary>
		public bool IsClosed
		{
			get { return isClosed; }
		}

		/// <summary>
		/// Hands the controller model to the plug-in, then lets it connect and load its texts.
		/// </summary>
		public void Connect(IKRCModel model)
		{
			krcModel = model;
			OnConnection();
			OnNewLanguage();
		}

		/// <summary>
		/// Sends a softkey: calls the handler registered for the id with null arguments.
		/// Returns false when the command map has no entry for it.
		/// </summary>
		public bool RunCommand(short id)
		{
			CommandItem.CommandDelegate handler;
			if (!commandMap.TryGetValue(id, out handler))
			{
				return false;
			}
			handler(null);
			return true;
		}

		/// <summary>
		/// The Enter key of the panel, delivered through the control's key handling: a plug-in may
		/// take Return in ProcessDialogKey; an unhandled Return becomes OnAccept.
		/// </summary>
		public void Accept()
		{
			ProcessDialogKey(Keys.Return);
		}

		/// <summary>
		/// The Cancel key of the panel.
		/// </summary>
		public void Cancel()
		{
			OnCancel();
		}

		#endregion

		#region Plug-in side

		/// <summary>
		/// Starts the plug-in; the parameters come from the menu entry that started it.
		/// </summary>
		public virtual void Show(object[] parameter)
		{
			isClosed = false;
			Visible = true;
			EventHandler handler = ShowCalled;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Registers the softkey handlers. A later call replaces the whole map.
		/// </summary>
		protected void SetCommandMap(CommandItem[] items)
		{
			commandMap.Clear();
			if (items == null)
			{
				return;
			}
			foreach (CommandItem item in items)
			{
				commandMap[item.Id] = item.Handler;
			}
		}

		protected void SetSoftKeyBar(string name)
		{
			softKeyBarName = name ?? "";
			EventHandler handler = SoftKeyBarChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Records the size the plug-in wants; with applyNow the control takes it at once.
		/// </summary>
		protected void SetPreferedSize(Size size, bool applyNow)
		{
			preferedSize = size;
			if (applyNow)
			{
				Size = size;
			}
		}

		protected virtual void OnConnection()
		{
		}

		protected virtual void OnNewLanguage()
		{
		}

		protected virtual void OnAccept()
		{
		}

		/// <summary>
		/// Return, not taken by the plug-in, is the panel's Enter.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Return)
			{
				OnAccept();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Closes the plug-in.
		/// </summary>
		protected virtual void OnCancel()
		{
			isClosed = true;
			EventHandler handler = Closed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}
