/*
 * Calls each CollectionChanged subscriber whose target is a DispatcherObject on another thread
 * synchronously through its dispatcher at DataBind priority. Other handlers run directly on the
 * raising thread.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace SelvaTor
{
    /// <summary>
    /// ObservableCollection that raises CollectionChanged on the dispatcher of each subscriber.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Overriding the event keeps subscribers in this class's own delegate, so the loop below
        /// can walk them one at a time.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Held for the whole loop so changes made from inside a handler hit the base class's
            // reentrancy guard.
            using (BlockReentrancy())
            {
                NotifyCollectionChangedEventHandler handlers = CollectionChanged;
                if (handlers == null)
                    return;

                foreach (NotifyCollectionChangedEventHandler handler in handlers.GetInvocationList())
                {
                    DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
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
