// Stand-in for the anti-cheat library's obscured types: plain value holders, no cheat detection.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// The value is held in plain form, where the library's obscured types keep theirs
        /// encrypted in memory.
        /// </summary>
        int value;
        public static implicit operator ObscuredInt(int value) => new ObscuredInt { value = value };
        public static implicit operator int(ObscuredInt value) => value.value;
        public static ObscuredInt operator ++(ObscuredInt v) => v.value + 1;
        public bool Equals(ObscuredInt other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredInt o && Equals(o);
        public override int GetHashCode() => value;
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
    }

    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        float value;
        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat { value = value };
        public static implicit operator float(ObscuredFloat value) => value.value;
        public bool Equals(ObscuredFloat other) => value.Equals(other.value);
        public override bool Equals(object obj) => obj is ObscuredFloat o && Equals(o);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        bool value;
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool { value = value };
        public static implicit operator bool(ObscuredBool value) => value.value;
        public bool Equals(ObscuredBool other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredBool o && Equals(o);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    public sealed class ObscuredString
    {
        readonly string value;
        ObscuredString(string value) { this.value = value; }
        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value?.value;
        public static bool operator ==(ObscuredString a, ObscuredString b) => a?.value == b?.value;
        public static bool operator !=(ObscuredString a, ObscuredString b) => !(a == b);
        public override bool Equals(object obj) => obj is ObscuredString o && o.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value;
    }
}
