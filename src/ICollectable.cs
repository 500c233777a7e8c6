/// <summary>
/// An interface of one method, Collect, which takes no arguments and returns nothing.
/// </summary>
public interface ICollectable {
	void Collect();
}
