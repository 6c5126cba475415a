using Common.Sqlite.Service.Shared;
using Common.Sqlite.Service.Shared.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.Linq;

namespace LogoMaker.DESKTOP.ViewModels.ControlViewModels
{
    /// <summary>
    /// 用户作品控件ViewModel
    /// </summary>
    public class UsersControlViewModel : ViewModelBase
    {
        public ObservableCollection<UserProduct> UserProductObservableCollection { get; } = new ObservableCollection<UserProduct>();

        /// <summary>
        /// 列表加载（每次显示时重新读取数据库）
        /// </summary>
        public RelayCommand LoadedCommand { get; private set; }

        public UsersControlViewModel()
        {
            LoadedCommand = new RelayCommand(Loaded);
        }

        private void Loaded()
        {
            // Cleared first because Loaded runs on every display; otherwise each showing would
            // append the rows again.
            UserProductObservableCollection.Clear();
            // ToList reads all rows before the collection changes; newest products come first by
            // CreateTime.
            foreach (var item in DBContextService.Instance.UserProduct.OrderByDescending(x => x.CreateTime).ToList())
            {
                UserProductObservableCollection.Add(item);
            }
        }
    }
}
