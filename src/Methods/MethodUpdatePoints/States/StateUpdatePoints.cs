using System;
using System.Diagnostics;
using System.Collections;
using System.IO;
using System.Threading;
using System.Runtime.Remoting;
using BelneVel.KrcFileLib;

using BelneVel.Measurement;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.IStates;

using CalcMeasurement;
namespace BelneVel.Measurement.Methods.MethodUpdatePoints.States
{
    /// <summary>
    /// Summary description for StateUpdatePoints.
    /// </summary>
    public class StateUpdatePoints : StateSinglePage
    {
		#region DEFINITIONS

        /// <summary>
        /// Created on the first ShowPage and reused afterwards; ShowPage only toggles visibility
        /// after that.
        /// </summary>
        protected PageUpdatePoints UpdatePage = null;
		/// <summary>
		/// Set from the UI thread by Cancel and polled by the worker thread only after each file is
		/// written and closed, so a cancel never stops a file halfway.
		/// </summary>
		private bool CancelUpdateThread = false;
		/// <summary>
		/// Ensures the update runs once per state instance, even when the page is shown again.
		/// </summary>
		private bool FirstTime = true;
		/// <summary>
		/// Filled recursively by GetDatFiles with upper-cased full paths, then rewritten by
		/// CleanDatFileList into the KRC:\R1\ form.
		/// </summary>
		ArrayList DatFiles = new ArrayList();
		/// <summary>
		/// Length of this prefix is stripped from each path to show the program name, so the paths
		/// must already be rewritten into this form.
		/// </summary>
		private string KRC_R1 = "KRC:\\R1\\";
		/// <summary>
		/// The controller's program folder; where the environment variable KRC_ROOT_DIR names the
		/// folder of the drive KRC:\ (as for KRCFileContent), its subfolder R1. CleanDatFileList
		/// compares it upper-cased, as the paths found are.
		/// </summary>
		private string C_KRC_ROBOTER_KRC_R1 = Environment.GetEnvironmentVariable("KRC_ROOT_DIR") == null ? "C:\\KRC\\ROBOTER\\KRC\\R1\\"
			: Path.Combine(Environment.GetEnvironmentVariable("KRC_ROOT_DIR"), "R1") + Path.DirectorySeparatorChar;
		private string DotDatExtension = ".DAT";
        /// <summary>
        /// The FDAT entries of the file being processed: every module has its own XP1/FP1, ...,
        /// so GetFDATInfo clears it for each file.
        /// </summary>
        public ArrayList FDATList = new ArrayList();

	    #endregion

		#region BASE

		/// <summary>
		/// Does no work; the page and the worker thread start on the first ShowPage.
		/// </summary>
		public StateUpdatePoints(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        public override void ShowPage()
        {
            OnShowPage();
        }

        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        public override void SetFocus()
        {
           OnSetFocus();
        }

        public override IStates.IStateInterface Return()
        {
            return this;
        }

        public override BelneVel.Measurement.IStates.IStateInterface CancelSpecial()
        {
            return OnCancel();
        }

		#endregion

        #region LOCAL METHODS

        /// <summary>
        /// Order matters: labels and data must be set before UpdatePoints queues the worker, which
        /// reads and writes the page.
        /// </summary>
        private void OnShowPage()
        {
            if (UpdatePage == null)
            {
                UpdatePage = new PageUpdatePoints(measCtrl);
                this.Page = UpdatePage;
                UpdatePage.Location = new System.Drawing.Point(0, 16);
                UpdatePage.Size = new System.Drawing.Size(238, 326);
                (measCtrl as System.Windows.Forms.Control).Controls.AddRange(new System.Windows.Forms.Control[] { UpdatePage });
            }
            else
            {
                UpdatePage.Visible = true;
            }

            OnNewLanguage();
            OnSetFocus();
            SetPageData();

			if(FirstTime)
			{
				UpdatePoints();
				FirstTime = false;
			}
        }


        private void OnNewLanguage()
        {
            if (measCtrl.IsEKOnly)
            {
                UpdatePage.IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                UpdatePage.NameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                UpdatePage.IndexLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
                UpdatePage.NameLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
            }
            UpdatePage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_UPDATE_POINTS);
        }

        private void OnSetFocus()
        {
            UpdatePage.SetFocus();
        }

