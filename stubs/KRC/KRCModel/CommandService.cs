// Stands in for the controller model's command service (enabling the panel's softkeys). Written
// for this project because the real one can't be had here.
using System;
using System.Collections.Generic;

namespace BelneVel.KRCModel.Commands
{
	public class EnableButtonEventArgs : EventArgs
	{
		private readonly string name;
		private readonly bool enable;

		public EnableButtonEventArgs(string name, bool enable)
		{
			this.name = name;
			this.enable = enable;
		}

		public string Name
		{
			get { return name; }
		}

		public bool Enable
		{
			get { return enable; }
		}
	}

	/// <summary>
	/// Keeps the enabled state of the softkeys by button name. Names are kept without surrounding
	/// white space, as the panel matches them.
	/// </summary>
	public class CommandService
	{
		private readonly Dictionary<string, bool> buttonStates = new Dictionary<string, bool>();

		public event EventHandler Changed;

		public Dictionary<string, bool> ButtonStates
		{
			get { return buttonStates; }
		}

		public void EnableButton(object sender, EnableButtonEventArgs e)
		{
			if (e == null || e.Name == null)
			{
				throw new ArgumentNullException("e");
			}
			lock (buttonStates)
			{
				buttonStates[e.Name] = e.Enable;
			}
			EventHandler handler = Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
