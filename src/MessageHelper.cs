using System;

using BelneVel.KRCModel;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.LogBook;

namespace BelneVel.Measurement
{

	/// <summary>
	/// This class can generate entries for message windows and logbooks.
	/// Important: Use only from the same thread as the KRCModel was created in!
	/// If that model is null, messages and log entries are only written to the trace.
	/// </summary>
	internal static class MessageHelper	// Information messages
	{
		#region Message numbers for use in code
		/// <summary>
		/// logging text strings are taken out of the database.
		/// any log entries which are not part of this enum are invalid.
		/// </summary>
		public enum LogMessages
		{
			Unknown        = 0,
			/// <summary>
			/// Values are passed as the log id and must match the text database; two pairs share a
			/// value (12 and 23, 24), so both names of a pair produce the same entry.
			/// </summary>
			TextActTool    = 1,		// => 'Active Tool "Tool %1"'
				TextActBase    = 2,		// => 'Active Base "Base %1"'	
				TextSetToolName	= 4,	// => 'Working with "Tool %1"'
				TextSetBaseName	= 5,	// => 'Working with "Base %1"'
				TextSetExAxName	= 6,	// => 'Working with %1 Ext. Axis %2'
				TextTolerances = 7,		// => 'Tolerances Calibration POS: %1 ORI: %2'
				TextToolLoadData	= 8,// => 'Load Data of "Tool %1" Mass %2 Inertia X %3 Inertia Y %4 Inertia Z %5'
				TextSuppLoadData  = 9,	// => 'Load Data of "%1 %2" Mass %3 Inertia X %4 Inertia Y %5 Inertia Z %6'
				
				TextToolXYZ4Point = 10,	// => 'Measured Method 4 Point to "Tool %1" X %2 Y %3 Z %4'
				TextToolXYZRef = 11,	// => 'Measured Method X-Y-Z-Ref to "Tool %1" X %2 Y %3 Z %4'
				TextToolABC2Point = 12,	// => 'Measured Method 2 Point to "Tool %1" A %2 B %3 C %4'
				TextToolABCWorld = 12,	// => 'Measured Method ABC-World to "Tool %1" A %2 B %3 C %4'
				TextToolLoad = 13,		// => 'Measured Method Load to "Tool %1" Mass %2 Inertia X %3 Inertia Y %4 Inertia Z %5'
				TextToolNumEntry = 14,	// => '%1 to "Tool %2" X %3 Y %4 Z %5 A %6 B %7 C %8'	- num entry tool or workpiece

				TextBase3P = 15,		// => 'Measured Method 3 Point to "Base %1" X %2 Y %3 Z %4 A %5 B %6 C %7'
				TextBaseIndirect = 16,	// => 'Measured Method Indirect to "Base %1" X %2 Y %3 Z %4 A %5 B %6 C %7'
				TextBaseNumEntry = 17,	// => 'Numerical Entry to "Base %1" X %2 Y %3 Z %4 A %5 B %6 C %7'

				TextWorkpieceDirect = 18,	// => 'Measured Method Direct to "%1 %2" X %3 Y %4 Z %5 A %6 B %7 C %8'
				TextWorkpieceIndirect = 19,	// => 'Measured Method Indirect to "%1 %2" X %3 Y %4 Z %5 A %6 B %7 C %8'

				TextFixedTool = 20,			// => 'Measured Method Fixed Tool to "Base %1" X %2 Y %3 Z %4 A %5 B %6 C %7'
				TextFixedToolExtMachine = 21, //'Measured Method Ext. Machine Fixed Tool to "%1 %2" X %3 Y %4 Z %5 A %6 B %7 C %8'
				TextFixedToolNumEntry = 22, // => 'Numerical Entry Fixed Tool to "Base %1" X %2 Y %3 Z %4 A %5 B %6 C %7'

				TextExtKinRoot = 23,	// => 'Measured Method Ext.Kin. Root Point to "Machine %1" X %2 Y %3 Z %4 A %5 B %6 C %7'
				TextExtMachRoot = 23,	// => 'Measured Method Root-Point Ext. to "%1 %2" X %3 Y %4 Z %5 A %6 B %7 C %8'

				TextExtKinOffset = 24,	// => 'Measured Method Ext.Kin. Offset to "%1 %2" X %3 Y %4 Z %5 A %6 B %7 C %8'
				TextExtMachOffset = 24,	// => 'Measured Method Basis-Offset to "%1 %2" X %3 Y %4 Z %5 A %6 B %7 C %8'

				TextToolConfig = 25,	// => '<done>%1 "Tool %2" restl=%3 restu=%4 restr=%5 ...'
			/// <summary>
			/// Values 26 to 31 are unused.
			/// </summary>
			TextLinearTrack = 32,	// => 'TextLinearTrack'
			TextMiscError = 33,	// => '%1'
		}
		#endregion

