/*
 * Declares a pool-style contract for T: set a start position, warm with a count, then create, get
 * and return items.
 */
using UnityEngine;

public interface IBasePoolInterface<T>
{
	void SetInitialPosition(Vector3 initialPosition);
	void Warm(int initialCount);
	T CreateItem();
	T GetItem();
	void ReturnItem(T item);
}
