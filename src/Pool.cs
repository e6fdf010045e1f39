/*
 * Generic object pool. Warm pre-instantiates a fixed number of prefab copies under itemContainer
 * and queues them. GetItem hands one out, or returns null when none are left. ReturnItem moves an
 * item back to the initial position and queues it again. Warm must run before GetItem or
 * ReturnItem, because it creates the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool<T>:MonoBehaviour ,IBasePoolInterface<T> where T : MonoBehaviour
{
	public Transform itemContainer;
	public T itemPrefab;

	protected Queue<T> items;
	protected T tempItem;
	protected Vector3 initialPosition;

	protected int initialCount;
	protected int createdItemCount;

	public void SetInitialPosition(Vector3 initialPosition)
	{
		initialPosition.z = 0;
		this.initialPosition = initialPosition;
	}

	public void Warm(int initialCount)
	{
		this.initialCount = initialCount;
		items = new Queue<T>();
		for (int i = 0; i < initialCount; i++)
		{
			items.Enqueue(CreateItem());
		}
	}

	public T CreateItem()
	{
		createdItemCount++;
		return Instantiate(itemPrefab, initialPosition, Quaternion.identity, itemContainer);
	}

	public virtual T GetItem()
	{
		if (items.Count>0)
		{
			return items.Dequeue();
		}
		else
		{
			return null;
		}
	}

	public virtual void ReturnItem(T item)
	{
		item.transform.position = initialPosition;
		items.Enqueue(item);
	}	
}
