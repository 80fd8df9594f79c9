// Stand-in for the operator panel that hosts the measurement plug-in: the plug-in area, the
// softkey bar the plug-in names, the parameter key, Enter, the message window with dialog answers,
// the logbook, a box to set or read a controller variable and a box to start another menu key.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BelneVel.KRCModel;
using BelneVel.KRCModel.LogBook;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Robot;
using BelneVel.Measurement;

namespace StartProgram
{
	/// <summary>
	/// One softkey of a bar as src/SoftKeyBars.txt lists it.
	/// </summary>
	public class SoftKey
	{
		public short Id;
		public string ButtonName;
		public string Label;
	}

	public class MainWindow : Form
	{
		private const short CancelId = 3;

		private readonly StandInRobot robot;
		private readonly StandInModel model;
		private readonly Measurement measurement = new Measurement();
		private readonly Dictionary<string, List<SoftKey>> bars;

		private readonly Panel plugInArea = new Panel();
		private readonly FlowLayoutPanel softKeyBar = new FlowLayoutPanel();
		private readonly Label status = new Label();
		private readonly Label paramKey = new Label();
		private readonly Button paramMinus = new Button();
		private readonly Button paramPlus = new Button();
		private readonly ListBox messages = new ListBox();
		private readonly FlowLayoutPanel answers = new FlowLayoutPanel();
		private readonly ListBox logBook = new ListBox();
		private readonly TextBox variable = new TextBox();
		private readonly Label variableValue = new Label();
		private readonly TextBox menuKey = new TextBox();
		private readonly ComboBox userGroup = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly Timer refresh = new Timer { Interval = 250 };
		private string startedKey;

