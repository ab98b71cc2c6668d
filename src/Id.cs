/*
 * An int-backed identifier with value equality. It converts implicitly from int and explicitly
 * back to int, and ==, Equals and the hash code all use only the wrapped value, so default(Id)
 * equals new Id(0).
 */
using System;
using GeneratedCommon;
using WelneLio.Inventories;

/// <summary>
/// セーブデータの ID (マスタの PK やアイテムの ID) です。値は int、シリアライズ時も int です。
/// </summary>
public struct Id : ITypeAlias<int>, IIdentifiable, IEquatable<Id>
{
    readonly int _value;

    public Id(int value)
    {
        _value = value;
    }

    public int Value => _value;
    object ITypeAlias.Value => _value;
    Identity IIdentifiable.Id => _value.ToIdentity();

    public static explicit operator int(Id x) => x._value;
    /// <summary>
    /// Any int can be passed where an Id is expected, but the reverse needs a cast.
    /// </summary>
    public static implicit operator Id(int x) => new Id(x);
    public static bool operator ==(Id x, Id y) => x._value == y._value;
    public static bool operator !=(Id x, Id y) => x._value != y._value;

    public bool Equals(Id other) => _value == other._value;
    /// <summary>
    /// A boxed int is never equal to an Id: Equals((object)5) is false even when Value is 5.
    /// </summary>
    public override bool Equals(object obj) => obj is Id x && Equals(x);
    public override int GetHashCode() => _value.GetHashCode();
    public override string ToString() => _value.ToString();
}
