// Stand-in for the maker's framework: the nullable, mutable database values.
using System;
using System.Globalization;

namespace Telvovio.General
{
    /// <summary>
    /// A value that can be bound to a statement and read back from a row. DbValue is DBNull.Value
    /// for a null value; setting null or DBNull makes the value null.
    /// </summary>
    public interface IGDbType
    {
        bool IsNull { get; }
        object DbValue { get; set; }
    }

    public abstract class GValue<T> : IGDbType where T : struct
    {
        protected T? Value;

        public bool IsNull => !Value.HasValue;
        public T BaseValue => Value ?? default(T);

        public object DbValue
        {
            get => Value.HasValue ? (object)Value.Value : DBNull.Value;
            set => Value = value == null || value is DBNull ? (T?)null : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public override string ToString() => Value.HasValue ? Convert.ToString(Value.Value, CultureInfo.InvariantCulture) : "";
        public override bool Equals(object obj) => obj is GValue<T> other && Nullable.Equals(Value, other.Value);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public class GString : IGDbType
    {
        private string _value;

        public GString() { }
        /// <summary>A buffer of the given width; it starts null.</summary>
        public GString(int width) { }
        public GString(string value) { _value = value; }

        public static GString Null => new GString();

        public bool IsNull => _value == null;
        public bool IsNullOrEmpty => String.IsNullOrEmpty(_value);
        public string BaseValue => _value ?? "";
        public string BaseValueTrimmed => BaseValue.Trim();

        public object DbValue
        {
            get => (object)_value ?? DBNull.Value;
            set => _value = value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public GString Trim() => new GString(_value?.Trim());
        public override string ToString() => BaseValue;
        public override bool Equals(object obj) => obj is GString other && other._value == _value;
        public override int GetHashCode() => _value == null ? 0 : _value.GetHashCode();

        public static implicit operator GString(string value) => new GString(value);
        public static implicit operator string(GString value) => value?._value;
        /// <summary>Compares values; a null reference and a null value are equal.</summary>
        public static bool operator ==(GString a, string b) => (a?._value) == b;
        public static bool operator !=(GString a, string b) => !(a == b);
    }

    public class GInt16 : GValue<short>
    {
        public GInt16() { }
        public GInt16(short value) { Value = value; }
        public static GInt16 Null => new GInt16();
        public static implicit operator GInt16(short value) => new GInt16(value);
        public static implicit operator short(GInt16 value) => value?.BaseValue ?? 0;
        public static bool operator ==(GInt16 a, int b) => (object)a != null && !a.IsNull && a.BaseValue == b;
        public static bool operator !=(GInt16 a, int b) => !(a == b);
        public override bool Equals(object obj) => base.Equals(obj);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GInt32 : GValue<int>
    {
        public GInt32() { }
        public GInt32(int value) { Value = value; }
        public static GInt32 Null => new GInt32();
        public static implicit operator GInt32(int value) => new GInt32(value);
        public static implicit operator int(GInt32 value) => value?.BaseValue ?? 0;
        public static bool operator ==(GInt32 a, int b) => (object)a != null && !a.IsNull && a.BaseValue == b;
        public static bool operator !=(GInt32 a, int b) => !(a == b);
        public override bool Equals(object obj) => base.Equals(obj);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GDecimal : GValue<decimal>
    {
        public GDecimal() { }
        public GDecimal(decimal value) { Value = value; }
        public static GDecimal Null => new GDecimal();
        public static implicit operator GDecimal(decimal value) => new GDecimal(value);
        public static implicit operator decimal(GDecimal value) => value?.BaseValue ?? 0;
    }

    public class GDateTime : GValue<DateTime>
    {
        public static readonly DateTime MinValue = DateTime.MinValue;

        public GDateTime() { }
        public GDateTime(DateTime value) { Value = value; }
        public static GDateTime Null => new GDateTime();
        public static implicit operator GDateTime(DateTime value) => new GDateTime(value);
        public static implicit operator DateTime(GDateTime value) => value?.BaseValue ?? default(DateTime);
    }

    public class GBoolean : GValue<bool>
    {
        public GBoolean() { }
        public GBoolean(bool value) { Value = value; }
        public static implicit operator GBoolean(bool value) => new GBoolean(value);
    }
}
