using FMU.View;

namespace FMU.ViewModel
{
    /// <summary>
    /// The window area that shows the current screen.
    /// </summary>
    public interface IContentContainer
    {
        /// <summary>
        /// Replaces the shown screen with the given view.
        /// </summary>
        void SetContent(IView content);

        void ResetContentSize();

        void ProcessRequest();
    }
}
