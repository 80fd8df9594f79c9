// To MeasurementPoints.cs
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.KRCModel;

namespace BelneVel.Measurement.Methods.MethodExtMachRoot
{
	/// <summary>
	/// Summary description for MethodExtMachRoot.
	/// </summary>
	public class MethodExtMachRoot : Method
	{
		/// <summary>
		/// Initialisiert das gesamte Methodenverhalten. Jeder Methodenstatus oder
		/// auch der Bearbeitungsstatus muss extra im einzelnen festgelegt werden.
		/// </summary>
		public MethodExtMachRoot(Measurement measCtrl) : base(measCtrl)
		{
			// Four points, matching the four StateMeasureExtMachRoot screens in both branches.
			measureData = new MeasuredData(measCtrl,MeasureThing.Machine,4);			
			// Zustände des Messverfahrens registrieren
			InitMethod();
			// Aktuellen Software-Key-Bar besorgen
			HandleSkBar();
		}


		#region Initialisieren des Methodenverhaltens
		/// <summary>
		/// Jeder Methodenzustand der Anwendung muss mit entsprechender Reihenfolge
		/// zugeordnet werden bzw. die Methode muss Zustand auch gewechselt werden.
		/// </summary>
		private void InitMethod()
		{			
			Measurement measCtrl = base.measCtrl;
			if (measCtrl.IsEKOnly)
			{
				// This branch checks the reference point where the other branch asks for a
				// reference tool; both have nine screens.
				IStates.IStateInterface[] states = {
													new StatesCommon.StateInputMachine(measCtrl, measureData),
													new StatesCommon.StateInputMeasTool(measCtrl, measureData),														
													new States.StateCheckRefPt(measCtrl, measureData), 
													
													
													new States.StateMeasureExtMachRoot(measCtrl,measureData,1),													
													new States.StateMeasureExtMachRoot(measCtrl,measureData,2),
													new States.StateMeasureExtMachRoot(measCtrl,measureData,3),
													new States.StateMeasureExtMachRoot(measCtrl,measureData,4),

													new States.StateSaveDataExtMachRoot(measCtrl,measureData)
												};
			
				RegisterStates(measCtrl, states);

				// Multilanguage ToDo-Hinweis direkt setzen
				((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_EXTKIN_NUM;
				((State)calibMethodState[0]).NewLanguage();
				((State)calibMethodState[1]).ToDoString = LanguageKey.TODO_MEASURE_TOOL_NUM;
			}
			else
			{
				IStates.IStateInterface[] states = {
													new StatesCommon.StateInputMachine(measCtrl, measureData),
													new StatesCommon.StateInputRefTool(measCtrl, measureData),
													new StatesCommon.StateInputMeasTool(measCtrl, measureData),													
													new States.StateMeasureExtMachRoot(measCtrl,measureData,1),													
													new States.StateMeasureExtMachRoot(measCtrl,measureData,2),
													new States.StateMeasureExtMachRoot(measCtrl,measureData,3),
													new States.StateMeasureExtMachRoot(measCtrl,measureData,4),
													new States.StateSaveDataExtMachRoot(measCtrl,measureData)
												};
			
				RegisterStates(measCtrl, states);

				// Multilanguage ToDo-Hinweis direkt setzen
				((State)calibMethodState[1]).ToDoString = LanguageKey.TODO_EXTMACH_REF_TOOL;
				((State)calibMethodState[2]).ToDoString = LanguageKey.TODO_LOCALMSR_TOOL_NUM;
			}
		}
		#endregion
	}
}
