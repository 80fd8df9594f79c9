// To MeasurementPoints.cs
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.KRCModel;

namespace BelneVel.Measurement.Methods.MethodExtMachOffsetNumEntry
{
	/// <summary>
	/// Summary description for MethodExtMachOffsetNumEntry.
	/// </summary>
	public class MethodExtMachOffsetNumEntry : Method
	{
		
		/// <summary>
		/// Initialisiert das gesamte Methodenverhalten. Jeder Methodenstatus oder
		/// auch der Bearbeitungsstatus muss extra im einzelnen festgelegt werden.
		/// </summary>
		public MethodExtMachOffsetNumEntry(Measurement measCtrl) : base(measCtrl)
		{
			// Zero points: the offset is entered by number, not measured.
			measureData = new MeasuredData(measCtrl,MeasureThing.RemoteBase,0);
			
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

				// The base screen is left out in this mode, so the reference machine screen is
				// index 0.
				IStates.IStateInterface[] states = {
													new StatesCommon.StateInputRefMachine(measCtrl, measureData),
													new States.StateInputExtMachOffsetData(measCtrl, measureData),												
													new States.StateSaveDataExtMachOffsetNum(measCtrl, measureData)
												   };
			
				RegisterStates(measCtrl, states);
				
				// Multilanguage ToDo-Hinweis direkt setzen
				((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_EXTKIN_TO_CHANGE;
				((State)calibMethodState[0]).NewLanguage();
			}
			else
			{
				IStates.IStateInterface[] states = {
													new StatesCommon.StateInputBase(measCtrl, measureData), 
													new StatesCommon.StateInputRefMachine(measCtrl, measureData),
													new States.StateInputExtMachOffsetData(measCtrl, measureData),												
													new States.StateSaveDataExtMachOffsetNum(measCtrl, measureData)
												};
				RegisterStates(measCtrl, states);
				
				// Multilanguage ToDo-Hinweis direkt setzen
				((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_BASE_TO_CHANGE;
				
				((State)calibMethodState[0]).NewLanguage();
				((State)calibMethodState[1]).ToDoString = LanguageKey.TODO_REF_MACHINE_NUM;

			}
		}
		#endregion
	}
}
