/*
 * A binary heap over a fixed array: the item that compares greatest sits first. Items keep their
 * own slot index, so Contains and UpdateItem need no search.
 */
namespace Zenrovan.Collections
{
    /// <summary> Heap of items that rank themselves, first out is the greatest </summary>
    public class Heap<T> where T : IHeapItem<T>
    {
        private T[] items;
        private int count;

        public Heap(int maxSize)
        {
            items = new T[maxSize];
        }

        public int Count
        {
            get { return count; }
        }

        public void Add(T item)
        {
            item.HeapIndex = count;
            items[count] = item;
            count++;
            SortUp(item);
        }

        public T RemoveFirst()
        {
            T first = items[0];
            count--;
            items[0] = items[count];
            items[0].HeapIndex = 0;
            SortDown(items[0]);
            return first;
        }

        /// <summary> Moves the item up after it ranked higher </summary>
        public void UpdateItem(T item)
        {
            SortUp(item);
        }

        public bool Contains(T item)
        {
            return item.HeapIndex < count && Equals(items[item.HeapIndex], item);
        }

        private void SortDown(T item)
        {
            while (true)
            {
                int left = item.HeapIndex * 2 + 1;
                int right = left + 1;
                if (left >= count)
                {
                    return;
                }
                int swapIndex = right < count && items[left].CompareTo(items[right]) < 0 ? right : left;
                if (item.CompareTo(items[swapIndex]) >= 0)
                {
                    return;
                }
                Swap(item, items[swapIndex]);
            }
        }

        private void SortUp(T item)
        {
            while (item.HeapIndex > 0)
            {
                T parent = items[(item.HeapIndex - 1) / 2];
                if (item.CompareTo(parent) <= 0)
                {
                    return;
                }
                Swap(item, parent);
            }
        }

        private void Swap(T a, T b)
        {
            items[a.HeapIndex] = b;
            items[b.HeapIndex] = a;
            int index = a.HeapIndex;
            a.HeapIndex = b.HeapIndex;
            b.HeapIndex = index;
        }
    }
}
