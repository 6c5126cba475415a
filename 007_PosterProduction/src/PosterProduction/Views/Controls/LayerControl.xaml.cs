/*
 * A list box of layers that lets the user reorder items by dragging. Moving the mouse with the
 * left button held over the selected item starts a drag that carries that item's ListBoxItem.
 * Dropping it on another item moves the dragged entry to the target's position in the collection
 * taken from the DataContext. Reordering happens only when that DataContext is an
 * ObservableCollection<ILayerItem>.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common.Utilities.Handlers;
using PosterProduction.Models;

namespace PosterProduction.Views.Controls
{
    /// <summary>
    /// LayerControl.xaml 的交互逻辑
    /// </summary>
    public partial class LayerControl : ListBox
    {
        /// <summary>
        /// Captured from DataContext on each change; it is null when the new context is not an
        /// ObservableCollection&lt;ILayerItem&gt;, and then drops leave the order unchanged.
        /// </summary>
        private ObservableCollection<ILayerItem> _layerItems;

        public LayerControl()
        {
            InitializeComponent();

            DataContextChanged += LayerControl_DataContextChanged;
        }

        private void LayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _layerItems = e.NewValue as ObservableCollection<ILayerItem>;
        }

        private void ImageLayerListBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point currentPosition = e.GetPosition(this);

                HitTestResult result = VisualTreeHelper.HitTest(this, currentPosition);

                if (result != null)
                {
                    ListBoxItem listBoxItem = ControlHandler.FindVisualParent<ListBoxItem>(result.VisualHit);

                    // Only the item that is already selected can start a drag; the check compares
                    // the container's content with SelectedItem, not the container itself.
                    if (listBoxItem != null && listBoxItem.Content == this.SelectedItem)
                    {
                        DataObject data = new DataObject(listBoxItem);
                        // DoDragDrop blocks until the drop completes or is cancelled; the
                        // ListBoxItem container is the payload that the drop handler reads back by
                        // type.
                        DragDrop.DoDragDrop(listBoxItem, data, DragDropEffects.Move);
                        e.Handled = true;
                    }
                }

            }
            base.OnMouseMove(e);
        }

        private void ImageLayerListBox_Drop(object sender, DragEventArgs e)
        {
            if (ItemsSource != null)
            {
                Point currentPosition = e.GetPosition(this);

                HitTestResult result = VisualTreeHelper.HitTest(this, currentPosition);

                if (result != null)
                {
                    // The dragged data item is recovered from the container's DataContext; a drop
                    // with no ListBoxItem payload is ignored.
                    var prevItem = (e.Data.GetData(typeof(ListBoxItem)) as ListBoxItem)?.DataContext;

                    if (prevItem != null)
                    {
                        var targetListBoxItem = ControlHandler.FindVisualParent<ListBoxItem>(result.VisualHit);

                        var targetItem = targetListBoxItem?.DataContext;

                        if (targetItem != null)
                        {
                            if (targetItem != prevItem)
                            {

                                // Example: with A, B, C, D, dragging A onto C calls Move(0, 2) and
                                // gives B, C, A, D, so the moved item takes the target's index.
                                _layerItems?.Move(_layerItems.IndexOf((ILayerItem)prevItem),
                                    _layerItems.IndexOf((ILayerItem)targetItem));
                            }

                            // A drop onto the dragged item itself changes nothing but is still
                            // marked handled.
                            e.Handled = true;
                        }
                    }
                }
            }

            base.OnDrop(e);
        }
    }
}
