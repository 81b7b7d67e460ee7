/*
 * Keeps items in a fixed-size array in heap order, so the smallest item is at slot 0. The indices
 * dictionary maps each item to its slot and Swap keeps it current. Count is the dictionary's size,
 * so items that are equal as dictionary keys share one entry. Add puts an item in the first free
 * slot and moves it up. RemoveFirst moves the last item to the root and moves it down. UpdateItem
 * only moves an item up, so it handles a cost that has gone down and nothing else.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Binary min-heap: RemoveFirst gives the smallest item. Positions are kept in a dictionary so
/// Contains does not search the array.
/// </summary>
public class VELRALIX_Heap<T> where T : IComparable<T> {
    T[] items;
    Dictionary<T, int> indices = new Dictionary<T, int>();

    public VELRALIX_Heap(int maxHeapSize) {
        items = new T[maxHeapSize];
    }

    public int Count {
        get { return indices.Count; }
    }

    public void Add(T item) {
        items[Count] = item;
        indices[item] = Count;
        SortUp(item);
    }

    /// <summary>
    /// Removing the first item from indices lowers Count by one, so items[Count] is the old last
    /// slot; with 3 items, Count becomes 2 and items[2] moves to the root.
    /// </summary>
    public T RemoveFirst() {
        T firstItem = items[0];
        indices.Remove(firstItem);
        if (Count > 0) {
            items[0] = items[Count];
            indices[items[0]] = 0;
            SortDown(items[0]);
        }
        return firstItem;
    }

    /// <summary>
    /// Moves an item up after its cost went down.
    /// </summary>
    public void UpdateItem(T item) {
        SortUp(item);
    }

    public bool Contains(T item) {
        return indices.ContainsKey(item);
    }

    void SortDown(T item) {
        while (true) {
            int index = indices[item];
            int childLeft = index * 2 + 1;
            int childRight = index * 2 + 2;
            if (childLeft >= Count) return;
            int swapIndex = childLeft;
            if (childRight < Count && items[childRight].CompareTo(items[childLeft]) < 0) {
                swapIndex = childRight;
            }
            // The smaller child is chosen first. The item stops once that child is not smaller
            // than it, so items that compare equal are never swapped.
            if (items[swapIndex].CompareTo(item) >= 0) return;
            Swap(index, swapIndex);
        }
    }

    void SortUp(T item) {
        int index = indices[item];
        while (index > 0) {
            // The parent of slot i is (i - 1) / 2; for example, slots 3 and 4 both have parent 1.
            int parentIndex = (index - 1) / 2;
            if (item.CompareTo(items[parentIndex]) >= 0) return;
            Swap(index, parentIndex);
            index = parentIndex;
        }
    }

    void Swap(int a, int b) {
        T itemA = items[a];
        items[a] = items[b];
        items[b] = itemA;
        indices[items[a]] = a;
        indices[items[b]] = b;
    }
}
