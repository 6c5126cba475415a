// Stands in for HandyControl's SearchBar: a text box for the search text.
using System.Windows.Controls;

namespace HandyControl.Controls
{
    public class SearchBar : TextBox
    {
    }
}
