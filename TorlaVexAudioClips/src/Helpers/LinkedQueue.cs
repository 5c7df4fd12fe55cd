/*
 * A first-in, first-out queue built on a linked list, so an item still waiting anywhere in it can
 * be taken out.
 */
using System.Collections.Generic;

namespace TorlaVex.AudioClips.Helpers
{
    /// <summary>
    /// 先进先出队列，排队中的任务可被移除
    /// </summary>
    public class LinkedQueue<T>
    {
        private readonly LinkedList<T> r_list = new LinkedList<T>();

        public int Count => r_list.Count;

        public void Enqueue(T item)
        {
            r_list.AddLast(item);
        }

        public T Dequeue()
        {
            // On an empty queue First is null, so Dequeue throws.
            T item = r_list.First.Value;
            r_list.RemoveFirst();
            return item;
        }

        public bool Remove(T item)
        {
            // Only the first matching item is removed; the call returns false if none matches.
            return r_list.Remove(item);
        }
    }
}