		public MainWindow(string key)
		{
			Text = "Measurement plug-in";
			ClientSize = new Size(960, 560);
			bars = LoadSoftKeyBars(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoftKeyBars.txt"));

			FlowLayoutPanel left = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, Dock = DockStyle.Fill, AutoScroll = true };
			plugInArea.BorderStyle = BorderStyle.FixedSingle;
			softKeyBar.AutoSize = true;
			softKeyBar.MaximumSize = new Size(520, 0);
			left.Controls.Add(plugInArea);
			left.Controls.Add(softKeyBar);

			FlowLayoutPanel side = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, Dock = DockStyle.Right, Width = 420, AutoScroll = true };
			status.AutoSize = true;
			side.Controls.Add(status);
			side.Controls.Add(Row(paramKey, paramMinus, paramPlus, NewButton("Enter", delegate { Run(measurement.Accept); })));
			paramKey.Width = 220;
			paramMinus.Text = "-";
			paramPlus.Text = "+";
			paramMinus.Width = paramPlus.Width = 30;
			paramMinus.Click += delegate { Run(delegate { StepParamKey(false); }); };
			paramPlus.Click += delegate { Run(delegate { StepParamKey(true); }); };
			side.Controls.Add(new Label { Text = "Messages (select a dialog to answer it)", AutoSize = true });
			messages.Size = new Size(400, 110);
			messages.SelectedIndexChanged += delegate { ShowAnswers(); };
			side.Controls.Add(messages);
			answers.AutoSize = true;
			side.Controls.Add(answers);
			side.Controls.Add(new Label { Text = "Logbook", AutoSize = true });
			logBook.Size = new Size(400, 110);
			side.Controls.Add(logBook);
			side.Controls.Add(new Label { Text = "Controller variable: NAME=VALUE sets it, NAME reads it", AutoSize = true });
			variable.Width = 320;
			variable.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Return) SetOrGetVariable(); };
			side.Controls.Add(Row(variable, NewButton("Set/Get", delegate { SetOrGetVariable(); })));
			variableValue.AutoSize = true;
			variableValue.MaximumSize = new Size(400, 0);
			side.Controls.Add(variableValue);
			side.Controls.Add(new Label { Text = "Menu key", AutoSize = true });
			menuKey.Text = key;
			side.Controls.Add(Row(menuKey, NewButton("Start", delegate { Start(menuKey.Text); })));
			side.Controls.Add(new Label { Text = "User group (the plug-in reads it when a menu key starts)", AutoSize = true });
			userGroup.DataSource = Enum.GetValues(typeof(KRCModelUserMode));
			side.Controls.Add(userGroup);

			Controls.Add(left);
			Controls.Add(side);

			robot = StandInRobot.Load();
			model = new StandInModel(robot);
			userGroup.SelectedIndexChanged += delegate { model.UserMode = (KRCModelUserMode)userGroup.SelectedItem; };
			plugInArea.Controls.Add(measurement);
			measurement.Connect(model);
			measurement.SoftKeyBarChanged += delegate { OnUi(ShowSoftKeyBar); };
			// A method names its bar before Show reopens a closed plug-in, so the bar is shown again then,
			// with the menu key (a finish softkey may start the next method after the plug-in closed).
			measurement.ShowCalled += delegate { OnUi(delegate { status.Text = "Menu key " + startedKey; ShowSoftKeyBar(); }); };
			measurement.Closed += delegate { OnUi(ShowClosed); };
			model.Commands.Changed += delegate { OnUi(ShowButtonStates); };
			model.Messages.Changed += delegate { OnUi(ShowMessages); };
			model.LogBook.Changed += delegate { OnUi(ShowLogBook); };
			// The pages show the value labels only of boxes that are visible when they are built.
			Shown += delegate { Start(key); };
			// The plug-in sets its parameter key and size also on focus changes, without an event.
			refresh.Tick += delegate { ShowPlugInState(); };
			refresh.Start();
		}

		private static FlowLayoutPanel Row(params Control[] controls)
		{
			FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
			row.Controls.AddRange(controls);
			return row;
		}

		private static Button NewButton(string text, EventHandler click)
		{
			Button button = new Button { Text = text, AutoSize = true };
			button.Click += click;
			return button;
		}

		/// <summary>
		/// Reads the bars: "[name] SK_CONSTANT" starts a bar, "id BUTTON_NAME label" is a softkey.
		/// </summary>
		public static Dictionary<string, List<SoftKey>> LoadSoftKeyBars(string path)
		{
			Dictionary<string, List<SoftKey>> result = new Dictionary<string, List<SoftKey>>();
			List<SoftKey> bar = null;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				if (line.StartsWith("["))
				{
					bar = new List<SoftKey>();
					result[line.Substring(1, line.IndexOf(']') - 1)] = bar;
					continue;
				}
				string[] parts = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
				bar.Add(new SoftKey { Id = short.Parse(parts[0]), ButtonName = parts[1], Label = parts[2].Trim() });
			}
			return result;
		}

		/// <summary>
		/// Model events may come from a worker thread of the plug-in.
		/// </summary>
		private void OnUi(Action action)
		{
			if (InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}

		/// <summary>
		/// Runs an operator action; an exception from the plug-in is shown, not thrown.
		/// </summary>
		private void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				status.Text = "Exception: " + e.Message;
				Console.WriteLine(e);
			}
			ShowPlugInState();
		}

		private void Start(string key)
		{
			// The ShowCalled handler shows the key in the status line.
			startedKey = key;
			// The panel shows the plug-in's area before it starts the job (see the Shown handler).
			measurement.Visible = true;
			Run(delegate { measurement.Show(new object[] { key }); });
			// The job names its bar before Show opens the plug-in again.
			ShowSoftKeyBar();
		}

		private void Press(SoftKey key)
		{
			Run(delegate
			{
				if (key.Id == CancelId)
					measurement.Cancel();
				else if (!measurement.RunCommand(key.Id))
					status.Text = "No command " + key.Id + " in the plug-in's command map";
			});
		}

		private void StepParamKey(bool plus)
		{
			if (measurement.PlugInDisplay.ParamKeyBar[4] != null)
				measurement.PlugInDisplay.ParamKeyBar[4].PerformIncrement(plus);
		}

		private void ShowPlugInState()
		{
			if (!measurement.PreferedSize.IsEmpty)
				plugInArea.Size = measurement.PreferedSize + new Size(2, 2);
			var key = measurement.PlugInDisplay.ParamKeyBar[4];
			bool on = key != null && key.Enabled;
			paramKey.Text = key == null ? "(no parameter key)" : key.Text + " " + key.Value;
			paramMinus.Enabled = on;
			paramPlus.Enabled = on;
		}

		private void ShowSoftKeyBar()
		{
			softKeyBar.Controls.Clear();
			List<SoftKey> bar;
			if (measurement.IsClosed || !bars.TryGetValue(measurement.SoftKeyBarName, out bar))
			{
				if (!measurement.IsClosed && measurement.SoftKeyBarName != "")
					status.Text = "Unknown softkey bar " + measurement.SoftKeyBarName;
				return;
			}
			foreach (SoftKey key in bar)
			{
				SoftKey pressed = key;
				Button button = NewButton(key.Label, delegate { Press(pressed); });
				button.Tag = key;
				softKeyBar.Controls.Add(button);
			}
			ShowButtonStates();
		}

		private void ShowButtonStates()
		{
			lock (model.Commands.ButtonStates)
			{
				foreach (Control button in softKeyBar.Controls)
				{
					bool enabled;
					button.Enabled = !model.Commands.ButtonStates.TryGetValue(((SoftKey)button.Tag).ButtonName, out enabled) || enabled;
				}
			}
		}

		private void ShowClosed()
		{
			measurement.Visible = false;
			softKeyBar.Controls.Clear();
			status.Text = "Plug-in closed";
		}

		private void ShowMessages()
		{
			messages.Items.Clear();
			lock (model.Messages.Items)
			{
				foreach (MessageData message in model.Messages.Items)
					messages.Items.Add(message);
			}
			ShowAnswers();
		}

		private void ShowAnswers()
		{
			answers.Controls.Clear();
			DialogData dialog = messages.SelectedItem as DialogData;
			if (dialog == null || dialog.Answer != DialogData.NotAnswered)
				return;
			for (int i = 0; i < dialog.Answers.Length; i++)
			{
				int index = i;
				if (dialog.Answers[i].Length > 0)
					answers.Controls.Add(NewButton(dialog.Answers[i], delegate { Run(delegate { dialog.AnswerWith(index); }); ShowAnswers(); FocusPlugIn(); }));
			}
		}

		/// <summary>
		/// As the panel does after a dialog answer: the focus goes back to the plug-in's page on show.
		/// </summary>
		private void FocusPlugIn()
		{
			foreach (Control page in measurement.Controls)
				if (page.Visible)
				{
					page.Focus();
					return;
				}
		}

		private void ShowLogBook()
		{
			logBook.Items.Clear();
			lock (model.LogBook.Entries)
			{
				foreach (LogData entry in model.LogBook.Entries)
					logBook.Items.Add(entry);
			}
		}

		private void SetOrGetVariable()
		{
			string text = variable.Text.Trim();
			int equals = text.IndexOf('=');
			string name = (equals < 0 ? text : text.Substring(0, equals)).Trim();
			try
			{
				if (equals >= 0)
					robot.SetVariable(name, text.Substring(equals + 1).Trim());
				variableValue.Text = name + " = " + robot.GetVariable(name);
			}
			catch (Exception e)
			{
				variableValue.Text = name + ": " + e.Message;
			}
		}
	}
}
