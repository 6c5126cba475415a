/*
 * Raises PropertyChanged using the caller's member name by default, so a setter such as
 * SelectDrawTool needs no name; nothing happens when no handler is attached.
 */
using PosterProduction.DrawTools;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PosterProduction.DrawTools
{
    public partial class DrawingCanvas
    {
        #region 属性改变事件统一处理

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
