namespace FMU.ViewModel
{
    /// <summary>
    /// Told by the state manager after each screen change, once the new screen is shown.
    /// </summary>
    public interface IStateChangedListener
    {
        void OnStateChanged(Statemanager.FMUState state);
    }
}
