using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RemoveWatermark
{
    /// <summary>
    /// 属性变更通知基类
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 值不同时赋值并通知，返回是否已变更
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values return false without raising PropertyChanged;
            // EqualityComparer<T>.Default covers null and value types.
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            // Stored before notifying, so handlers read the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
