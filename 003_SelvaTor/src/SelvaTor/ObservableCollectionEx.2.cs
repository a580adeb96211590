using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Threading;

namespace SelvaTor
{
    /// <summary>
    /// ObservableCollection that raises CollectionChanged on each subscriber's own dispatcher
    /// thread, so WPF-bound views can observe changes made from worker threads.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        // Override the event so this class can access it
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // BlockReentrancy makes changes to the collection from inside a handler throw while
            // notifications are being delivered.
            using (BlockReentrancy())
            {
                var eventHandler = CollectionChanged;
                if (eventHandler == null)
                    return;

                // Walk thru invocation list
                foreach (var @delegate in eventHandler.GetInvocationList())
                {
                    var nh = (NotifyCollectionChangedEventHandler)@delegate;
                    var dispatcherObject = nh.Target as DispatcherObject;
                    // If the subscriber is a DispatcherObject and different thread
                    if (dispatcherObject != null && dispatcherObject.CheckAccess() == false)
                    {
                        // Invoke handler in the target dispatcher's thread
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, nh, this, e);
                    }
                    else // Execute handler as is
                        nh(this, e);
                }
            }
        }
    }
}
