// Stand-in for Spine's ExposedList<T>: a growable list whose backing array is public; the Spine
// runtime is not available here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    [Serializable]
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items;
        public int Count;

        public ExposedList()
        {
            Items = new T[0];
        }

        public ExposedList(int capacity)
        {
            Items = new T[capacity < 0 ? 0 : capacity];
        }

        public ExposedList(IEnumerable<T> collection)
        {
            Items = new T[0];
            foreach (T item in collection) Add(item);
        }

        public int Capacity
        {
            get { return Items.Length; }
            set
            {
                if (value < Count) throw new ArgumentOutOfRangeException("value");
                Array.Resize(ref Items, value);
            }
        }

        public T this[int index]
        {
            get
            {
                if ((uint)index >= (uint)Count) throw new ArgumentOutOfRangeException("index");
                return Items[index];
            }
            set
            {
                if ((uint)index >= (uint)Count) throw new ArgumentOutOfRangeException("index");
                Items[index] = value;
            }
        }

        public void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Math.Max(4, Items.Length * 2));
            Items[Count++] = item;
        }

        public void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection) Add(item);
        }

        public void Clear(bool clearArray = true)
        {
            if (clearArray) Array.Clear(Items, 0, Items.Length);
            Count = 0;
        }

        /// <summary>
        /// Returns the backing array rather than the list itself as Spine's ExposedList.Resize
        /// does, so callers written for Spine's chained form (Resize(n).Items) will not compile
        /// against this stub.
        /// </summary>
        public T[] Resize(int newSize)
        {
            if (newSize > Items.Length) Array.Resize(ref Items, newSize);
            Count = newSize;
            return Items;
        }

        public void EnsureCapacity(int min)
        {
            if (Items.Length < min) Array.Resize(ref Items, Math.Max(min, Items.Length * 2));
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public int IndexOf(T item)
        {
            return Array.IndexOf(Items, item, 0, Count);
        }

        public T Find(Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
            {
                if (match(Items[i])) return Items[i];
            }
            return default(T);
        }

        public bool Remove(T item)
        {
            int i = IndexOf(item);
            if (i < 0) return false;
            RemoveAt(i);
            return true;
        }

        public void RemoveAt(int index)
        {
            if ((uint)index >= (uint)Count) throw new ArgumentOutOfRangeException("index");
            Count--;
            Array.Copy(Items, index + 1, Items, index, Count - index);
            Items[Count] = default(T);
        }

        public T Pop()
        {
            if (Count == 0) throw new InvalidOperationException("List is empty.");
            T item = Items[--Count];
            Items[Count] = default(T);
            return item;
        }

        public T[] ToArray()
        {
            T[] copy = new T[Count];
            Array.Copy(Items, copy, Count);
            return copy;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return Items[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
