// Stand-in for the functional helpers: written from their callers in this project, not the library itself.
namespace FunctionalProgramming;

/// <summary>
/// Conversions into options and immutable lists.
/// </summary>
public static class FunctionalExtensions
{
    /// <summary>
    /// None for null, else Some of the value.
    /// </summary>
    public static Option<T> AsOption<T>(this T? value) where T : class => value is null ? Prelude.None : value;

    public static FList<T> ToFList<T>(this IEnumerable<T> items) => new(items);
}
