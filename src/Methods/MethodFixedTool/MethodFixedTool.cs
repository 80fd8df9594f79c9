// To MeasurementPoints.cs
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.KRCModel;


namespace BelneVel.Measurement.Methods.MethodFixedTool
{
	/// <summary>
	/// Summary description for MethodFixedTool.
	/// </summary>
	public class MethodFixedTool : Method
	{
		
		/// <summary>
		/// Initialisiert das gesamte Methodenverhalten. Jeder Methodenstatus oder
		/// auch der Bearbeitungsstatus muss extra im einzelnen festgelegt werden.
		/// </summary>
		public MethodFixedTool(Measurement measCtrl) : base(measCtrl)
		{
			// Two points, matching the two StateMeasureFixedTool screens.
			measureData = new MeasuredData(measCtrl,MeasureThing.FixedTool,2);
			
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

			// The 5D/6D choice comes before measuring, after the fixed tool and reference tool are
			// chosen.
			IStates.IStateInterface[] states = {
											   new StatesCommon.StateInputFixedTool(measCtrl, measureData),
											   new StatesCommon.StateInputRefTool(measCtrl, measureData), 
											   new States.StateInput5D6DFixedTool(measCtrl, measureData),

											   new States.StateMeasureFixedTool(measCtrl,measureData,1),
											   new States.StateMeasureFixedTool(measCtrl,measureData,2),

											   new States.StateSaveDataFixedTool(measCtrl,measureData)
											   };
			
			RegisterStates(measCtrl, states);
		}	
		#endregion
	}
}
