// Stands in for the robot controller as the controller model serves it to plug-ins: its KRL
// variables, its interpreters and its motion. Written for this project because the real one
// can't be had here.
using BelneVel.KRCModel.Robot.Interpreter;

namespace BelneVel.KRCModel.Robot
{
	public interface IRobot
	{
		/// <summary>
		/// The controller's KRL variables by name, e.g. KRLVariables["TOOL_DATA[1].X"].
		/// </summary>
		KRLVariableTable KRLVariables { get; }

		InterpreterCollection Interpreters { get; }

		MovementService Movement { get; }
	}
}