		#region Private variables
		/// <summary>
		/// Module name. Needed as parameter in some functions.
		/// </summary>
		private static string	strModule = "Measurement";

		/// <summary>
		/// Instance to the KRC-Model.
		/// If this is null, not much functions of this class do anything!
		/// </summary>
		private static IKRCModel krcModel = null;
		#endregion

		#region Properties
		/// <summary>
		/// Set Instance to the KRC-Model, needed for messages.
		/// </summary>
		public static IKRCModel KrcModel
		{	
			// Write-only; once this is null, every Write and Send method falls back to trace
			// output.
			set
			{
				krcModel = value;
			}
		}
		#endregion

		#region Dialogs and messages
		/// <summary>
		/// Stellt eine Instanz von DialogData zur Verfügung und fügt sie den Meldungen hinzu.
		/// </summary>
		/// <param name="id">Message-ID aus der Text & Anzahl Parameter ermittelt wird</param>
		/// <returns>Das DialogData-Objekt</returns>
		public static DialogData CreateDialog(Messages id, MessageEventHandler eventHandler, params string[] answers)
		{
			// Standalone gives null instead of a dialog, so callers have to check the result
			// before using it.
			if( krcModel != null )
			{
				DialogData dlg = krcModel.Messages.CreateDialog( "MSR", (int)id,
					strModule, id.ToString(), answers );
				// The handler is attached before the dialog is added so that an answer given right
				// away is not missed.
				dlg.Answered += eventHandler;
				krcModel.Messages.Add( dlg );
				return dlg;
			}
			return null;
		}

		/// <summary>
		/// Stellt einen noch unbestückten Message-Datensatz zur Verfügung.
		/// </summary>
		/// <param name="id">Message-ID aus der Text & Anzahl Parameter ermittelt wird</param>
		/// <returns>Ein noch unbestücktes MessageData-Objekt</returns>
		private static MessageData CreateInfo(Messages id, params string[] parameter)
		{
			// Dereferences krcModel without a check; only call it after the null test in the
			// public methods.
			return krcModel.Messages.CreateMessage( MessageData.MessageTypes.Info, "MSR", (int)id,
				strModule, id.ToString(), parameter );
		}

		/// <summary>
		/// erzeugt einen log-eintrag, mit den inputparametern.
		/// </summary>
		/// <param name="strKey">key siehe vas database - access</param>
		/// <param name="text">text siehe vas database - access</param>
		/// <param name="id">id siehe vas database - access</param>
		/// <returns>Ein noch unbestücktes LogData-Objekt</returns>
		private static LogData CreateLog(string dbKey, LogMessages id,
			string[] parameter, bool[] bIsDBKey)
		{

			// dbKey is passed both as the key and as the text argument; time stamp is local time.
			return krcModel.LogBook.CreateLog( LogData.LogClasses.Event, LogData.LogTypes.Log, "MSR",
				(uint)id, strModule, dbKey, dbKey, parameter, bIsDBKey, "", "", DateTime.Now );
		}

		/// <summary>
		/// erzeugt einen Log Eintrag
		/// </summary>
		/// <param name="dbKey">key siehe vas database - access</param>
		/// <param name="id">id siehe vas database - access</param>
		/// <param name="parameter">parameter siehe vas database - access</param>
		public static void WriteLog(string dbKey, LogMessages id, string[] parameter, bool[] bIsDBKey)
		{
			if( krcModel != null )
			{
				krcModel.LogBook.Add( CreateLog( dbKey, id, parameter, bIsDBKey ) );
			}
			else	// standalone - use trace logging
			{
				TraceLog( dbKey, id, parameter );
			}
		}

		/// <summary>
		/// erzeugt einen Log Eintrag
		/// </summary>
		/// <param name="dbKey">key siehe vas database - access</param>
		/// <param name="strPara">parameter siehe vas database - access</param>
		/// <param name="bIsDBKey"></param>
		public static void WriteLog(string dbKey, string parameter, bool bIsDBKey)
		{
			// Wraps one parameter into single-element arrays and always logs under TextMiscError.
			string[] strPara = new string[] { parameter };
			bool[] bIs = new bool[] { bIsDBKey };

			if( krcModel != null )
			{
				krcModel.LogBook.Add( CreateLog( dbKey, LogMessages.TextMiscError, strPara, bIs ) );
			}
			else	// standalone - use trace logging
			{
				TraceLog( dbKey, LogMessages.TextMiscError, strPara );
			}
		}

