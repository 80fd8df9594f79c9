// To MeasurementPoints.cs
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.KRCModel;


namespace BelneVel.Measurement.Methods.MethodBaseIndirect
{
	/// <summary>
	/// Summary description for MethodBaseIndirect.
	/// </summary>
	public class MethodBaseIndirect : Method
	{
		/// <summary>
		/// Initialisiert das gesamte Methodenverhalten. Jeder Methodenstatus oder
		/// auch der Bearbeitungsstatus muss extra im einzelnen festgelegt werden.
		/// </summary>
		public MethodBaseIndirect(Measurement measCtrl) : base(measCtrl)
		{
			// Four points, matching the four StateMeasureBaseIndirect screens below.
			measureData = new MeasuredData(measCtrl,MeasureThing.Base,4);
			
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

			// Screens run in order: base selection, reference tool, four measuring steps, then
			// save.
			IStates.IStateInterface[] states = {
												new StatesCommon.StateInputBase(measCtrl, measureData),
												new StatesCommon.StateInputRefTool(measCtrl, measureData),													
												
												new States.StateMeasureBaseIndirect(measCtrl,measureData,1),													
												new States.StateMeasureBaseIndirect(measCtrl,measureData,2),
												new States.StateMeasureBaseIndirect(measCtrl,measureData,3),
												new States.StateMeasureBaseIndirect(measCtrl,measureData,4),

												new States.StateSaveDataBaseIndirect(measCtrl,measureData)
												};
			RegisterStates(measCtrl, states);
		}
		#endregion
	}
}
