/*
 * Reuses the ABCWorld tool save state, including its page, labels and bar, for the CalPlate
 * method. Only SaveData differs: it stores points under TOOL_ABC_CALPLATE while still logging
 * through LogDataToolABCWorld with that key.
 */
using BelneVel.Measurement.Methods.MethodToolABCWorld.States;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolABCCalPlate.States
{
    public class StateSaveDataToolABCCalPlate : StateSaveDataToolABCWorld
    {

        public StateSaveDataToolABCCalPlate(Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }

        protected override bool SaveData()
        {
            // As in the parent, every step after SaveTool runs only when it returns true, and that
            // result is passed back.
            bool bok = measuredData.SaveTool(measuredData.GetOriNewDataInString(), "#BASE");                    
            if (bok)
            {
                measuredData.SaveRefPtOri();
                measuredData.SaveMeasuredPointsTool(LanguageKey.TOOL_ABC_CALPLATE, 2);
                measuredData.LogDataToolABCWorld(LanguageKey.TOOL_ABC_CALPLATE);
                measuredData.VWSetCurToolBase(measuredData.nToolNum); 
            }
            return bok;
        }

    }
}
