using System;
using System.Collections.Generic;

namespace Soldedex {
    public class SoldedexRandom : Random {

        /// <summary>
        /// Values pushed here are what Next() and Next(int) return, newest first, until none is
        /// left; then they return base random values.
        /// </summary>
        protected Stack<int> NotSoRandomValues = new Stack<int>();

        public SoldedexRandom() : base() {

        }

        /// <summary>
        /// The same seed gives the same sequence, which makes a match replayable.
        /// </summary>
        public SoldedexRandom(int seed) : base(seed) {

        }

        public override int Next() {
            return NotSoRandomValues.Count > 0 ? NotSoRandomValues.Pop() : base.Next();
        }

        public override int Next(int max) {
            return NotSoRandomValues.Count > 0 ? NotSoRandomValues.Pop() : base.Next(max);
        }
    
        public void Push(int val) {
            NotSoRandomValues.Push(val);
        }
    }
}
