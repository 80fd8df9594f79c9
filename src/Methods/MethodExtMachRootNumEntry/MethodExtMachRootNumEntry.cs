// To MeasurementPoints.cs
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.KRCModel;

namespace BelneVel.Measurement.Methods.MethodExtMachRootNumEntry
{
	/// <summary>
	/// Summary description for MethodExtMachRootNumEntry.
	/// </summary>
	public class MethodExtMachRootNumEntry : Method
	{
		/// <summary>
		/// Initialisiert das gesamte Methodenverhalten. Jeder Methodenstatus oder
		/// auch der Bearbeitungsstatus muss extra im einzelnen festgelegt werden.
		/// </summary>
		public MethodExtMachRootNumEntry(Measurement measCtrl) : base(measCtrl)
		{
			// Zero points: the root data is typed in rather than measured.
			measureData = new MeasuredData(measCtrl, MeasureThing.Machine, 0);
			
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
											   new StatesCommon.StateInputMachine(measCtrl, measureData),
											   new States.StateInputExtMachRootData(measCtrl, measureData),									
											   new States.StateSaveDataExtMachRootNum(measCtrl, measureData)
											   };
			
			RegisterStates(measCtrl, states);
			
			// Multilanguage ToDo-Hinweis direkt setzen
			if (measCtrl.IsEKOnly)
			{
				((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_EXTKIN_TO_CHANGE;
			}
			else
			{
				((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_MACHINE_TO_CHANGE;
			}
			((State)calibMethodState[0]).NewLanguage();
		}
		#endregion
	}
}
