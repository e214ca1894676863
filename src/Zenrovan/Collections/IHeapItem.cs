/*
 * Heap items compare with one another and store their own position in the heap.
 */
using System;

namespace Zenrovan.Collections {
	public interface IHeapItem<T> : IComparable<T> {
		int HeapIndex { get; set; }
	}
}
