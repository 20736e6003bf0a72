// Stand-in for the functional helpers: written from their callers in this project, not the library itself.
namespace FunctionalProgramming;

/// <summary>
/// Values shared by all options.
/// </summary>
public static class Prelude
{
    public static OptionNone None => default;
}
