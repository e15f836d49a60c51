/*
 * A mutable, serializable pair of values with public fields, for data that must be stored or
 * edited as one object.
 */
using System;

namespace beyond.Common {
    [Serializable]
    public class Tuple<T1,T2> {
        public T1 first;
        public T2 second;

        /// <summary>
        /// A parameterless constructor so the pair can be created before its fields are set.
        /// </summary>
        public Tuple() { }

        public Tuple(T1 first, T2 second) {
            this.first = first;
            this.second = second;
        }
    }
}
