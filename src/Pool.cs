using System.Collections.Generic;

/// <summary>
/// Keeps released items for reuse; Create hands one back or makes a new one.
/// </summary>
public static class Pool<T> where T : class, new() {
	static Stack<T> items = new Stack<T>();

	public static T Create() {
		return items.Count > 0 ? items.Pop() : new T();
	}

	public static void Destroy(T item) {
		items.Push(item);
	}
}
