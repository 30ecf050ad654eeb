using System.Collections.Generic;

/// <summary>
/// A stack that can also be read and edited below the top. Index 0 is the bottom. Top and Pop
/// return null on an empty stack.
/// </summary>
public class EvStack<T> where T : class
{
    private List<T> mItems = new List<T>();

    public void Push(T item)
    {
        mItems.Add(item);
    }

    public T Pop()
    {
        if (mItems.Count == 0)
        {
            return null;
        }
        T top = mItems[mItems.Count - 1];
        mItems.RemoveAt(mItems.Count - 1);
        return top;
    }

    public T Top()
    {
        return mItems.Count == 0 ? null : mItems[mItems.Count - 1];
    }

    public int Count()
    {
        return mItems.Count;
    }

    public T GetAt(int index)
    {
        return mItems[index];
    }

    public bool Remove(T item)
    {
        return mItems.Remove(item);
    }
}
