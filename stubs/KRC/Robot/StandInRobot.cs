// Stands in for the robot controller: the robot that the controller model serves, with its KRL
// variables, interpreters and motion. Written for this project because the real one can't be had
// here.
using System;
using System.IO;
using BelneVel.KRCModel.Robot.Interpreter;

namespace BelneVel.KRCModel.Robot
{
	/// <summary>
	/// Moves the robot. The stand-in has no axes: a motion puts the target into $POS_ACT.
	/// </summary>
	public class MovementService
	{
		private readonly KRLVariableTable variables;

		internal MovementService(KRLVariableTable variables)
		{
			this.variables = variables;
		}

		/// <summary>
		/// PTP motion to a position given in KRL: an aggregate such as "{x 1,y 2,z 3,a 0,b 90,c 0}"
		/// (members not named keep their values) or a variable name. The target is taken in the
		/// current $BASE and $TOOL, as $POS_ACT is, so $POS_ACT takes it over.
		/// </summary>
		public void Ptp(string command)
		{
			if (command == null)
			{
				throw new ArgumentNullException("command");
			}
			variables.Write("$POS_ACT", command, true);
		}
	}

	/// <summary>
	/// The robot the start program and the tests give to the controller model.
	/// </summary>
	public class StandInRobot : IRobot
	{
		/// <summary>
		/// Name of the variable file beside KRC.dll.
		/// </summary>
		public const string DefaultFileName = "KrlVariables.txt";

		private readonly KRLVariableTable variables;
		private readonly InterpreterCollection interpreters = new InterpreterCollection();
		private readonly MovementService movement;

		private StandInRobot(KRLVariableTable variables)
		{
			this.variables = variables;
			movement = new MovementService(variables);
		}

		/// <summary>
		/// A robot whose variables come from the file at path; null takes KrlVariables.txt beside
		/// KRC.dll.
		/// </summary>
		public static StandInRobot Load(string path = null)
		{
			if (path == null)
			{
				string dir = Path.GetDirectoryName(typeof(StandInRobot).Assembly.Location);
				path = Path.Combine(dir, DefaultFileName);
			}
			return new StandInRobot(KRLVariableTable.Load(path));
		}

		public KRLVariableTable KRLVariables
		{
			get { return variables; }
		}

		public InterpreterCollection Interpreters
		{
			get { return interpreters; }
		}

		public MovementService Movement
		{
			get { return movement; }
		}

		/// <summary>
		/// Host side: sets a variable as a RawValue write does, value being KRL text. Unlike the
		/// plug-in, the host may also set CONST variables such as $POS_ACT or $MODE_OP, as it
		/// stands for the robot and the operator.
		/// </summary>
		public void SetVariable(string name, string value)
		{
			variables.Write(name, value, true);
		}

		/// <summary>
		/// Host side: the value in KRL notation, as RawValue reads it.
		/// </summary>
		public string GetVariable(string name)
		{
			return (string)variables[name].RawValue;
		}
	}
}
