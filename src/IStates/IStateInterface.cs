/*
 * Declares what the main program calls on each measurement state: page display, language, focus
 * and visibility, soft-key actions such as cancel, return, measure and move to point, loading
 * defaults, IPO frame choice, renaming and parameter steps.
 */
using BelneVel.KRLDom;
using BelneVel.KrcFileLib;

namespace BelneVel.Measurement.IStates
{
    /// <summary>
    /// IStateInterface used by main program for states
    /// </summary>
    public interface IStateInterface
    {
        void ShowPage();
        void NewLanguage();
        void SetFocus();
        void Visible( bool bIsVisible );

        void Cancel();
        IStateInterface CancelSpecial();
        IStateInterface Return();
        bool Measure();
        string GetStateSKBar();

        void MoveToPoint();
        IStateInterface MeasPoints();
        void DefaultLoad();
        void DefaultTolerances();
        void SetIPOBase();
        void SetIPOTCP();
        void ChangeName();
        void IncParam( bool bPlus );
    }
}
