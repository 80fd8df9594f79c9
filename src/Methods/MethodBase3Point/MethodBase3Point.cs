// To MeasurementPoints.cs
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.KRCModel;

namespace BelneVel.Measurement.Methods.MethodBase3Point
{
	/// <summary>
	/// Summary description for MethodBase3Point.	
	/// </summary>
	public class MethodBase3Point : Method
	{		
		
		/// <summary>
		/// Initialisiert das gesamte Methodenverhalten. Jeder Methodenstatus oder
		/// auch der Bearbeitungsstatus muss extra im einzelnen festgelegt werden.
		/// </summary>
		public MethodBase3Point(Measurement measCtrl) : base(measCtrl)
		{
			// The last argument is the number of points to record: three here, one for each
			// measuring screen.
			measureData = new MeasuredData(measCtrl,MeasureThing.Base,3);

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

			// Order is the screen order: base, reference tool, points 1 to 3, then save; a
			// point-count change needs matching measure states.
			IStates.IStateInterface[] states = { new StatesCommon.StateInputBase(measCtrl, measureData),
											   new StatesCommon.StateInputRefTool(measCtrl, measureData), 
											   new States.StateMeasureBase3P(measCtrl,measureData,1),													
											   new States.StateMeasureBase3P(measCtrl,measureData,2),
											   new States.StateMeasureBase3P(measCtrl,measureData,3),
											   new States.StateSaveDataBase3P(measCtrl,measureData)
											   };
			RegisterStates(measCtrl, states);
		}
		#endregion
	}
}
