// Stands in for the robot controller's program interpreters. Written for this project because the
// real one can't be had here.
using System.Collections.Generic;

namespace BelneVel.KRCModel.Robot.Interpreter
{
	public enum InterpreterTypes
	{
		ROBOT = 0,
		MAIN = 1
	}

	/// <summary>
	/// State of the program an interpreter runs.
	/// </summary>
	public enum ProStates
	{
		FREE = 0,
		RESET = 1,
		ACTIVE = 2,
		BREAKED = 3,
		END = 4
	}

	public interface IInterpreter
	{
		ProStates ProgramState { get; }

		void Start();

		void Stop();
	}

	/// <summary>
	/// An interpreter that keeps its program state: Start makes it ACTIVE, Stop BREAKED. The host
	/// may set the state, as an operator stops or resets the program.
	/// </summary>
	public class StandInInterpreter : IInterpreter
	{
		public StandInInterpreter(ProStates initialState)
		{
			ProgramState = initialState;
		}

		public ProStates ProgramState { get; set; }

		public void Start()
		{
			ProgramState = ProStates.ACTIVE;
		}

		public void Stop()
		{
			ProgramState = ProStates.BREAKED;
		}
	}

	/// <summary>
	/// The interpreters of the controller by type. The main (submit) interpreter runs from the
	/// start; the robot interpreter has no program selected.
	/// </summary>
	public class InterpreterCollection
	{
		private readonly Dictionary<InterpreterTypes, StandInInterpreter> interpreters =
			new Dictionary<InterpreterTypes, StandInInterpreter>();

		public InterpreterCollection()
		{
			interpreters.Add(InterpreterTypes.ROBOT, new StandInInterpreter(ProStates.FREE));
			interpreters.Add(InterpreterTypes.MAIN, new StandInInterpreter(ProStates.ACTIVE));
		}

		public StandInInterpreter this[InterpreterTypes type]
		{
			get { return interpreters[type]; }
		}
	}
}
