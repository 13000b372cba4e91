/*
 * Marks a class as a JSON message of the game's protocol.
 */
using System;

namespace Soldedex.json {
    [AttributeUsage(AttributeTargets.Class)]
    public class DwdJsonMessageAttribute : Attribute {
        public readonly bool Value;

        public DwdJsonMessageAttribute(bool value) {
            Value = value;
        }
    }
}
