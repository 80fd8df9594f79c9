// To MeasurementPoints.cs
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.KRCModel;


namespace BelneVel.Measurement.Methods.MethodExtMachOffset
{
	/// <summary>
	/// Summary description for MethodExtMachOffset.
	/// </summary>
	public class MethodExtMachOffset : Method
	{		
		/// <summary>
		/// Initialisiert das gesamte Methodenverhalten. Jeder Methodenstatus oder
		/// auch der Bearbeitungsstatus muss extra im einzelnen festgelegt werden.
		/// </summary>
		public MethodExtMachOffset(Measurement measCtrl) : base(measCtrl)
		{
			// Three points, matching the three StateMeasureExtMachOffset screens in both branches.
			measureData = new MeasuredData(measCtrl,MeasureThing.RemoteBase,3);
			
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
				IStates.IStateInterface[] states = {
													new StatesCommon.StateInputRefMachine(measCtrl, measureData),
													new StatesCommon.StateInputMeasTool(measCtrl, measureData),													
													new States.StateMeasureExtMachOffset(measCtrl,measureData,1),													
													new States.StateMeasureExtMachOffset(measCtrl,measureData,2),
													new States.StateMeasureExtMachOffset(measCtrl,measureData,3),
												
													new States.StateSaveDataExtMachOffset(measCtrl,measureData)
												   };
			
				RegisterStates(measCtrl, states);
				
				((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_EXTKIN_NUM;
				((State)calibMethodState[0]).NewLanguage();
				((State)calibMethodState[1]).ToDoString = LanguageKey.TODO_MEASURE_TOOL_NUM;
			}
			else
			{

				IStates.IStateInterface[] states = {
												new StatesCommon.StateInputBase(measCtrl, measureData),
												new StatesCommon.StateInputRefMachine(measCtrl, measureData),
												new StatesCommon.StateInputMeasTool(measCtrl, measureData),																					
												new States.StateMeasureExtMachOffset(measCtrl,measureData,1),		
												new States.StateMeasureExtMachOffset(measCtrl,measureData,2),
												new States.StateMeasureExtMachOffset(measCtrl,measureData,3),												
												new States.StateSaveDataExtMachOffset(measCtrl,measureData)
											   };
			
				RegisterStates(measCtrl, states);
				((State)calibMethodState[1]).ToDoString = LanguageKey.TODO_REF_MACHINE_NUM;
				((State)calibMethodState[2]).ToDoString = LanguageKey.TODO_LOCALMSR_TOOL_NUM;
			}
		}
		#endregion
	}
}
