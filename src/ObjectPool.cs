/*
 * Reuses T instances through a stack: Get pops one or builds a new one, then runs onGet; Release
 * runs onRelease and then pushes the element back.
 */
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 对象池：Get 取出（没有则新建），Release 放回
/// </summary>
public class ObjectPool<T> where T : new()
{
	private Stack<T> stack = new Stack<T>();
	private UnityAction<T> onGet;
	private UnityAction<T> onRelease;

	public ObjectPool(UnityAction<T> onGet, UnityAction<T> onRelease)
	{
		this.onGet = onGet;
		this.onRelease = onRelease;
	}

	public T Get()
	{
		// An empty stack never blocks. A fresh T from the parameterless constructor is returned
		// instead.
		T element = this.stack.Count > 0 ? this.stack.Pop() : new T();
		if (this.onGet != null)
		{
			this.onGet(element);
		}
		return element;
	}

	public void Release(T element)
	{
		if (this.onRelease != null)
		{
			this.onRelease(element);
		}
		this.stack.Push(element);
	}
}