        private void SetPageData()
        {
            // output 
            if (measCtrl.IsEKOnly)
            {
                // Extended-kinematics numbering is shown one lower than the stored machine number,
                // so machine 1 appears as 0.
                UpdatePage.Index = measuredData.nMachineNum - 1;
            }
            else
            {
                UpdatePage.Index = measuredData.nMachineNum;
            }
            UpdatePage.FrameName = measuredData.strMachineName;
            UpdatePage.CurrentProgram = " ";
            UpdatePage.ProgressValue = 0;
            UpdatePage.UpdateComplete = " ";
        }

        private void SetPageDataUpdateComplete()
        {
            UpdatePage.CurrentProgram = " ";
            // Jumps to the maximum because a cancel or aborted run leaves ProgressValue short of
            // ProgressMax.
            UpdatePage.ProgressValue = UpdatePage.ProgressMax;
            UpdatePage.UpdateComplete = measCtrl.GetLanguageString(LanguageKey.UPDATE_COMPLETE);
            // The soft key bar changes from Cancel to Close only once the worker finishes, whether
            // it completed, was cancelled or was aborted.
            measCtrl.SetNewSoftkeyBar(Measurement.SK_CLOSE);
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_CANCEL;
        }

        /// <summary>
        /// Returns null so the state stays active while the worker finishes its current file and
        /// sees the flag.
        /// </summary>
        private IStates.IStateInterface OnCancel()
        {
			CancelUpdateThread = true;

            return null;
        }


        private void UpdatePoints()
        {
            // take focus, otherwise sometimes soft keys are not generated correctly
            UpdatePage.Focus();

			// QueueUserWorkItem returns false when the item cannot be queued; the user is told,
			// and no files are touched.
			if (!ThreadPool.QueueUserWorkItem(new WaitCallback(UpdatePointsThread), 0))
			{
				MessageHelper.SendInfo(Messages.ErrorPointUpdateAborted, new string[] {"THREAD"});
				MessageHelper.WriteLog("ErrorPointUpdateAborted", "THREAD", false);
			}
		}

		/// <summary>
		/// Runs on a thread pool thread and sets page properties directly. Submit processing is
		/// stopped for the whole run, and the outer finally restarts it on every path.
		/// </summary>
		private void UpdatePointsThread(object O)
		{
			KRCFileContent file = null;
            string[] strFile;
			string KRC_path = "";

			try
			{
				// initial setup =========================================
				GetDatFiles(C_KRC_ROBOTER_KRC_R1);
				// Must follow GetDatFiles: ProgressMax and the Substring below rely on the cleaned
				// KRC:\R1\ paths.
				CleanDatFileList();
				UpdatePage.ProgressMax = DatFiles.Count;
				measCtrl.StopSubmit();

				// process the files -----------------------------------
				foreach (string datfile in DatFiles)
				{
					// some initial variables
					try
					{
						// Incremented before the file is opened, so a file that fails still counts
						// toward progress.
						UpdatePage.ProgressValue += 1;
						KRC_path = datfile;
						// For a path such as KRC:\R1\PROGRAM\A.DAT this gives PROGRAM\A.DAT.
						UpdatePage.CurrentProgram = 
							KRC_path.Substring(KRC_R1.Length,KRC_path.Length - KRC_R1.Length);
             
						// read the file locations into memory and open file for editing
                        file = new KRCFileContent(
                            KRC_path,
                            (BelneVel.KrcFileLib.OpenModes)323,
                            (BelneVel.KrcFileLib.EditModes)0,
                            "EG_CONF_T",
                            Messages.ErrorFailedUpdateDatFile.ToString()
                            );
                        // Lines are read in full, and the file is replaced in full only when both
                        // the FDAT scan and the E6POS update succeed; otherwise it is closed
                        // unchanged.
                        strFile = file.GetLines(0, -1);
                        // The FDAT scan must come first, because IsBaseWorld looks up the point's
                        // base in FDATList.
                        if (GetFDATInfo(strFile) && UpdateE6Pos(ref strFile))
                        {
                            // write out the complete file
                            file.ReplaceLines(0, strFile.Length, strFile);
                        }
                        file.Close(true);
                        file = null;
						// Checked after the file is closed, so the file being processed when
						// cancel is pressed is still finished.
						if(CancelUpdateThread)
						{
							MessageHelper.SendInfo(Messages.ErrorPointUpdateCanceled, new string[] {KRC_path});
							MessageHelper.WriteLog("ErrorPointUpdateCanceled", KRC_path, false);
							break;
						}
					}
					catch(Exception ex)
					{
						MessageHelper.SendInfo(ex);
                        // A failure is reported for that file only, and the loop goes on with the
                        // next one.
                        MessageHelper.SendInfo(Messages.ErrorFailedUpdateDatFile, new string[] { KRC_path });
						// continue processing more files, unless cancel was pressed
						if(!CancelUpdateThread)
							continue; 
						MessageHelper.SendInfo(Messages.ErrorPointUpdateCanceled, new string[] {KRC_path});
						MessageHelper.WriteLog("ErrorPointUpdateCanceled", KRC_path, false);
						break;

					}
					finally
					{
						try
						{
							if (file != null)
							{
								file.Close(true);
							}
						}
						catch (Exception closeEx)
						{
							// Submit stays stopped for the remaining files; the outer finally
							// starts it again.
							MessageHelper.SendInfo(closeEx);
						}
						// A later file whose open fails doesn't close this one again.
						file = null;
					}

				} // end foreach

			} // end exception
			catch(Exception ex)
			{
				MessageHelper.SendInfo(ex);
				MessageHelper.SendInfo(Messages.ErrorPointUpdateAborted, new string[] {KRC_path});
			}
			finally
			{
				measCtrl.StartSubmit();

			} // end finally

			// Runs after the finally, for completed, cancelled and aborted runs alike, on the UI
			// thread: there it follows the Cancel bar that the method sets after queuing this
			// worker, so a quick run's Close bar is not overwritten.
			measCtrl.BeginInvoke(new System.Windows.Forms.MethodInvoker(SetPageDataUpdateComplete));
		}

