/*
 * Contract for a pool whose GetInstance hands out an object of type T.
 */
namespace My.Pooling {
	public interface IPool<T> {
		T GetInstance();
	}
}
