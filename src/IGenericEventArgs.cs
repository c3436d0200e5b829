/// <summary>
/// Exposes a single read-only value of type T for generic event arguments.
/// </summary>
public interface IGenericEventArgs<T>
{
    T Value { get; }
}
