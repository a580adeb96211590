/*
 * Wraps a List<T> so that every IList<T> member runs under one private lock, letting several
 * threads read and change the list. Each call is atomic on its own, but a sequence such as
 * Contains followed by Add is not, because another thread can act between the two calls.
 * Enumeration hands out a copy taken under the lock. Callers therefore iterate without holding the
 * lock, and later changes do not affect a loop already running.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    public class ConcurrentList<T>: IList<T>
    {
        /// <summary>
        /// Single lock object shared by all members. It is never handed out, so outside code cannot
        /// take it and block the list.
        /// </summary>
        private object syncObj = new object();
        IList<T> internalList = new List<T>();
        public int IndexOf(T item)
        {
            lock (syncObj)
            {
                return internalList.IndexOf(item);
            }
        }

        public void Insert(int index, T item)
        {
            lock (syncObj)
            {
                internalList.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            lock (syncObj)
            {
                internalList.RemoveAt(index);
            }
        }

        /// <summary>
        /// An index out of range throws just as List&lt;T&gt; does, from inside the lock, which the
        /// lock statement still releases.
        /// </summary>
        public T this[int index]
        {
            get
            {
                lock (syncObj)
                {
                    return internalList[index];
                }
            }
            set
            {
                lock (syncObj)
                {
                    internalList[index] = value;
                }
            }
        }

        public void Add(T item)
        {
            lock(syncObj)
            {
                internalList.Add(item);
            }
        }

        public void Clear()
        {
            lock (syncObj)
            {
                internalList.Clear();
            }
        }

        public bool Contains(T item)
        {
            lock (syncObj)
            {
                return internalList.Contains(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (syncObj)
            {
                internalList.CopyTo(array, arrayIndex);
            }
        }

        public int Count
        {
            get
            {
                lock (syncObj)
                {
                    return internalList.Count;
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                lock (syncObj)
                {
                    return internalList.IsReadOnly;
                }
            }
        }

        public bool Remove(T item)
        {
            lock (syncObj)
            {
                return internalList.Remove(item);
            }
        }

        /// <summary>
        /// ToList copies the items while the lock is held, and the enumerator then walks that copy.
        /// With 3 items, an Add on another thread during the loop still yields only those 3.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            lock (syncObj)
            {
                return internalList.ToList().GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (syncObj)
            {
                return internalList.ToList().GetEnumerator();
            }
        }
    }
}
