// Stand-in for the functional helpers: written from their callers in this project, not the library itself.
using System.Collections;
using System.Collections.Immutable;

namespace FunctionalProgramming;

/// <summary>
/// An immutable list.
/// </summary>
public sealed class FList<T> : IEnumerable<T>
{
    private readonly ImmutableList<T> _items;

    internal FList(IEnumerable<T> items) => _items = ImmutableList.CreateRange(items);

    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
