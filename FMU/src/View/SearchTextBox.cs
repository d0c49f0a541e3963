using System.Windows.Controls;

namespace FMU.View
{
    /// <summary>
    /// The font browser's search box.
    /// </summary>
    public class SearchTextBox : TextBox
    {
    }
}
