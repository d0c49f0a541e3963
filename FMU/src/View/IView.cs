namespace FMU.View
{
    /// <summary>
    /// A screen that the state manager puts into the main window's content area.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Whether the view is expanded horizontally, needed for page transition animation.
        /// </summary>
        bool IsExpandedView();

        /// <summary>
        /// Resets the view to its default size.
        /// </summary>
        void ResetViewSize();
    }
}
