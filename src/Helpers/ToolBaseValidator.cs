/*
 * Checks tool and base numbers against the controller's TOOL_TYPE[] and BASE_TYPE[] arrays, which
 * are read into string arrays when the validator is built, and then checks the machine frame data
 * that the base refers to. AreToolAndBaseValid is the entry point: it runs the tool and base
 * checks and, only for a valid base, the machine check, and each rejection with a known reason
 * goes to MessageHelper. The VW subclass also reads ADV_TOOL[] and uses the tool number for all
 * three checks. Until an array is read it is empty, and its check then passes only number 0.
 */
using System;

using BelneVel.KRLDom;

namespace BelneVel.Measurement.Helpers
{
	public class ToolBaseValidator
	{
		/// <summary>
		/// Used only for IsEKOnly, which picks the machine message and its number in
		/// IsMachineValid.
		/// </summary>
		protected Measurement measCtrl = null;
		// Empty until the controller's types are read, so after a failed read only number 0 is valid.
		protected string[] strToolTypes = new string[0];
		protected string[] strBaseTypes = new string[0];
		
		//-----------------------------------------------
		public ToolBaseValidator(Measurement measCtrl)
		{
			this.measCtrl = measCtrl;
			// GetKRLData is virtual, so for ToolBaseValidatorVW this already runs the override,
			// before the subclass constructor body.
			GetKRLData();
		}

		//-----------------------------------------------
		public virtual bool AreToolAndBaseValid(int nTool, int nBase)
		{
			bool bToolIsValid = true;
			bool bBaseIsValid = true;
            bool bMachIsValid = true;   
			
			// Both checks run even when the tool fails, so each invalid number sends its own
			// message.
			bToolIsValid = IsToolValid(nTool);
			bBaseIsValid = IsBaseValid(nBase);
            if (bBaseIsValid)
            {
                // A base that is out of range or undefined skips the machine check, so its machine
                // data is never read.
                bMachIsValid = IsMachineValid(nBase);
            }

			if(bToolIsValid == true && bBaseIsValid == true)
			{
                // Example: tool 3 and base 2 both defined, but the machine entry of base 2 has
                // MECH_TYPE #NONE, so the result is false with a machine message.
                return bMachIsValid;
			}

			return false;
		}

		//-----------------------------------------------
		protected virtual void GetKRLData()
		{
			// If BASE_TYPE[] fails after TOOL_TYPE[] was read, the tool array keeps its new values
			// and the base array its previous ones.
			try
			{
				// tool
				BelneVel.KRLDom.ArrayValue toolTypes = (BelneVel.KRLDom.ArrayValue) (Measurement.Robot.KRLVariables["TOOL_TYPE[]"].ADSValue);
				strToolTypes = new string[toolTypes.Count];
				for (int i=0; i<toolTypes.Count; i++)
				{
					strToolTypes[i] = toolTypes[i].Value.ToString();
				}

				// base
				BelneVel.KRLDom.ArrayValue baseTypes = (BelneVel.KRLDom.ArrayValue) (Measurement.Robot.KRLVariables["BASE_TYPE[]"].ADSValue);
				strBaseTypes = new string[baseTypes.Count];
				for (int i=0; i<baseTypes.Count; i++)
				{
					strBaseTypes[i] = baseTypes[i].Value.ToString();
				}
			}
			catch( Exception e )
			{	
				MessageHelper.SendInfo(e);
			}
		}

		//-----------------------------------------------
		protected bool IsToolValid(int nTool)
		{
			string [] strInfo = new string[1];
			bool bToolIsValid = true;

			// Number 0 is allowed, and 1..Length maps to array index n-1. If GetKRLData failed,
			// strToolTypes is empty and only 0 passes.
			if(nTool < 0 || nTool > strToolTypes.Length)
			{
				bToolIsValid = false;
			}

			// Only a "#NONE" entry sends ErrorToolNotDefined; a number out of range is rejected
			// without a message. Example with 16 entries: 17 fails silently, and 5 with entry
			// index 4 "#NONE" sends "5".
			if(bToolIsValid == true
				&& strToolTypes.Length > 0
				&& nTool > 0
				&& strToolTypes.GetValue(nTool-1).ToString().Equals("#NONE"))
			{
				strInfo[0] = nTool.ToString();
				MessageHelper.SendInfo(Messages.ErrorToolNotDefined, strInfo);
				bToolIsValid = false;
			}

			return bToolIsValid;
		}

