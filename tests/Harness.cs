using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelneVel.KRCModel;
using BelneVel.KRCModel.LogBook;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Robot;
using BelneVel.PlugIn;
using Xunit;
using Plugin = BelneVel.Measurement.Measurement;

// Windows Forms runs on one thread at a time here: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Drives the plug-in as the panel does: the real Measurement control on a shown form, connected
	/// to the stand-in model with a fresh robot from its variable file and a fresh settings folder;
	/// softkeys go through the command map the plug-in registered, Cancel and Enter as the panel
	/// sends them.
	/// </summary>
	public sealed class Harness : IDisposable
	{
		public readonly Plugin Measurement;
		public readonly StandInRobot Robot;
		public readonly StandInModel Model;
		public readonly string ConfigDir;
		private readonly Form form;

		public Harness(string key = null)
		{
			ConfigDir = Path.Combine(Path.GetTempPath(), "MeasurementTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(ConfigDir);
			Environment.SetEnvironmentVariable(UserConfigSerializer.DirectoryVariable, ConfigDir);
			Robot = StandInRobot.Load();
			Model = new StandInModel(Robot);
			Measurement = new Plugin();
			form = new Form { ShowInTaskbar = false, Width = 700, Height = 500 };
			form.Controls.Add(Measurement);
			form.Show();
			Measurement.Connect(Model);
			if (key != null)
				Show(key);
		}

		public void Show(string key)
		{
			Measurement.Show(new object[] { key });
		}

		/// <summary>
		/// A softkey of the bar; Cancel is the panel's cancel. Fails when the plug-in has no command
		/// for the key.
		/// </summary>
		public void Press(Plugin.Sk sk)
		{
			if (sk == Plugin.Sk.Cancel)
				Measurement.Cancel();
			else
				Assert.True(Measurement.RunCommand((short)sk), "no command " + sk + " in the command map");
		}

		public void Enter()
		{
			Measurement.Accept();
		}

		public void ParamKey(bool plus)
		{
			Measurement.PlugInDisplay.ParamKeyBar[4].PerformIncrement(plus);
		}

		public void SetVar(string name, string value)
		{
			Robot.SetVariable(name, value);
		}

		/// <summary>
		/// The variable in KRL notation.
		/// </summary>
		public string Get(string name)
		{
			return Robot.GetVariable(name);
		}

		public double Double(string name)
		{
			return Robot.KRLVariables[name].ConvertToDouble(true);
		}

		public string Bar
		{
			get { return Measurement.SoftKeyBarName; }
		}

		/// <summary>
		/// The state the plug-in last gave the button; true when it never named it.
		/// </summary>
		public bool ButtonEnabled(string name)
		{
			bool enabled;
			return !Model.Commands.ButtonStates.TryGetValue(name, out enabled) || enabled;
		}

		public List<LogData> Log
		{
			get { return Model.LogBook.Entries; }
		}

		public List<MessageData> Messages
		{
			get { return Model.Messages.Items; }
		}

		/// <summary>
		/// The last dialog still in the message window, null when there is none.
		/// </summary>
		public DialogData Dialog
		{
			get { return Messages.OfType<DialogData>().LastOrDefault(); }
		}

		/// <summary>
		/// All controls under the plug-in, depth first.
		/// </summary>
		public IEnumerable<Control> All()
		{
			return Descendants(Measurement);
		}

		private static IEnumerable<Control> Descendants(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in Descendants(child))
					yield return grandChild;
			}
		}

		/// <summary>
		/// The visible control of type T (with the name, when given) on the current screen.
		/// </summary>
		public T Find<T>(string name = null) where T : Control
		{
			T found = All().OfType<T>().FirstOrDefault(c => c.Visible && (name == null || c.Name == name));
			Assert.True(found != null, "no visible " + typeof(T).Name + " " + name + " on the screen");
			return found;
		}

		public Control Find(string name)
		{
			return Find<Control>(name);
		}

		/// <summary>
		/// Types into a field of the screen: it is selected (Enter/Leave events fire, as on a click) and gets the new text.
		/// </summary>
		public void Type(string name, string text)
		{
			Control field = Find(name);
			field.Select();
			field.Text = text;
		}

		public void Dispose()
		{
			form.Close();
			form.Dispose();
			Environment.SetEnvironmentVariable(UserConfigSerializer.DirectoryVariable, null);
			try
			{
				Directory.Delete(ConfigDir, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
