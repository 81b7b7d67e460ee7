/*
 * Stores named GameData values in a serializable string-keyed dictionary, and adds a static pool
 * of reusable containers, copy helpers and lookups over numbered keys such as "Line0", "Line1".
 * get() takes a container from the pool or creates one. Dispose() empties a container and puts it
 * back in the pool. Enumerate and Iterate both walk keys made by appending rising integers to a
 * prefix, and both stop at the first missing key. Iterate reuses one enumerator per container, so
 * two iterations over the same container at once share position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IOU
{
    [System.Serializable]
    public class DataContainer : SerializableDictionary<string, GameData>, IDisposable
    {
        [HideInInspector]
        public string label;
        #region Pooling Stuff

        /// <summary>
        /// Static, so every container type that derives from this class shares the one stack; get()
        /// and Dispose() are the only places that touch it.
        /// </summary>
        private static readonly Stack<DataContainer> pool
            = new Stack<DataContainer>();

        public static DataContainer get()
        {
            if (pool.Count == 0) { return new DataContainer(); }
            // Containers come back empty because Dispose clears them before pushing, but their
            // label is left as it was.
            return pool.Pop();
        }
        
        public Dictionary<string, GameData> AsDictionary
        {
            get
            {
                // Builds a new Dictionary on every read, so adding or removing entries in the
                // result does not change this container.
                return new Dictionary<string, GameData>(this);
            }
        }


        public string name // friendly access to the Name attribute
        {
            // The cast goes through GameData's implicit string conversion, which returns the
            // stored text, so a non-string Name reads as null.
            get { return (string)this["Name"]; }
            set { this["Name"] = value; }
        }

        public override string ToString()
        {
            return label + " (" + Count + ")";
        }

        #endregion
        #region Access member functions

        public new GameData this[string key]
        {
            get { return base[key]; }
            set { base[key] = value; }
        }

        public bool has(string key)
        {
            return ContainsKey(key);
        }

        /// <summary>
        /// After this call the caller must drop its reference, because the next get() may hand the
        /// same instance to someone else.
        /// </summary>
        public void Dispose()
        {
            Clear();
            pool.Push(this);
        }

        #endregion

        /// <summary>
        /// Overwrites keys that exist in both containers and leaves the target's other keys
        /// untouched; GameData is a struct, so each value is copied.
        /// </summary>
        public void clone_into<T>(T container) where T : DataContainer
        {
            foreach (var pair in this)
            {
                container[pair.Key] = pair.Value;
            }
        }

        public T clone<T>() where T : DataContainer, new()
        {
            T copy = new T();
            clone_into(copy);
            return copy;
        }

        public DataContainer clone()
        {
            return clone<DataContainer>();
        }

        /// <summary>
        /// Collects the consecutively numbered attributes that share a prefix, starting at a given index.
        /// </summary>
        /// <param name="baseAttribute">the prefix of all search results.</param>
        /// <param name="startingIndex">The Starting index of the search.</param>
        /// <returns></returns>
		public List<GameData> Enumerate(string baseAttribute, int startingIndex)
		{
			List<GameData> pm = new List<GameData>();
            int index = startingIndex;
            string attrib = baseAttribute;
          // Example: with keys Line1, Line2 and Line4, calling ("Line", 1) returns [Line1, Line2],
          // because the missing Line3 ends the scan.
          while (index >= startingIndex)
            {
                attrib = baseAttribute + index.ToString();
				if (ContainsKey(attrib))
				{
                    pm.Add(this[attrib]);
                    index++;
				}
				else
				{
					// Setting index to -1 puts it below any non-negative startingIndex, which ends
					// the loop.
					index = -1;
				}
			}
			return pm;
		}

        public ContainerEnumerator Iterate(string key)
        {
            iter.container = this;
            iter.key = key;
            iter.Reset();
            return iter;
        }

        /// <summary>
        /// Shared by every Iterate call on this container; each call resets its position to the
        /// start.
        /// </summary>
        ContainerEnumerator iter = new ContainerEnumerator();

        /// <summary>
        /// GetEnumerator returns the enumerator itself, so the result of Iterate can be used
        /// directly in a foreach.
        /// </summary>
        public class ContainerEnumerator : IEnumerator<GameData>
        {
            public DataContainer container;
            public string key;
            int index;

            public ContainerEnumerator()
            {
                index = -1;
            }

            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            public ContainerEnumerator GetEnumerator()
            {
                return this;
            }

            public GameData Current
            {
                // With key "Line" and index 0 this reads "Line0"; reading it before the first
                // MoveNext would look up "Line-1".
                get { return container[key + index]; }
            }

            public bool MoveNext()
            {
                // Starts from -1, so the first check is key + "0"; unlike Enumerate, iteration
                // always begins at index 0.
                index++;
                return container.ContainsKey(key + index);
            }

            public void Reset()
            {
                index = -1;
            }

            public void Dispose()
            {
            }
        }

    } // end of class


}
