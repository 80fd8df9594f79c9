// Stands in for the controller model's message window service (messages and dialogs). Written for
// this project because the real one can't be had here.
using System;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.KRCModel.Messages
{
	public delegate void MessageEventHandler(object sender, MessageEventArgs e);

	public class MessageEventArgs : EventArgs
	{
		private readonly int answer;

		public MessageEventArgs(int answer)
		{
			this.answer = answer;
		}

		/// <summary>
		/// Index of the answer the operator chose.
		/// </summary>
		public int Answer
		{
			get { return answer; }
		}
	}

	/// <summary>
	/// One message for the message window: where it comes from, its text key and parameters.
	/// </summary>
	public class MessageData
	{
		public enum MessageTypes
		{
			Info = 0,
			State = 1,
			Quit = 2,
			Wait = 3,
			Dialog = 4
		}

		private readonly MessageTypes type;
		private readonly string source;
		private readonly int id;
		private readonly string module;
		private readonly string key;
		private readonly string[] parameters;
		private readonly bool[] parameterIsKey;
		private readonly DateTime time;

		public MessageData(MessageTypes type, string source, int id, string module, string key,
			string[] parameters, bool[] parameterIsKey, DateTime time)
		{
			this.type = type;
			this.source = source ?? "";
			this.id = id;
			this.module = module ?? "";
			this.key = key ?? "";
			this.parameters = parameters ?? new string[0];
			this.parameterIsKey = parameterIsKey ?? new bool[this.parameters.Length];
			this.time = time;
		}

		public MessageTypes Type
		{
			get { return type; }
		}

		public string Source
		{
			get { return source; }
		}

		public int Id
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

		public DateTime Time
		{
			get { return time; }
		}

		/// <summary>
		/// Type, source, id, key and parameters in one line.
		/// </summary>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			text.Append(type).Append(' ').Append(source).Append(' ').Append(id).Append(' ').Append(key);
			if (parameters.Length > 0)
			{
				text.Append(": ").Append(String.Join(", ", parameters));
			}
			return text.ToString();
		}
	}

	/// <summary>
	/// A message the operator answers with one of its softkeys.
	/// </summary>
	public class DialogData : MessageData
	{
		public const int NotAnswered = -1;

		private readonly string[] answers;
		private MessageService owner;
		private int answer = NotAnswered;

		internal DialogData(string source, int id, string module, string key, string[] answers)
			: base(MessageTypes.Dialog, source, id, module, key, null, null, DateTime.Now)
		{
			this.answers = answers ?? new string[0];
		}

		public event MessageEventHandler Answered;

		/// <summary>
		/// Softkey texts; an empty text is an unused key.
		/// </summary>
		public string[] Answers
		{
			get { return answers; }
		}

		/// <summary>
		/// Index of the chosen softkey, NotAnswered (-1) before that.
		/// </summary>
		public int Answer
		{
			get { return answer; }
		}

		/// <summary>
		/// Host side: the operator pressed the softkey with this index.
		/// </summary>
		public void AnswerWith(int index)
		{
			if (index < 0 || index >= answers.Length || answers[index].Length == 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "The dialog has no answer with this index.");
			}
			answer = index;
			MessageEventHandler handler = Answered;
			if (handler != null)
			{
				handler(this, new MessageEventArgs(index));
			}
		}

		/// <summary>
		/// Takes the dialog out of the message window.
		/// </summary>
		public void Remove()
		{
			if (owner != null)
			{
				owner.Remove(this);
				owner = null;
			}
		}

		internal MessageService Owner
		{
			set { owner = value; }
		}
	}

	/// <summary>
	/// The message window: keeps the messages and dialogs in the order they came.
	/// </summary>
	public class MessageService
	{
		private readonly List<MessageData> items = new List<MessageData>();

		public event EventHandler Changed;

		public List<MessageData> Items
		{
			get { return items; }
		}

		public MessageData CreateMessage(MessageData.MessageTypes type, string source, int id, string module,
			string key, params string[] parameters)
		{
			return new MessageData(type, source, id, module, key, parameters, null, DateTime.Now);
		}

		public MessageData CreateMessage(MessageData.MessageTypes type, string source, int id, string module,
			string key, string[] parameters, bool[] parameterIsKey, DateTime time)
		{
			return new MessageData(type, source, id, module, key, parameters, parameterIsKey, time);
		}

		public DialogData CreateDialog(string source, int id, string module, string key, params string[] answers)
		{
			return new DialogData(source, id, module, key, answers);
		}

		public void Add(MessageData message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			DialogData dialog = message as DialogData;
			if (dialog != null)
			{
				dialog.Owner = this;
			}
			lock (items)
			{
				items.Add(message);
			}
			OnChanged();
		}

		internal void Remove(MessageData message)
		{
			bool removed;
			lock (items)
			{
				removed = items.Remove(message);
			}
			if (removed)
			{
				OnChanged();
			}
		}

		private void OnChanged()
		{
			EventHandler handler = Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
