using System;
using System.Collections.Generic;
using System.Collections.Generic;

namespace Soldedex {
    public class SoldedexRandom : Random {

        /// <summary>
        /// Values pushed here are stored only; the Next overrides shown still return the base
        /// random values.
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
            return base.Next();
        }

        public override int Next(int max) {
            return base.Next(max);
        }
    
        public void Push(int val) {
            NotSoRandomValues.Push(val);
        }
    }
}
