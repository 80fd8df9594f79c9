// Stands in for the controller model that the operator panel hands to its plug-ins. Written for
// this project because the real one can't be had here.
using System;
using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.LogBook;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Robot;

namespace BelneVel.KRCModel
{
	/// <summary>
	/// The model the start program and the tests connect a plug-in to. It serves the robot given
	/// to it and keeps messages, logbook entries and button states in lists the host reads.
	/// </summary>
	public class StandInModel : IKRCModel
	{
		private readonly IRobot robot;
		private readonly LanguageService language = new LanguageService();
		private readonly MessageService messages = new MessageService();
		private readonly LogBookService logBook = new LogBookService();
		private readonly CommandService commands = new CommandService();

		public StandInModel(IRobot robot)
		{
			this.robot = robot;
			UserMode = KRCModelUserMode.OPERATOR;
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == null)
			{
				return null;
			}
			if (serviceType == typeof(IRobot) || serviceType.IsInstanceOfType(robot))
			{
				return robot;
			}
			if (serviceType.IsInstanceOfType(this))
			{
				return this;
			}
			return null;
		}

		public LanguageService Language
		{
			get { return language; }
		}

		public MessageService Messages
		{
			get { return messages; }
		}

		public LogBookService LogBook
		{
			get { return logBook; }
		}

		public CommandService Commands
		{
			get { return commands; }
		}

		/// <summary>
		/// The user group logged on at the panel; OPERATOR at start.
		/// </summary>
		public KRCModelUserMode UserMode { get; set; }
	}
}