		/// <summary>
		/// Erzeugt einen Message-Datensatz mit der Möglichkeit, diese Meldung zu quittieren.
		/// </summary>
		/// <param name="id">Message-ID aus der Text & Anzahl Parameter ermittelt wird</param>
		/// <returns>Ein noch unbestücktes QuittMessageData-Objekt</returns>
		private static MessageData CreateQuitt(Messages id, params string[] parameter)
		{
			return krcModel.Messages.CreateMessage( MessageData.MessageTypes.Quit, "MSR",
				(int)id, strModule, id.ToString(), parameter );
		}

		/// <summary>
		/// Hilfsfunktion, erzeugt ein MessageData-Datensatz aus den Mehrsprachdiensten
		/// </summary>
		/// <param name="strKey">Prefix für die Komponente</param>
		/// <param name="strId">Id des Containers</param>
		/// <param name="astrMsg">Parameter</param>
		internal static MessageData CreateInfo(Messages id, string[] astrMsg, bool[] abDB)
		{
			// This overload carries a per-parameter flag telling whether each string is a database
			// key or literal text.
			return krcModel.Messages.CreateMessage( MessageData.MessageTypes.Info,
				"MSR", (int)id, strModule, id.ToString(), astrMsg, abDB, DateTime.Now );
		}

		/// <summary>
		/// Sends an info message to the message window.
		/// </summary>
		/// <param name="id">Value of the Messages enum.</param>
		/// <param name="parameter">Optional parameters.</param>
		internal static void SendInfo(Messages id, params string[] parameter)
		{
			if( krcModel != null )
			{
				krcModel.Messages.Add( CreateInfo( id, parameter ) );
			}
			else	// standalone - use trace logging
			{
				TraceMsg( id, parameter );
			}
		}

		/// <summary>
		/// Hilfsfunktion, sendet ein MessageData-Datensatz aus den Mehrsprachdiensten
		/// </summary>
		/// <param name="strKey">Prefix für die Komponente</param>
		/// <param name="strId">Id des Containers</param>
		/// <param name="astrMsg">Parameter</param>
		internal static void SendInfo(Messages id, string[] astrMsg, bool[] abDB)
		{
			if( krcModel != null )
			{
				krcModel.Messages.Add( CreateInfo( id, astrMsg, abDB ) );
			}
			else	// standalone - use trace logging
			{
				TraceMsg( id, astrMsg );
			}
		}

		/// <summary>
		/// kreiert und versendet eine Meldung
		/// </summary>
		/// <param name="ex">Exception mit den Parametern die dargestellt werden koennen.</param>
		internal static void SendInfo(Exception ex)
		{
			if( krcModel != null )
			{
				// A KRCException already carries complete message data, so it is shown as it is;
				// other exceptions show only their Message text.
				if( ex is KRCException )
				{
					krcModel.Messages.Add( ( (KRCException)ex ).MessageData );
				}
				else
				{
					string[] str = new string[1];
					str [ 0 ] = ex.Message;
					// Calls the params overload with one parameter.
					SendInfo( Messages.TextMiscError, str );
				}
			}
			else	// standalone - use trace logging
			{
				TraceExc( ex );
			}
		}
		#endregion

		#region Tracing methods (only used in standalone)
		/// <summary>
		/// Logs parameters of logging to debug trace if not running in Robot model.
		/// </summary>
		/// <param name="dbKey"></param>
		/// <param name="id"></param>
		/// <param name="para"></param>
		private static void TraceLog(string dbKey, LogMessages id, string[] para)
		{
			System.Diagnostics.Trace.WriteLine( ">> LOG: key=" + dbKey + " id=" + id.ToString() );
			TraceParas( para );
		}

		/// <summary>
		/// Logs parameters of message to debug trace if not running in Robot model.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="para"></param>
		private static void TraceMsg(Messages id, string[] para)
		{
			System.Diagnostics.Trace.WriteLine( ">> MSG: id=" + id.ToString() );
			TraceParas( para );
		}

		/// <summary>
		/// Logs exceptions to debug trace if not running in Robot model.
		/// </summary>
		/// <param name="ex"></param>
		private static void TraceExc(Exception ex)
		{
			System.Diagnostics.Trace.WriteLine( ">> EXCEPTION: " + ex.ToString() );
		}

		/// <summary>
		/// Logs strings to debug trace if not running in Robot model.
		/// </summary>
		/// <param name="para"></param>
		private static void TraceParas(string[] para)
		{
			System.Diagnostics.Trace.Write( ">> PARAS: " );
			// Throws when para is null; an empty array writes just the prefix and a line break.
			foreach( string s in para )
			{
				System.Diagnostics.Trace.Write( "[" + s + "] " );
			}
			System.Diagnostics.Trace.WriteLine( "" );
		}
		#endregion
	}
}
