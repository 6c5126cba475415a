/*
 * A ListBox of layers that the user can reorder by dragging. Moving the mouse with the left button
 * held over the selected item starts a Move drag that carries its ListBoxItem. Dropping on another
 * item moves the dragged layer to that item's index in the ObservableCollection<ILayerItem> taken
 * from DataContext. Both handlers then pass the event on to the ListBox's own handling.
 */
using LogoMaker.DESKTOP.Handlers;
using LogoMaker.DESKTOP.Models;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LogoMaker.DESKTOP.Views.Controls
{
    public partial class LayerControl : ListBox
    {
        private ObservableCollection<ILayerItem> _layerItems;

        public LayerControl()
        {
            InitializeComponent();

            DataContextChanged += LayerControl_DataContextChanged;
        }

        #region Events
        private void LayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast leaves _layerItems null when DataContext is not an
            // ObservableCollection<ILayerItem>, and drops then reorder nothing.
            _layerItems = e.NewValue as ObservableCollection<ILayerItem>;
        }

        private void ImageLayerListBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var position = e.GetPosition(this);

                if (VisualTreeHelper.HitTest(this, position) is HitTestResult hitTestResult)
                {
                    // FindVisualParent walks up from the hit visual to its ListBoxItem, and a drag
                    // starts only when that item holds the current selection.
                    if (Common.Utilities.Handlers.ControlHandler.FindVisualParent<ListBoxItem>(hitTestResult.VisualHit) is ListBoxItem listBoxItem && listBoxItem.Content == SelectedItem)
                    {
                        var dataObject = new DataObject(listBoxItem);

                        // DoDragDrop blocks until the drag ends, so the drop handler runs before
                        // this returns.
                        DragDrop.DoDragDrop(listBoxItem, dataObject, DragDropEffects.Move);

                        e.Handled = true;
                    }
                }
            }

            OnMouseMove(e);
        }

        private void ImageLayerListBox_Drop(object sender, DragEventArgs e)
        {
            if (ItemsSource != null)
            {
                var position = e.GetPosition(this);

                if(VisualTreeHelper.HitTest(this, position) is HitTestResult hitTestResult)
                {
                    // The source is the DataContext of the ListBoxItem carried in the DataObject,
                    // and the target is the DataContext of the item under the drop point.
                    if (((e.Data.GetData(typeof(ListBoxItem)) as ListBoxItem)?.DataContext is ILayerItem sourceControlItem)
                        && Common.Utilities.Handlers.ControlHandler.FindVisualParent<ListBoxItem>(hitTestResult.VisualHit)?.DataContext is ILayerItem targetControlItem)
                    {
                        if (targetControlItem != sourceControlItem)
                        {
                            // Example: with [A,B,C,D], dropping A on C calls Move(0,2), which
                            // gives [B,C,A,D]; the dragged layer takes the target's index.
                            _layerItems?.Move(_layerItems.IndexOf(sourceControlItem), _layerItems.IndexOf(targetControlItem));
                        }

                        e.Handled = true;
                    }
                }
            }

            OnDrop(e);
        }
        #endregion
    }
}
