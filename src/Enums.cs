/*
 * Declares the enumerations shared by the measurement code: a frame prefix choice, frame kinds,
 * the interpolation frame mode, machine kinds, the kinds of object measured, and the message codes
 * passed to MessageHelper.
 */
namespace BelneVel.Measurement
{
	/// <summary>
	/// Summary description for Enums.
	/// </summary>
    public enum FramePrefix
    {
        /// <summary>
        /// Without explicit values these number from 0, so WithFramePrefix is 0 and
        /// WithoutFramePrefix is 1.
        /// </summary>
        WithFramePrefix,
        WithoutFramePrefix
    }

    public enum FrameType
    {
        None = 0,
        Tool = 1,
        Base = 2,
        Machine = 3,
        EKBase = 4
    }

    public enum IPOMODE  // IPOMODE: $IPO_FRAME;
    {
        TCP = 0,// $IPO_FRAME = #TCP
        BASE = 1// $IPO_FRAME = #BASE
    }

    public enum MachineType
    {
        None = 0,
        ExtKin = 1,
        Robot = 2,
        LinkedKin = 3
    }

    public enum MeasureThing
    {
        /// <summary>
        /// The first four members share names and numbers with FrameType, from None = 0 to Machine
        /// = 3.
        /// </summary>
        None = 0,
        Tool = 1,
        Base = 2,
        Machine = 3,
        Workpiece = 4,
        FixedTool = 5,
        RemoteTool = 6,
        RemoteBase = 7,
        AxisLoad = 8
    }

    /// <summary>
    /// Explicit codes; a new entry needs a free number that keeps the existing ones unchanged.
    /// </summary>
    public enum Messages
    {
        ErrorApplication = 0,
        ErrorNameExists = 1,
        ErrorOnlyDigits = 2,
        FormatError = 3,
        ErrorRangeOverflow = 4,
        /// <summary>
        /// ToolBaseValidator sends this and ErrorBaseNotDefined with the rejected number as the
        /// only text argument.
        /// </summary>
        ErrorToolNotDefined = 5,
        ErrorBaseNotDefined = 6,
        ErrorMachineNotDefined = 7,
        ErrorExtKinNotDefined = 8,
        ErrorCannotLinkToSelf = 9,
        ErrorMachineNotCal = 10,
        ErrorLoggingFailed = 11,
        ErrorReadingTolerances = 12,
        ErrorWritingTolerances = 13,
        ErrorReadingPoints = 14,
        ErrorWritingPoints = 15,
        ErrorNotT1Mode = 16,
        ErrorPointInvalid = 17,
        ErrorOptionNotEnabled = 18,
        ErrorNoKRCForMachine = 19,
        ErrorCannotCalToSelf = 20,
        ErrorCannotCalFrameOnSelf = 21,
        ErrorStringNotFound = 22,
        ErrorRangeMaxToolErr = 23,
        ErrorRangeMinBaseAngle = 24,
        ErrorRangeMinBaseDist = 25,
        ErrorRangeMinToolDist = 26,
        ErrorSaveChanges = 27,
        ErrorFixedToolDefaultsNull = 28,
        ErrorCannotUpdateMachineData = 29,
        ErrorUpdatePoints = 30,
        TextMiscError = 31,
        /// <summary>
        /// StateUpdatePoints passes this member's name, from ToString, as text to KRCFileContent,
        /// so renaming the member changes that text.
        /// </summary>
        ErrorFailedUpdateDatFile = 32,
        ErrorPointUpdateCanceled = 33,
        ErrorPointUpdateAborted = 34,
        ErrorCannotUpdateVarInDat = 35,
        ErrorNoLinearTrack = 36,
        ErrorExtMachRootNotPossibleForErsysOrNone = 37
    }
}
