// Stand-in for OPS AntiCheat's OPS.AntiCheat.Field.ProtectedInt32: a plain int value (no memory obfuscation).
using System;

namespace OPS.AntiCheat.Field
{
	[Serializable]
	public struct ProtectedInt32 : IEquatable<ProtectedInt32>, IComparable<ProtectedInt32>, IComparable
	{
		int value;

		public ProtectedInt32(int value) { this.value = value; }

		public static implicit operator int(ProtectedInt32 p) => p.value;
		public static implicit operator ProtectedInt32(int v) => new ProtectedInt32(v);
		public static ProtectedInt32 operator ++(ProtectedInt32 p) => new ProtectedInt32(p.value + 1);
		public static ProtectedInt32 operator --(ProtectedInt32 p) => new ProtectedInt32(p.value - 1);

		public bool Equals(ProtectedInt32 other) => value == other.value;
		public override bool Equals(object obj) => (obj is ProtectedInt32 p && p.value == value) || (obj is int i && i == value);
		public override int GetHashCode() => value.GetHashCode();
		public int CompareTo(ProtectedInt32 other) => value.CompareTo(other.value);
		public int CompareTo(object obj) => obj is ProtectedInt32 p ? value.CompareTo(p.value) : value.CompareTo(obj);
		public override string ToString() => value.ToString();
		public string ToString(string format) => value.ToString(format);
	}
}
