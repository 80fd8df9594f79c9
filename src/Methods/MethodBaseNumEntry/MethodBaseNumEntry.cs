// To MeasurementPoints.cs
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.KRCModel;
using BelneVel.Measurement.Methods.MethodBaseNumEntry.States;
using BelneVel.Measurement.StatesCommon;


namespace BelneVel.Measurement.Methods.MethodBaseNumEntry
{
	/// <summary>
	/// Summary description for MethodBaseNumEntry.
	/// </summary>
	public class MethodBaseNumEntry : Method
	{
		
		/// <summary>
		/// Initialisiert das gesamte Methodenverhalten. Jeder Methodenstatus oder
		/// auch der Bearbeitungsstatus muss extra im einzelnen festgelegt werden.
		/// </summary>
		public MethodBaseNumEntry(Measurement measCtrl) : base(measCtrl)
		{
			// Zero points: values are typed in, nothing is measured.
			measureData = new MeasuredData(measCtrl, MeasureThing.Base, 0);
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
			IStates.IStateInterface[] states = {
												new StatesCommon.StateInputBase(measCtrl, measureData), 
												new StateInputBaseData(measCtrl,measureData),									
												new StateSaveDataBaseNum(measCtrl,measureData)
											   };
			
			RegisterStates(measCtrl, states);

			// Multilanguage ToDo-Hinweis direkt setzen			
			((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_BASE_TO_CHANGE;
			((State)calibMethodState[0]).NewLanguage();
		}
		#endregion
	}
}
