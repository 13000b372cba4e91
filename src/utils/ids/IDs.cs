/*
 * Identifiers of the match's objects. Each id is a string value: `new X()` makes a fresh unique
 * one, two ids of the same class with the same value are equal, and in JSON an id is a plain
 * string, also as a dictionary key, through the type converter below.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Soldedex.utils.ids {
    [TypeConverter(typeof(UniqueIDConverter))]
    public abstract class UniqueID {
        public readonly string Value;

        protected UniqueID() : this(Guid.NewGuid().ToString("N")) { }

        protected UniqueID(string value) {
            Value = value;
        }

        public override bool Equals(object other) {
            return other != null && other.GetType() == GetType() && ((UniqueID)other).Value == Value;
        }

        public override int GetHashCode() {
            return Value.GetHashCode();
        }

        public static bool operator ==(UniqueID a, UniqueID b) {
            return a is null ? b is null : a.Equals(b);
        }

        public static bool operator !=(UniqueID a, UniqueID b) {
            return !(a == b);
        }

        public override string ToString() {
            return Value;
        }
    }

    /// <summary>
    /// Converts an id to its string and back into the id class it was made for.
    /// </summary>
    public class UniqueIDConverter : TypeConverter {
        readonly Type type;

        public UniqueIDConverter(Type type) {
            this.type = type;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            return Activator.CreateInstance(type, (string)value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            return ((UniqueID)value).Value;
        }
    }

    public class AccountID : UniqueID {
        public AccountID() { }
        public AccountID(string value) : base(value) { }
    }

    public class EntityID : UniqueID {
        public static readonly EntityID Empty = new EntityID("");
        public EntityID() { }
        public EntityID(string value) : base(value) { }
    }

    public class GameID : UniqueID {
        public GameID() { }
        public GameID(string value) : base(value) { }
    }

    public class TimerID : UniqueID {
        public TimerID() { }
        public TimerID(string value) : base(value) { }
    }

    public class ArchetypeID : UniqueID {
        public ArchetypeID() { }
        public ArchetypeID(string value) : base(value) { }
    }

    public class AbilityID : UniqueID {
        public AbilityID() { }
        public AbilityID(string value) : base(value) { }
    }

    public class SequenceID : UniqueID {
        public SequenceID() { }
        public SequenceID(string value) : base(value) { }
    }

    public class PopupID : UniqueID {
        public PopupID() { }
        public PopupID(string value) : base(value) { }
    }
}
