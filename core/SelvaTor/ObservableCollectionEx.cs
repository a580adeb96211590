using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
namespace SelvaTor
{
    //
    // Summary:
    //     Represents a dynamic data collection that provides notifications when items
    //     get added, removed, or when the whole list is refreshed.
    //
    // Type parameters:
    //   T:
    //     The type of elements in the collection.
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        //
        // Summary:
        //     Occurs when an item is added, removed, changed, moved, or when the whole list
        //     is refreshed.
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        // Summary:
        //     Raises the System.Collections.ObjectModel.ObservableCollection`1.CollectionChanged
        //     event with the provided arguments.
        //
        // Parameters:
        //   e:
        //     Arguments of the event being raised.
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Holds the collection's reentrancy block for as long as the handlers run.
            using (BlockReentrancy())
            {
                // Copied to a local so that handlers unsubscribing during the loop do not disturb
                // it.
                NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
                if (eventHandler == null)
                    return;

                var eventHandlers = eventHandler.GetInvocationList();
                foreach (NotifyCollectionChangedEventHandler handler in eventHandlers)
                {
                    // Only handlers whose target is a DispatcherObject are marshalled. All other
                    // handlers run on the thread that changed the collection.
                    var dispatcherObj = handler.Target as System.Windows.Threading.DispatcherObject;
                    if (dispatcherObj != null && !dispatcherObj.CheckAccess())
                    {
                        // Invoke is synchronous, so the changing thread waits until the UI handler
                        // returns.
                        dispatcherObj.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, handler, this, e);
                    }
                    else
                    {
                        handler(this, e);
                    }
                }
            }




        }
    }
}