		#endregion


		#region ROBOT SPECIFIC

		/// <summary>
		/// Recursive depth-first walk. Files directly in the root are not collected, only those in
		/// its subfolders, all of them: CleanDatFileList keeps the .DAT ones, whatever the case of
		/// the extension. An error in any folder ends that branch and keeps what was already found.
		/// </summary>
		private void GetDatFiles(string RootDir)
		{
			try
			{
				string[] folders = Directory.GetDirectories(RootDir);
				foreach(string folder in folders)
				{
					string[] files = Directory.GetFiles(folder);
					foreach(string file in files)
					{
						DatFiles.Add(file.ToUpper());
					}
					GetDatFiles(folder);
				}
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}		
		}

		/// <summary>
		/// Filters in place; i only advances when an entry is kept, because RemoveAt shifts the
		/// later items down.
		/// </summary>
		private void CleanDatFileList()
		{
			try
			{
				for(int i=0;i<DatFiles.Count;)
				{
					string datfile = DatFiles[i].ToString();

					// remove these DAT - they don't apply
					if(
						datfile.EndsWith("$ROBCOR.DAT") ||
						datfile.EndsWith("$CONFIG.DAT") ||
						datfile.EndsWith("$MACHINE.DAT")
						)
					{	
						DatFiles.RemoveAt(i);
						continue;
					}

					if(datfile.EndsWith(DotDatExtension))
					{
						datfile = datfile.Replace(C_KRC_ROBOTER_KRC_R1.ToUpper(), KRC_R1);
						DatFiles[i] = datfile;
						i++;
						continue;
					}

					DatFiles.RemoveAt(i); // remove non-DAT files
				}
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}
        /// <summary>
        /// Returns false on any exception so that the caller leaves the file unwritten; a file with
        /// no matching lines still returns true.
        /// </summary>
        private bool GetFDATInfo(string[] DatFile)
        {
            // Process FDAT values
            string SEARCHFOR;
            // VW data declares point parameters under VW_MPARA_TYP instead of FDAT.
            if (measCtrl.IsCustomerVW())
            {
                SEARCHFOR = "VW_MPARA_TYP";
            }
            else
            {
                SEARCHFOR = "FDAT";
            }
            try
            {
                FDATList.Clear();
                for (int i = 0; i < DatFile.Length; i++)
                {
                    // Only lines that start with DECL followed directly by the type name are
                    // parsed; other lines that just mention the name are skipped.
                    if (DatFile[i].ToUpper().IndexOf(SEARCHFOR) > -1)
                    {
                        string line = DatFile[i].ToUpper().Trim();
                        int index = line.IndexOf("DECL");
                        if (index == 0)
                        {
                            line = line.Remove(0, "DECL".Length).Trim();
                            index = line.IndexOf(SEARCHFOR);
                            if (index == 0)
                            {
                                line = line.Remove(0, SEARCHFOR.Length).Trim();
                                ParseFDatInfo(line);
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                MessageHelper.SendInfo(e);
                // keep processing more files
                return false;
            }
            return true;
        }       

		/// <summary>
		/// Expects the text after "DECL FDAT", in upper case. Entries without a parsed TOOL_NO and
		/// BASE_NO are dropped, because the -1 defaults fail the final check.
		/// </summary>
		private void ParseFDatInfo(string line)
		{
			//$FDAT_T1[61]={POINT2[] "FIX436", TOOL_NO 61,BASE_NO 0,IPO_FRAME #BASE,
			//$FDAT_A2[61]={POINT2[] "$BCOFF", TOOL_NO 61,BASE_NO 0,IPO_FRAME #BASE,
			//$FDAT_A2[61]={POINT2[] "TP101", TOOL_NO 50,BASE_NO 0,IPO_FRAME #BASE,POINT1[] "TP100" };
			//$FDAT_A2[61]={POINT2[] "$TCPOFF", TOOL_NO 61,BASE_NO 0,IPO_FRAME #BASE,
			//$FDAT_A3[61]={POINT2[] "PTP1B", TOOL_NO 61,BASE_NO 11,IPO_FRAME #BASE,
			//$FDAT_A4[61]={POINT1[] "A41DWK", POINT2[] "$BCOFF", TOOL_NO 1,BASE_NO 0,IPO_FRAME #TOOL }
			//$FDAT_A5[61]={POINT2[] "A5_POINT", TOOL_NO 8,BASE_NO 11,IPO_FRAME #TOOL,POINT1[] "$BCOFF" };

			string FDatName = null;
			string KRLPointName = null;
			string KRLPoint2Name = null;
			int TOOL_NO = -1;
			int BASE_NO = -1;
			try
			{
				// first get FDAT[] structure
				int nEquals = line.IndexOf("=");
				if(nEquals > -1)
				{
					// the basic name INKL '[' and ']'
                    FDatName = line.Substring(0,nEquals).Trim();
                    if (measCtrl.IsCustomerVW())
                    {
                        // VW: strips the last two characters of the declared name to get the
                        // point name.
                        KRLPointName = FDatName.Substring(0, FDatName.Length - 2);
                    }
                    else
                    {
					    // Replaces the first character with X, so FP1 becomes XP1, the name of the
					    // point's E6POS in ParseE6POSInfo.
					    KRLPointName = "X" + FDatName.Substring(1,FDatName.Length-1);
                    }
					// get rid of FDAT[] contents to simplify parsing at this point
					line = line.Remove(0,nEquals + 1).Trim();
				}

				int nIndex = line.IndexOf("TOOL_NO");
				if(nIndex > -1)
				{
					// Each search works on what is left of the line after the previous keyword, so
					// TOOL_NO must come before BASE_NO, as in the samples above.
					line = line.Remove(0,nIndex + "TOOL_NO".Length).Trim();
					nIndex = line.IndexOf(",");
					if(nIndex > -1)
					{
						// A value without a trailing comma is left at -1, and the entry is then
						// dropped.
						TOOL_NO = Int32.Parse(line.Substring(0,nIndex));
					}	
				}

				nIndex = line.IndexOf("BASE_NO");
				if(nIndex > -1)
				{
					line = line.Remove(0,nIndex + "BASE_NO".Length).Trim();
					nIndex = line.IndexOf(",");
					if(nIndex > -1)
					{
						BASE_NO = Int32.Parse(line.Substring(0,nIndex));
					}	
				}
        
                if (!measCtrl.IsCustomerVW())
                {
                    // Searched after BASE_NO; a POINT2 placed before TOOL_NO in the line has
                    // already been cut away by then.
                    nIndex = line.IndexOf("POINT2[]");
                    if (nIndex > -1)
                    {
                        line = line.Remove(0, nIndex + "POINT2[]".Length).Trim();
                        line = line.TrimStart('"').Trim();
                        nIndex = line.IndexOf("\"");
                        if (nIndex > 0)
                        {
                            KRLPoint2Name = line.Substring(0, nIndex).Trim();
                        }
                    }
                }

			    // only capture these points that we can use
			    if(FDatName != null && KRLPointName != null && TOOL_NO >= 0 && BASE_NO >= 0)
			    {
				    FDATInfo fdat = new FDATInfo();
				    fdat.Name = FDatName;
				    fdat.Point = KRLPointName;
				    fdat.Tool = TOOL_NO;
				    fdat.Base = BASE_NO;
				    FDATList.Add(fdat);

				    // A second entry maps the POINT2 name to the same tool and base, so
				    // IsBaseWorld finds either name.
				    if(KRLPoint2Name != null)
				    {
					    // double this information for POINT2
					    FDATInfo fdat1 = new FDATInfo();
					    fdat1.Name = FDatName;
					    fdat1.Point = KRLPoint2Name;
					    fdat1.Tool = TOOL_NO;
					    fdat1.Base = BASE_NO;
					    FDATList.Add(fdat1);					
				    }
			    } // don't capture other points
			}
			catch(Exception e)
			{
				// keep processing
				MessageHelper.SendInfo(e);
			}
		}
		
		/// <summary>
		/// Recomputes only points whose FDAT base is 0 (world). Returns false on any exception, and
		/// the caller then discards all changes to the file.
		/// </summary>
		private bool UpdateE6Pos(ref string[] DatFile)
		{
			//$E6POS_II8={X -4.85053444,Y 8.67119026,Z -114.650864,A 39.9916000,B 16.3949985,C -70.9712448,S 6,T 36,E1 -254.177155,E2 0.0, E3 0.0, E4 0.0, E5 0.0, E6 0.0}// DECL E6POS Name ={Posvalues}

            string SEARCHFOR = "E6POS";
            try
            {
                for (int i = 0; i < DatFile.Length; i++)
                {
                    if (DatFile[i].ToUpper().IndexOf(SEARCHFOR) > -1)
                    {
                        string line = DatFile[i].ToUpper().Trim();
                        int index = line.IndexOf("DECL");
                        if (index == 0)
                        {
                            line = line.Remove(0, "DECL".Length).Trim();
                            index = line.IndexOf(SEARCHFOR);
                            if (index == 0)
                            {
                                line = line.Remove(0, SEARCHFOR.Length).Trim();
                                E6POSInfo E6 = ParseE6POSInfo(line);

                                // When ParseE6POSInfo returns null, E6.Name throws here; the
                                // exception aborts the whole file.
                                if (IsBaseWorld(E6.Name))
                                {
                                    // the point is in BASE[0] (WORLD)
                                    // move base to the target and then 
                                    // calculate the new point(E6)

                                    CalcMeasurement.GlobalFuncs CalcFunction = new CalcMeasurement.GlobalFuncs();
                                    // E6.XYZABC ==> frTaregtBase
                                    // E6.E1to6 ==> frTargetE
                                    // measuredData.dNewData ==> frMasterP

                                    CalcMeasurement.CFrameWrapper frTargetBaseTmp = new CalcMeasurement.CFrameWrapper(
                                        E6.XYZABC[0],
                                        E6.XYZABC[1],
                                        E6.XYZABC[2],
                                        E6.XYZABC[3],
                                        E6.XYZABC[4],
                                        E6.XYZABC[5]);
                                    CalcMeasurement.FrameWrapper frTargetBase = frTargetBaseTmp.GetFrameWrapper();

                                    CalcMeasurement.CFrameWrapper frTargetETmp = new CalcMeasurement.CFrameWrapper(
                                        0, 0, E6.E1to6[0], 0, 0, 0);
                                    CalcMeasurement.FrameWrapper frTargetE = frTargetETmp.GetFrameWrapper();

                                    CalcMeasurement.CFrameWrapper frMasterPTmp = new CalcMeasurement.CFrameWrapper(
                                        measuredData.dNewData[0],
                                        measuredData.dNewData[1],
                                        measuredData.dNewData[2],
                                        measuredData.dNewData[3],
                                        measuredData.dNewData[4],
                                        measuredData.dNewData[5]);
                                    CalcMeasurement.FrameWrapper frMasterP = frMasterPTmp.GetFrameWrapper();

                                    // Writes the recomputed target into frTargetBase, whose values
                                    // are read back below.
                                    CalcFunction.CalcNewPos(
                                        measuredData.frERSYSROOT, measuredData.frET1_TA1KR, measuredData.frET1_TFLA3,
                                        frTargetE, frMasterP, frTargetBase
                                        );

                                    E6.XYZABC[0] = (float)frTargetBase.GetX();
                                    E6.XYZABC[1] = (float)frTargetBase.GetY();
                                    E6.XYZABC[2] = (float)frTargetBase.GetZ();
                                    E6.XYZABC[3] = (float)frTargetBase.GetA();
                                    E6.XYZABC[4] = (float)frTargetBase.GetB();
                                    E6.XYZABC[5] = (float)frTargetBase.GetC();
                                    
                                    // ReplaceE6Pos returns null on error, which would put a null
                                    // line into the file content.
                                    DatFile[i] = ReplaceE6Pos(DatFile[i], E6);
                                }
                            }
                        }
                    }
                } // end of for loop
            }
            catch(Exception e)
            {
                MessageHelper.SendInfo(e);
				// keep processing more file lines
                return false;
            }
            return true;
        }
        /// <summary>
        /// Expects the text after "DECL E6POS". Returns null when there is no '=' or on a parse
        /// error.
        /// </summary>
        private E6POSInfo ParseE6POSInfo(string line)
        {
            E6POSInfo E6 = null;
			// Keyword order from E6POSKeywords: X Y Z A B C S T E1..E6, so index 6 is S, 7 is T
			// and 8..13 are E1..E6.
			float[] E6val = new float[14]; // no. of keywords in array E6POSKeywords
			string KRLName = null;

            try
            {
				int nEquals = line.IndexOf("=");
				if(nEquals > -1)
				{
                    if (measCtrl.IsCustomerVW())
                    {
                        KRLName = line.Substring(0, nEquals).Trim();
                    }
                    else
                    {
					    // KRL names the point's E6POS XP1 and its FDAT FP1; ParseFDatInfo turns
					    // FP1 into XP1, so the IsBaseWorld lookup matches the name as declared.
					    KRLName = line.Substring(0,nEquals).Trim();
                    }
					line = line.Remove(0,nEquals + 1).Trim();
				}
                
				// get values for each of the non-null keywords
				int index = 0;
				int nIndex;
				foreach(string param in E6POSInfo.E6POSKeywords)
				{
					// Keywords are searched in order on the shrinking line; a missing keyword
					// shifts later values down a slot. A value ends at ',' or, the last one, at '}'.
					nIndex = line.IndexOf(param);
					if(nIndex > -1)
					{
						line = line.Remove(0,nIndex + param.Length).Trim();
						nIndex = line.IndexOfAny(new char[] {',', '}'});
						if(nIndex > -1)
						{
							// KRL writes a decimal point whatever the system's culture.
							E6val[index++] = Single.Parse(line.Substring(0,nIndex), System.Globalization.CultureInfo.InvariantCulture);
						}	
					}
				}

				if(KRLName != null)
				{
					E6 = new E6POSInfo();
					E6.Name = KRLName;
					
					index = 0;
					for(;index<6;index++) // convert from keyword array to X Y Z A B C E1 E2 E3 E4 E5 E6
					{
						E6.XYZABC[index] = E6val[index];
						E6.E1to6[index] = E6val[index+8];
					}
                    E6.S = (int)E6val[6];
                    E6.T = (int)E6val[7];
				}
            }
            catch(Exception e)
            {
				MessageHelper.SendInfo(e);
                return null;
            }

            return E6;
        } 
        /// <summary>
        /// Replaces only the text between the first '{' and the first '}' and keeps any trailing
        /// comment. Returns null if there are no braces.
        /// </summary>
        private string ReplaceE6Pos(string OrigLine, E6POSInfo E6)
        {
            try
            {
                // find first '{'
                int col_open_brace_index = OrigLine.IndexOf("{") + 1;
                // find first '}'
				int col_close_brace_index = OrigLine.IndexOf("}");

                string NewLine1 = OrigLine.Remove(col_open_brace_index, col_close_brace_index - col_open_brace_index);

                return NewLine1.Insert(col_open_brace_index, E6.GetStringValue());
            }
            catch(Exception e)
            {
                MessageHelper.SendInfo(e);
                return null;
            }
        }

        /// <summary>
        /// The first FDAT entry with a matching name decides; unknown points count as not world and
        /// stay unchanged.
        /// </summary>
        private bool IsBaseWorld(string PointName)
        {
            foreach (FDATInfo fdat in FDATList)
            {
                if (fdat.Point == PointName)
                {
                    if (fdat.Base == 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

		#endregion

        #region UNIT TEST

        public void UnitTest_GetFDATInfo(string[] DatFile)
        {
            GetFDATInfo(DatFile);
        }

        public void UnitTest_UpdateE6Pos(ref string[] DatFile)
        {
           UpdateE6Pos(ref DatFile);
        }
        #endregion
    }
}
