// Stand-in for the functional helpers: written from their callers in this project, not the library itself.
namespace FunctionalProgramming;

/// <summary>
/// A value that may be missing: Some holds one, None (the default) holds none.
/// </summary>
public readonly struct Option<T>
{
    private readonly T _value;
    private readonly bool _isSome;

    private Option(T value)
    {
        _value = value;
        _isSome = true;
    }

    public static implicit operator Option<T>(T value) => new(value);

    public static implicit operator Option<T>(OptionNone none) => default;

    public Option<TResult> Map<TResult>(Func<T, TResult> map) => _isSome ? map(_value) : Prelude.None;

    /// <summary>
    /// Runs the action on the value when there is one, and gives back this option.
    /// </summary>
    public Option<T> Tap(Action<T> action)
    {
        if (_isSome)
        {
            action(_value);
        }

        return this;
    }

    public TResult Match<TResult>(Func<T, TResult> some, Func<TResult> none) => _isSome ? some(_value) : none();
}
