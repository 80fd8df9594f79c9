using System;
using System.Windows.Forms;
using BelneVel;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement
{
	/// <summary>
	/// Base state
	/// </summary>
	public abstract class State : IStateInterface
	{
		#region Member Variables

		/// <summary>
		/// the measurement control
		///	all states have access to this
		///		using it to set visibility, new language, etc...
		/// </summary>
		protected Measurement measCtrl;
		/// <summary>
		/// the relevant information for measuring
		/// </summary>
		protected MeasuredData measuredData;

		/// <summary>
		/// the To Do string to be displayed
		/// </summary>
		protected string strToDo;
		
		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// Both fields stay null with this constructor. MeasPoints and the error pages use them, so
		/// such a state must not reach those calls.
		/// </summary>
		public State()
		{
			measCtrl = null;
			measuredData = null;
		}
		
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="measCtrl">the interface to the Measurement Technology</param>
		public State(Measurement measCtrl, MeasuredData measuredData)
		{
			this.measCtrl = measCtrl;
			this.measuredData = measuredData;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Assigns a string to the To Do Property
		/// </summary>
		public string ToDoString
		{
			set
			{
				strToDo = value;
			}
		}

		#endregion

		#region IStates

		#region Abstract Methods

		/// <summary>
		/// Each class must implement how to show a page
		/// </summary>
		public abstract void ShowPage();

		/// <summary>
		/// Each class must implement an update method for when the language is changed dynamically
		/// </summary>
		public abstract void NewLanguage();

		/// <summary>
		/// Each page must implement a method for setting this the focus on this page
		/// </summary>
		public abstract void SetFocus();

		/// <summary>
		/// Shows or hides the current page
		/// </summary>
		/// <param name="bIsVisible">iff true, then show the current page</param>
		public abstract void Visible(bool bIsVisible);

		/// <summary>
		/// performs what a soft key outside of points measurement does
		/// </summary>
		/// <returns>Iff true, a new state is about to take place</returns>
		public abstract bool Measure();
		
		/// <summary>
		/// Each class must implement a return state
		/// </summary>
		/// <returns>the State to return to</returns>
		public abstract IStateInterface Return();
	
		/// <summary>
		/// Each class must implement a cancel state
		/// </summary>
		public abstract void Cancel();

		#endregion	

		#region Methods

		/// <summary>
		/// returns the state string for the bottom of the soft key bar
		/// </summary>
		/// <returns>the state string for the bottom of the soft key bar</returns>
		public string GetStateSKBar()
		{
			return OnGetStateSKBar();
		}

		/// <summary>
		/// Generic method for returning the ToDo and Soft Key Bar states
		/// </summary>
		/// <returns>the ToDo and Soft Key Bar</returns>
		protected virtual string OnGetStateSKBar()
		{
			// Subclasses that need other soft keys override this. GetStateSKBar always routes
			// through it.
			return Measurement.SK_BACK_CONTINUE_CANCEL;
		}

		/// <summary>
		/// inc the parameteter depending on the state
		/// </summary>
		/// <param name="bPlus"></param>
		public void IncParam(bool bPlus)
		{
			OnIncParam(bPlus);
		}

		/// <summary>
		/// returns the state see the points measurement
		/// </summary>
		/// <returns>the state to see the measured points</returns>
		public virtual IStateInterface MeasPoints()
		{
			return new StateShowPoints(measCtrl, measuredData);
		}
		
		/// <summary>
		/// Inc the parameteter depending on the state
		/// </summary>
		/// <param name="bPlus"></param>
		protected virtual void OnIncParam(bool bPlus)
		{
		}
		
		/// <summary>
		/// Needed for Init Points only
		/// </summary>
		public virtual void MoveToPoint()
		{
			return;
		}

		/// <summary>
		/// needed for Points Settings only
		/// </summary>
		public virtual void DefaultLoad()
		{
		}
		
		/// <summary>
		/// needed for Tolerance Settings only
		/// </summary>
		public virtual void DefaultTolerances()
		{
		}

		/// <summary>
		/// needed for in position only
		/// </summary>
		public virtual void SetIPOTCP()
		{
		}

		/// <summary>
		/// Needed for in position only
		/// </summary>
		public virtual void SetIPOBase()
		{
		}
		
		public virtual void ChangeName()
		{
		}
		
		/// <summary>
		/// Needed for Initial Points only
		/// </summary>
		/// <returns>the state after canceling a modified point</returns>
		public virtual IStateInterface CancelSpecial()
		{
			// Null means there is no special cancel state. Only states that override this return
			// one.
			return null;
		}

		/// <summary>
		/// Sets the IPO mode to either BASE or TCP
		/// </summary>
		/// <param name="eIPO">the IPO mode to use</param>
		protected void SetIpoMode(IPOMODE eIPO)
		{
			// Like the other setters below, a failed write is reported through MessageHelper and
			// then swallowed, so the caller cannot tell whether the controller changed.
			try
			{	
				// Any value other than BASE selects #TCP.
				if (eIPO == IPOMODE.BASE)
				{
					Measurement.Robot.KRLVariables["$IPO_MODE"].RawValue = "#BASE";
				}
				else
				{
					Measurement.Robot.KRLVariables["$IPO_MODE"].RawValue = "#TCP";
				}
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// Sets the tool to the specified value, ex Tool_DATA[1]
		/// </summary>
		/// <param name="strTool">the formatted tool, ex Tool_DATA[1]</param>
		protected void SetTool(string strTool)
		{
			try
			{
				// The string is written raw, so it must be a KRL expression such as Tool_DATA[1]
				// and not a bare number.
				Measurement.Robot.KRLVariables["$TOOL"].RawValue = strTool;
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// sets the $ACT_TOOL variable
		/// </summary>
		/// <param name="nNum">the value to assign</param>
		protected void SetActTool(int nNum)
		{
			try
			{
				Measurement.Robot.KRLVariables["$ACT_TOOL"].RawValue = nNum;
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// Sets the base to the specified value, ex Base_DATA[1]
		/// </summary>
		/// <param name="strBase">the formatted base, ex Base_DATA[1]</param>
		protected void SetBase(string strBase)
		{
			try
			{
				Measurement.Robot.KRLVariables["$BASE"].RawValue = strBase;
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// Sets the $ACT_BASE to the specified value
		/// </summary>
		/// <param name="nNum">the value to assign to $ACT_BASE</param>
		protected void SetActBase(int nNum)
		{
			try
			{
				Measurement.Robot.KRLVariables["$ACT_BASE"].RawValue = nNum;
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// Sets global variables $LOAD.M, $LOAD.CM, $LOAD.J to specified values
		/// </summary>
		/// <param name="nTool"></param>
		protected void SetToolLoad(int nTool)
		{
			try
			{
				// For nTool = 2 this gives "LOAD_DATA[2].M". The $LOAD fields receive variable
				// names for the controller to resolve, not numbers.
				string strMass = string.Format("LOAD_DATA[{0}].M", nTool);
				double dMass = Measurement.Robot.KRLVariables[strMass].ConvertToDouble(true);
				// A mass of -1 marks undefined load data, so the controller default load variables
				// are used instead.
				if (dMass == -1)
				{
					Measurement.Robot.KRLVariables["$LOAD.M"].RawValue = "$DEF_L_M";
					Measurement.Robot.KRLVariables["$LOAD.CM"].RawValue = "$DEF_L_CM";
					Measurement.Robot.KRLVariables["$LOAD.J"].RawValue = "$DEF_L_J";
				}
				else
				{
					string strCentreOfMass = string.Format("LOAD_DATA[{0}].CM", nTool);
					string strJ = string.Format("LOAD_DATA[{0}].J", nTool);

					// The writes run in the order M, CM, J. If one fails, the ones before it stay
					// changed.
					Measurement.Robot.KRLVariables["$LOAD.M"].RawValue = strMass;
					Measurement.Robot.KRLVariables["$LOAD.CM"].RawValue = strCentreOfMass;
					Measurement.Robot.KRLVariables["$LOAD.J"].RawValue = strJ;
				}
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// Sets global variables $LOAD_A1, $LOAD_A2, $LOAD_A3 to specified values
		/// </summary>
		protected void SetAxisLoad()
		{
			try
			{
				// Only axes 1 to 3 get a load. One exception ends the loop, and the remaining axes
				// keep their old values.
				for (int nAxis = 1; nAxis <= 3; ++nAxis)
				{
					string strMass = string.Format("$LOAD_A{0}.M", nAxis);
					string strCentreOfMass = string.Format("$LOAD_A{0}.CM", nAxis);
					string strJ = string.Format("$LOAD_A{0}.J", nAxis);
					string strAxisMass = string.Format("LOAD_A{0}_DATA.M", nAxis);
					double dMass = Measurement.Robot.KRLVariables[strAxisMass].ConvertToDouble(true);
					if (dMass == -1) 
					{
						// Undefined data on axis 3 falls back to the $DEF_LA3_* defaults, while
						// axes 1 and 2 are zeroed. For nAxis = 3 the mass becomes "$DEF_LA3_M".
						if (nAxis == 3)
						{
							string strDefaultMass  = string.Format("$DEF_LA{0}_M", nAxis);
							string strDefaultCentreOfMass  = string.Format("$DEF_LA{0}_CM", nAxis);
							string strDefaultJ = string.Format("$DEF_LA{0}_J", nAxis);

							Measurement.Robot.KRLVariables[strMass].RawValue = strDefaultMass;
							Measurement.Robot.KRLVariables[strCentreOfMass].RawValue = strDefaultCentreOfMass;
							Measurement.Robot.KRLVariables[strJ].RawValue = strDefaultJ;
						}
						else
						{
							Measurement.Robot.KRLVariables[strMass].RawValue = "0.0";
							Measurement.Robot.KRLVariables[strCentreOfMass].RawValue = "{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}";
							Measurement.Robot.KRLVariables[strJ].RawValue = "{X 0.0,Y 0.0,Z 0.0}";
						}
					}
					else
					{
						string strAxisCentreOfMass = string.Format("LOAD_A{0}_DATA.CM", nAxis);
						string strAxisJ = string.Format("LOAD_A{0}_DATA.J", nAxis);

						// For nAxis = 1, $LOAD_A1.M receives the name "LOAD_A1_DATA.M", not its
						// value.
						Measurement.Robot.KRLVariables[strMass].RawValue = strAxisMass;
						Measurement.Robot.KRLVariables[strCentreOfMass].RawValue = strAxisCentreOfMass;
						Measurement.Robot.KRLVariables[strJ].RawValue = strAxisJ;
					}
				}
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}
		
		/// <summary>
		/// Gets the current pos act axis angles
		/// </summary>
		/// <returns>the current pos act axis angles</returns>
		protected string GetPosAct()
		{
			try
			{
				return Measurement.Robot.KRLVariables["$POS_ACT"].ConvertToString(true);
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
			
			// Null means the read failed, and the error has already been reported. Callers must
			// check for null.
			return null;
		}
		
		/// <summary>
		/// Gets the BASE_C XYZABC coordinate
		/// </summary>
		/// <returns>the BASE_C XYZABC coordinate</returns>
		protected string GetBaseC()
		{
			try
			{
				return Measurement.Robot.KRLVariables["$BASE_C"].ConvertToString(true);
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}

			// Null means the read failed and has been reported.
			return null;
		}
		
		/// <summary>
		/// Gets the ROBROOT_C XYZABC coordinate
		/// </summary>
		/// <returns>the ROBROOT_C XYZABC coordinate</returns>
		protected string GetRobRootC()
		{
			try
			{
				return Measurement.Robot.KRLVariables["$ROBROOT_C"].ConvertToString(true);
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}

			// Null means the read failed and has been reported.
			return null;
		}

		#endregion

		#endregion
	}
}
