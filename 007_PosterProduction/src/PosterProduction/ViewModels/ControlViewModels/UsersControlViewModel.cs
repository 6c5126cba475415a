using Common.Sqlite.Service.Shared;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using PosterProduction.Models;
using System.Collections.ObjectModel;
using System.Linq;

namespace PosterProduction.ViewModels.ControlViewModels
{
    /// <summary>
    /// 我的作品：用户保存的海报（数据库中的可再编辑模板）
    /// </summary>
    public class UsersControlViewModel : ViewModelBase
    {
        public ObservableCollection<TemplateMaterial> UserProductObservableCollection { get; } = new ObservableCollection<TemplateMaterial>();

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
            // Cleared first so each Loaded rebuilds the list instead of appending duplicates.
            UserProductObservableCollection.Clear();
            // ToList reads all rows before the collection changes; newest first by CreateTime,
            // with BackgroundType and Background left at their defaults.
            foreach (var item in DBContextService.Instance.UserProduct.OrderByDescending(x => x.CreateTime).ToList())
            {
                // 作品编号即其模板的 SampleID
                UserProductObservableCollection.Add(new TemplateMaterial
                {
                    SampleID = item.ProductID,
                    SampleName = item.FileName,
                    Base64 = item.Base64,
                    IsUserCustom = true
                });
            }
        }
    }
}