		//-----------------------------------------------
		protected virtual bool IsBaseValid(int nBase)
		{
			string [] strInfo = new string[1];
			bool bBaseIsValid = true;

			if(nBase < 0 || nBase > strBaseTypes.Length)
			{
				bBaseIsValid = false;
			}

			// Same rule as IsToolValid, on BASE_TYPE: 0 passes, out of range fails silently, a
			// "#NONE" entry sends ErrorBaseNotDefined.
			if(bBaseIsValid == true
				&& strBaseTypes.Length > 0
				&& nBase > 0
				&& strBaseTypes.GetValue(nBase-1).ToString().Equals("#NONE"))
			{
				strInfo[0] = nBase.ToString();
				MessageHelper.SendInfo(Messages.ErrorBaseNotDefined, strInfo);
				bBaseIsValid = false;
			}

            return bBaseIsValid;
		}

        /// <summary>
        /// Reads the base's MACHINE_FRAME_DAT entry and fails only when it points to a MACHINE_DEF
        /// entry whose MECH_TYPE is "#NONE", or when reading throws.
        /// </summary>
        protected virtual bool IsMachineValid(int nBase)
        {
            string[] strInfo = new string[1];
            if (nBase == 0) // BASE[0] exception , since base is world there's no base nable for external kinematics. 
            {
                return true;
            }
            try
            {
                string strMachVar = string.Format("MACHINE_FRAME_DAT[{0}]", nBase) + ".MACH_DEF_INDEX";
                int nMachDefIndex = Measurement.Robot.KRLVariables[strMachVar].ConvertToInt32(true);
                // An index of 0 or less means no machine entry, and the base passes.
                if (nMachDefIndex > 0)
                {
                    // The brackets hold the index variable's name, giving
                    // "MACHINE_DEF[MACHINE_FRAME_DAT[2].MACH_DEF_INDEX].MECH_TYPE" for base 2.
                    string strMachDefVar = string.Format("MACHINE_DEF[{0}]", strMachVar) + ".MECH_TYPE";

                    string MechType = Measurement.Robot.KRLVariables[strMachDefVar].ConvertToString(true);
                    if (MechType.Equals("#NONE"))
                    {
                        if (measCtrl.IsEKOnly)
                        {
                            // External-kinematics-only mode reports the index minus one, e.g.
                            // index 3 as "2"; otherwise the index is reported as read.
                            strInfo[0] = ((Measurement.Robot.KRLVariables[strMachVar].ConvertToInt32(true)) - 1).ToString();
                            MessageHelper.SendInfo(Messages.ErrorExtKinNotDefined, strInfo);
                        }
                        else
                        {
                            strInfo[0] = Measurement.Robot.KRLVariables[strMachVar].ConvertToString(true);
                            MessageHelper.SendInfo(Messages.ErrorMachineNotDefined, strInfo);
                        }
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                MessageHelper.SendInfo(e);
                // A variable that can't be read or converted makes the base invalid.
                return false;
            }
            return true;
        }
    }
    

    /// <summary>
    /// Validator for the VW layout, where the tool number selects the tool, base and machine
    /// entries and ADV_TOOL[] decides which checks apply.
    /// </summary>
    public class ToolBaseValidatorVW : ToolBaseValidator
    {
        /// <summary>
        /// Null until ADV_TOOL[] is read; if that read fails, strBaseTypes is emptied so no nonzero
        /// number reaches code that indexes this array.
        /// </summary>
        protected string[] strAdvTool;


        //-----------------------------------------------
        public ToolBaseValidatorVW(Measurement measCtrl)
            : base(measCtrl)
        {
            // Second read of all arrays: the base constructor has already run this override once.
            GetKRLData();
        }

        //-----------------------------------------------
        public override bool AreToolAndBaseValid(int nTool, int nBase)
        {
            bool bToolIsValid = true;
            bool bBaseIsValid = true;
            bool bMachIsValid = true;   

            bToolIsValid = IsToolValid(nTool);
            // In the VW layout the tool number also selects the base and machine entries.
            bBaseIsValid = IsBaseValid(nTool);
            if (bBaseIsValid)
            {
                bMachIsValid = IsMachineValid(nTool);
            }

            if (bToolIsValid == true && bBaseIsValid == true)
            {
                return bMachIsValid;
            }

            return false;
        }

        //-----------------------------------------------
        protected override void GetKRLData()
        {
            // Fills strToolTypes and strBaseTypes first; the base check below indexes both
            // together with strAdvTool.
            base.GetKRLData();

            try
            {
                // tool
                BelneVel.KRLDom.ArrayValue toolTypes = (BelneVel.KRLDom.ArrayValue)( Measurement.Robot.KRLVariables["ADV_TOOL[]"].ADSValue );
                strAdvTool = new string[toolTypes.Count];
                for (int i = 0; i < toolTypes.Count; i++)
                {
                    strAdvTool[i] = toolTypes[i].Value.ToString();
                }
            }
            catch (Exception e)
            {
                MessageHelper.SendInfo(e);
                // without the tool modes no number but 0 passes the base check
                strBaseTypes = new string[0];
            }
        }

        //-----------------------------------------------
        protected override bool IsBaseValid(int nTool)
        {
            string[] strInfo = new string[1];
            bool bBaseIsValid = true;

            // Range is checked against BASE_TYPE only; 0 then passes without looking at ADV_TOOL.
            if (nTool < 0 || nTool > strBaseTypes.Length)
            {
                return false;
            }

            if (nTool == 0)
            {
                return true;
            }

            // The base entry is ignored only when ADV_TOOL is "#STANDARD" and TOOL_TYPE is
            // "#BASE"; in any other combination a "#NONE" base entry fails. Example: tool 4 with
            // "#STANDARD", "#BASE" and base entry "#NONE" passes.
            if (    !strAdvTool.GetValue(nTool - 1).ToString().Equals("#STANDARD")
                    || !strToolTypes.GetValue(nTool - 1).ToString().Equals("#BASE")
               )
            {
                // check base   
                if (bBaseIsValid == true
                    && strBaseTypes.Length > 0
                    && nTool > 0
                    && strBaseTypes.GetValue(nTool - 1).ToString().Equals("#NONE"))
                {
                    strInfo[0] = nTool.ToString();
                    MessageHelper.SendInfo(Messages.ErrorBaseNotDefined, strInfo);
                    bBaseIsValid = false;
                }
            }

            return bBaseIsValid;
        }


        /// <summary>
        /// Same machine check as the base class, but only for tool entries whose ADV_TOOL value is
        /// "#TOOL_EXAX"; every other entry, and 0, passes.
        /// </summary>
        protected override bool IsMachineValid(int nTool)
        {

            string[] strInfo = new string[1];
            if (nTool == 0)
            {
                return true;
            }
            else
            {
                if (strAdvTool.GetValue(nTool - 1).Equals("#TOOL_EXAX"))
                {
                    try
                    {
                        string strMachVar = string.Format("MACHINE_FRAME_DAT[{0}]", nTool) + ".MACH_DEF_INDEX";
                        int nMachDefIndex = Measurement.Robot.KRLVariables[strMachVar].ConvertToInt32(true);
                        if (nMachDefIndex > 0)
                        {
                            string strMachDefVar = string.Format("MACHINE_DEF[{0}]", strMachVar) + ".MECH_TYPE";

                            string MechType = Measurement.Robot.KRLVariables[strMachDefVar].ConvertToString(true);
                            if (MechType.Equals("#NONE"))
                            {
                                if (measCtrl.IsEKOnly)
                                {
                                    strInfo[0] = ((Measurement.Robot.KRLVariables[strMachVar].ConvertToInt32(true)) - 1).ToString();
                                    MessageHelper.SendInfo(Messages.ErrorExtKinNotDefined, strInfo);
                                }
                                else
                                {
                                    strInfo[0] = Measurement.Robot.KRLVariables[strMachVar].ConvertToString(true);
                                    MessageHelper.SendInfo(Messages.ErrorMachineNotDefined, strInfo);
                                }
                                return false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MessageHelper.SendInfo(e);
                        return false;
                    }
                    return true;
                }

                return true;
            }
        }
    }    
}
