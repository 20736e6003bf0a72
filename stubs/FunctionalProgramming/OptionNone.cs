// Stand-in for the functional helpers: written from their callers in this project, not the library itself.
namespace FunctionalProgramming;

/// <summary>
/// The missing value, which converts to None of any Option.
/// </summary>
public readonly struct OptionNone;
