using BelneVel.KRCModel;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement
{
	/// <summary>
	/// Basisklasse aller Messverfahren, steuert die Abfolge der Zustände.
	/// </summary>
	public abstract class Method
	{
		/// <summary>
		/// Screens of the current procedure in the order they are shown; nCurrentState indexes into
		/// it.
		/// </summary>
		protected IStateInterface[]	calibMethodState;	// Modus mit Parameteröffnung
		protected IStateInterface errorState;
		/// <summary>
		/// Non-null while an extra screen is inserted outside the regular sequence; it takes
		/// priority over the regular screen.
		/// </summary>
		protected IStateInterface specialState;	// Alle Sonder-Modus
		protected MeasuredData measureData;	// Datenträger der Messung

		// Zähler aktueller Modus
		protected short nCurrentState;	// momentan im Messverfahren, initialisiertung , wird jeden Messschritt verändert 
		protected short nSizeOfStates;	// Menge der Modi im aktuellen Messverfahren,initialisiertung aller Zähler         

		protected Measurement measCtrl;

		public Method()
		{
		}

		public Method(Measurement measCtrl)
		{
			this.measCtrl = measCtrl;
		}

		#region Assign new Softkey Bar
		public void HandleSkBar()
		{
			// Gets the bar from the special state if one is active, otherwise from the regular
			// state.
			// neue Softkeys setzen ( skBar -> Programm -> skBar )
			measCtrl.SetNewSoftkeyBar(GetCurrentState().GetStateSKBar());
		}
		#endregion

		#region Registrierung der einzelnen Pages
		protected void RegisterStates(Measurement measCtrl, params IStateInterface[] calibMethodState)
		{
			// Parameter key is disabled at every step change; states enable it themselves if
			// needed.
			measCtrl.DisableParamKey();
			// Initialisierung der Zähler
			nCurrentState = 0;
			// Throws on an empty array, because index 0 is shown straight afterwards.
			nSizeOfStates = (short)calibMethodState.GetLength(0);
			// Copied so that later changes to the caller's array do not affect the sequence.
			this.calibMethodState = (IStateInterface[])calibMethodState.Clone();
			this.calibMethodState[nCurrentState].ShowPage();

			// Back SoftKey muss am Anfang weg!
			measCtrl.EnableSkBack(false);
		}
		#endregion

		#region Feststellung des nächsten bwz vorherigen Zustandes - SCHLEIFEN
		/// <summary>
		/// Hier wird der Neue (bzw vorherige) State auf visible gesetzt
		/// und der "vorherige Zustand auf
		/// not visible, anschließendd wird die eigentliche
		/// Page angezeigt und der alte wird entfernt
		/// </summary>
		/// <param name="bNextState"></param>
		protected void NextState(Measurement measCtrl, IStateInterface specialState)
		{
			// zuerst den aktuellen Zustand unsichtbar machen
			if (calibMethodState[nCurrentState] != null)
			{
				// Hides the regular screen while nCurrentState stays unchanged, so Back can return
				// to it.
				calibMethodState[nCurrentState].Visible(false);
			}

			// jetzt den Sonderzustand anzeigen            
			specialState.ShowPage();
			this.specialState = specialState;
			// Continue SoftKey muss am Anfang weg!
			measCtrl.EnableSkContinue(false);
			// und die Parameteröffnung ist in jedem Schritt möglich
			measCtrl.DisableParamKey();
		}
		/// <summary>
		/// Hier wird der Neue (bzw vorherige) State auf visible gesetzt
		/// und der "vorherige Zustand auf
		/// not visible, anschließendd wird die eigentliche
		/// Page angezeigt und der alte wird entfernt
		/// </summary>
		/// <param name="bNextState"></param>
		protected bool NextState(Measurement measCtrl)
		{
			// Back is enabled on the first advance; for example, going from state 0 to state 1
			// turns Back on.
			measCtrl.DisableParamKey();
			// genau nach dem 1. Schritt" muss die BackSoftKey aktiv werden
			if (nCurrentState == 0)
			{
				measCtrl.EnableSkBack(true);
			}

			// inkrementiere nCurrentState und setze den neuen
			// Zustand visible(true)
			if (nCurrentState < (nSizeOfStates-1))
			{
				// der aktuelle Zustand muss unsichtbar gemacht werden
				calibMethodState[nCurrentState++].Visible(false);

				// den neuen Zustand sichtbar machen
				calibMethodState[nCurrentState].ShowPage();

				return (true);
			}
			return (false);
		}

		/// <summary>
		/// Hier wird der aktuelle Zustand auf
		/// not visible gesetzt und anschließendd wird die eigentliche
		/// Page angezeigt und der alte wird entfernt
		/// </summary>
		protected bool PrevState(Measurement measCtrl)
		{
			// prüfe ob es noch einen Zustand zurück gibt
			if (nCurrentState > 0)
			{
				measCtrl.DisableParamKey();
				// es handelt sich um einen Sonderzustand
				if (specialState != null)
				{
					// Leaving a special state goes back to the same regular index without
					// decrementing.
					specialState.Visible(false);
					specialState.Cancel();
					specialState = null;
					measCtrl.EnableSkContinue(true);
				}
				else
				{
					// um einen Zustand zurück, Achtung Prioritätenreihenfolge: PostDecrement!!!
					// der aktuelle Zustand muss unsichtbar gemacht werden
					calibMethodState[nCurrentState--].Visible(false);
				}												

				// den neuen Zustand sichtbar machen
				calibMethodState[nCurrentState].ShowPage();
				if (nCurrentState == 0)
				{
					measCtrl.EnableSkBack(false);
				}

				return (true);
			}
			return (false);
		}
		#endregion

		#region Delete all Pages
		protected void DeleteAllStates(Measurement measCtrl)
		{			
			// Leaving the state doesn't delete the pressed softkey state.
			// In the Start dialog, the first measurement step page is activated and it is updated but when 
			// you move the focus to the first softkey, it is not updated.
			// So we force the state to be deleted directly and not later.
			calibMethodState[nCurrentState].Cancel();

			// Löschen aller Zustände des derzeitigen Messverfahrens
			for (int i=0; i < nSizeOfStates; i++)
			{
				calibMethodState[i] = null;
			}
			// Löschen des Sonderzustandes
			if (specialState != null)
			{
				specialState.Cancel();
				specialState = null;
			}
		}
		#endregion
		
		#region Generelle Methoden
		protected IStateInterface GetCurrentState()
		{
			if( specialState != null )
			{
				return specialState;
			}

			// Null after DeleteAllStates, so callers made after a cancel would throw.
			return calibMethodState[nCurrentState];

		}
		
		public bool isLastState()
		{
			// With three states the last index is 2.
			if (nCurrentState == (nSizeOfStates-1))
			{
				return true;
			}

			return false;
		}
		#endregion

		#region public Methods
		/// <summary>
		/// Some methods do not want to ignore the enter key from the keyboard
		/// will return false, every method has a enter key ignorance
		/// </summary>
		/// <returns></returns>
		public virtual bool ignoreEnterKey()
		{
			return false;
		}

		/// <summary>
		/// Move To Point
		/// </summary>
		public virtual void OnMoveToPoint()
		{
		}

		/// <summary>
		/// Set TOOL KRL System Variable over IPOCOmmunication.
		/// </summary>
		public virtual void OnSetIPOTCP()
		{
		}

		/// <summary>
		/// Set BASE KRL System Variable over IPOCOmmunication.
		/// </summary>
		public virtual void OnSetIPOBase()
		{
		}

		/// <summary>
		/// Continue is the most important method in this control unit
		/// AND NOT IN THE IRobState Class!!!!!!!!!!!!!!
		/// yes the Softkeys are different in statemachine and in methodflow
		/// </summary>
		public virtual void OnContinue()
		{
			// berechne den aktuellen Wert
			if( calibMethodState[nCurrentState] != null )
			{
				// Return() yields null for a normal advance and a state to jump to when an error
				// occurs; when it returns the screen already shown, nothing moves.
				errorState = calibMethodState[nCurrentState].Return();

				// wenn die Methode fehlerhaft ist, dann wird ein Fehlerzustand gesetzt
				if( errorState == null )
				{			
					// Alle Screens liefern einen nullpointer bis auf den Fehlerscreen
					NextState(measCtrl);
				}
				else if (errorState != GetCurrentState())
				{
					NextState(measCtrl, errorState);
				}
				HandleSkBar();
			}			
		}

		/// <summary>
		/// jede Page - Var muss sich selber um die sonderbedingungen( berechnung berücksichtigen,
		/// da die OnContinue nur die auf null sprungbegingungen überprüft
		/// </summary>
		public virtual void OnMeasure()
		{		
			// The current screen's measurement result decides whether Continue is enabled.
			if (GetCurrentState().Measure()==true)
			{
				measCtrl.EnableSkContinue(true);
			}
			else
			{
				measCtrl.EnableSkContinue(false);
			}
		}

		/// <summary>
		/// kleiner als nol bedeutet die Sprungbedingung, kleiner als Anzahl der Messschritte!
		/// </summary>
		public virtual void OnBack()
		{						
			PrevState(measCtrl);

			// neue Softkeys reinmachen ( Page-SK-Bar -> Programm -> Page-SK-Bar )
			HandleSkBar();
		}

		/// <summary>
		/// Each Method has to know how to stop it's measurement
		/// </summary>
		public virtual bool OnCancel()
		{
			// Löschen aller Pages
			DeleteAllStates(measCtrl);

			return true;
		}		

		/// <summary>
		/// Each Method has to know how and system variables to set
		/// </summary> 
		public virtual bool OnFinish()
		{
			// The return value is ignored here; only the side effects of the last screen count.
			calibMethodState[nCurrentState].Return();

			HandleSkBar();
			
			return true;
		}

		/// <summary>
		/// Any language change and need for refresh of some states.
		/// </summary>
		public virtual void OnNewLanguage()
		{			
			GetCurrentState().NewLanguage();			
		}

		/// <summary>
		/// sets only the parameter in the current state in editation mode
		///  the bplus means here positive or not, it is clearly defined in
		/// the procedure declaration here            
		/// if there is no state, nothing will happen, it is already handled in use context!
		/// </summary>
		/// <param name="bPlus"></param>
		public virtual void OnIncParam(bool bPlus)
		{
			GetCurrentState().IncParam(bPlus);
		}

		public virtual void OnMeasPoints()
		{			
			// prüfe ob der aktuelle Zustand einen Sonderzustand liefert,
			// wenn ja dann springe weiter
			if ( calibMethodState[nCurrentState] != null)			
			{				
				// Overwrites any special state already active without cancelling it.
				specialState = calibMethodState[nCurrentState].MeasPoints();								

				if (specialState != null)
				{					
					NextState(measCtrl, specialState);					
				}
				HandleSkBar();
			}
		}
		
		/// <summary>
		/// Default tool vars are loaded.
		/// </summary>
		public virtual void OnDefaultLoad()
		{			
			GetCurrentState().DefaultLoad();
		}

		/// <summary>
		/// Default tolerances are loaded (only available in some methods).
		/// </summary>
		public virtual void OnDefaultTolerances()
		{			
			GetCurrentState().DefaultTolerances();
		}

		/// <summary>
		/// Name is renamed in the database, only available in some methods.
		/// </summary>
		public virtual void OnChangeName()
		{
			GetCurrentState().ChangeName();
		}

		public virtual int GetToolNumber()
		{					
			return 0;
		}
		#endregion
	}
}
