// Stands in for the controller model's logbook service. Written for this project because the
// real one can't be had here.
using System;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.KRCModel.LogBook
{
	/// <summary>
	/// One logbook entry: where it comes from, its text key and parameters.
	/// </summary>
	public class LogData
	{
		public enum LogClasses
		{
			Event = 0,
			Error = 1
		}

		public enum LogTypes
		{
			Log = 0,
			Trace = 1
		}

		private readonly LogClasses logClass;
		private readonly LogTypes logType;
		private readonly string source;
		private readonly uint id;
		private readonly string module;
		private readonly string key;
		private readonly string text;
		private readonly string[] parameters;
		private readonly bool[] parameterIsKey;
		private readonly string extraKey;
		private readonly string extraText;
		private readonly DateTime time;

		public LogData(LogClasses logClass, LogTypes logType, string source, uint id, string module, string key,
			string text, string[] parameters, bool[] parameterIsKey, string extraKey, string extraText, DateTime time)
		{
			this.logClass = logClass;
			this.logType = logType;
			this.source = source ?? "";
			this.id = id;
			this.module = module ?? "";
			this.key = key ?? "";
			this.text = text ?? "";
			this.parameters = parameters ?? new string[0];
			this.parameterIsKey = parameterIsKey ?? new bool[this.parameters.Length];
			this.extraKey = extraKey ?? "";
			this.extraText = extraText ?? "";
			this.time = time;
		}

		public LogClasses LogClass
		{
			get { return logClass; }
		}

		public LogTypes LogType
		{
			get { return logType; }
		}

		public string Source
		{
			get { return source; }
		}

		public uint Id
		{
			get { return id; }
		}

		public string Module
		{
			get { return module; }
		}

		public string Key
		{
			get { return key; }
		}

		public string Text
		{
			get { return text; }
		}

		public string[] Parameters
		{
			get { return parameters; }
		}

		/// <summary>
		/// For each parameter: true when it is a text key, not literal text.
		/// </summary>
		public bool[] ParameterIsKey
		{
			get { return parameterIsKey; }
		}

		public string ExtraKey
		{
			get { return extraKey; }
		}

		public string ExtraText
		{
			get { return extraText; }
		}

		public DateTime Time
		{
			get { return time; }
		}

		/// <summary>
		/// Source, id, key and parameters in one line.
		/// </summary>
		public override string ToString()
		{
			StringBuilder line = new StringBuilder();
			line.Append("LOG ").Append(source).Append(' ').Append(id).Append(' ').Append(key);
			if (parameters.Length > 0)
			{
				line.Append(": ").Append(String.Join(", ", parameters));
			}
			return line.ToString();
		}
	}

	/// <summary>
	/// The logbook: keeps the entries in order and writes each one as a line to the console.
	/// </summary>
	public class LogBookService
	{
		private readonly List<LogData> entries = new List<LogData>();

		public event EventHandler Changed;

		public List<LogData> Entries
		{
			get { return entries; }
		}

		public LogData CreateLog(LogData.LogClasses logClass, LogData.LogTypes logType, string source, uint id,
			string module, string key, string text, string[] parameters, bool[] parameterIsKey,
			string extraKey, string extraText, DateTime time)
		{
			return new LogData(logClass, logType, source, id, module, key, text, parameters, parameterIsKey,
				extraKey, extraText, time);
		}

		public void Add(LogData entry)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}
			lock (entries)
			{
				entries.Add(entry);
			}
			Console.WriteLine(entry.ToString());
			EventHandler handler = Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
