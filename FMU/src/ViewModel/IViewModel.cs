namespace FMU.ViewModel
{
    /// <summary>
    /// Marks the view model behind a screen; the state manager pairs each one with its view.
    /// </summary>
    public interface IViewModel
    {
    }
}
