using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torbelio.Baselib.Enums.Common;

/// <summary>
/// The base of class-style enums: each value is a public static field of its own type.
/// </summary>
public abstract class Enumeration(int id, string name)
{
    public int Id { get; } = id;
    public string Name { get; } = name;

    public override string ToString() => Name;

    public static IEnumerable<T> All<T>() where T : Enumeration =>
        typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
            .Where(f => f.FieldType == typeof(T))
            .OrderBy(f => f.MetadataToken)
            .Select(f => (T)f.GetValue(null)!);
}
