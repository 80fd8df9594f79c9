// Stands in for the controller model that the operator panel hands to its plug-ins: the model
// interface, the user groups and the controller's exception. Written for this project because the
// real one can't be had here.
using System;
using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.LogBook;
using BelneVel.KRCModel.Messages;

namespace BelneVel.KRCModel
{
	/// <summary>
	/// User groups of the panel, lowest first.
	/// </summary>
	public enum KRCModelUserMode
	{
		OPERATOR = 0,
		USER = 1,
		EXPERT = 2,
		ADMINISTRATOR = 3
	}

	/// <summary>
	/// The controller model: its services and the robot behind it.
	/// </summary>
	public interface IKRCModel
	{
		/// <summary>
		/// Returns the service of the given type (typeof(IRobot) gives the robot), null when the
		/// model has none.
		/// </summary>
		object GetService(Type serviceType);

		LanguageService Language { get; }

		MessageService Messages { get; }

		LogBookService LogBook { get; }

		CommandService Commands { get; }

		KRCModelUserMode UserMode { get; }
	}

	/// <summary>
	/// An error the controller reports; it carries the message to show.
	/// </summary>
	public class KRCException : Exception
	{
		private readonly MessageData messageData;

		public KRCException(MessageData messageData) : base(messageData == null ? "" : messageData.ToString())
		{
			if (messageData == null)
			{
				throw new ArgumentNullException("messageData");
			}
			this.messageData = messageData;
		}

		public MessageData MessageData
		{
			get { return messageData; }
		}
	}
}
