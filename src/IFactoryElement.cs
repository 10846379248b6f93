/// <summary>
/// Makes new elements for a pool (PoolElement) when it has none left.
/// </summary>
public interface IFactoryElement<T> {
	bool CreateElement(out T elem);
}
