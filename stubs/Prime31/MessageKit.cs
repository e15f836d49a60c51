// Stand-in for Prime31's MessageKit event bus (Prime31.MessageKit), written from the callers in src/.
using System;
using System.Collections.Generic;

namespace Prime31.MessageKit
{
    // Observers per message id, with no payload.
    public static class MessageKit
    {
        static readonly Dictionary<int, List<Action>> _messageTable = new Dictionary<int, List<Action>>();

        public static void addObserver(int messageType, Action handler)
        {
            List<Action> list;
            if (!_messageTable.TryGetValue(messageType, out list))
            {
                list = new List<Action>();
                _messageTable.Add(messageType, list);
            }
            list.Add(handler);
        }

        public static void removeObserver(int messageType, Action handler)
        {
            List<Action> list;
            if (_messageTable.TryGetValue(messageType, out list))
                list.Remove(handler);
        }

        public static void post(int messageType)
        {
            List<Action> list;
            if (!_messageTable.TryGetValue(messageType, out list))
                return;

            // A snapshot, so observers may be added or removed while the post runs; one removed
            // before its turn is skipped.
            var snapshot = list.ToArray();
            for (var i = 0; i < snapshot.Length; i++)
            {
                if (list.Contains(snapshot[i]))
                    snapshot[i]();
            }
        }
    }


    // Observers per message id, with one payload of type T (one table per closed T).
    public static class MessageKit<T>
    {
        static readonly Dictionary<int, List<Action<T>>> _messageTable = new Dictionary<int, List<Action<T>>>();

        public static void addObserver(int messageType, Action<T> handler)
        {
            List<Action<T>> list;
            if (!_messageTable.TryGetValue(messageType, out list))
            {
                list = new List<Action<T>>();
                _messageTable.Add(messageType, list);
            }
            list.Add(handler);
        }

        public static void removeObserver(int messageType, Action<T> handler)
        {
            List<Action<T>> list;
            if (_messageTable.TryGetValue(messageType, out list))
                list.Remove(handler);
        }

        public static void post(int messageType, T param)
        {
            List<Action<T>> list;
            if (!_messageTable.TryGetValue(messageType, out list))
                return;

            var snapshot = list.ToArray();
            for (var i = 0; i < snapshot.Length; i++)
            {
                if (list.Contains(snapshot[i]))
                    snapshot[i](param);
            }
        }
    }


    // Observers per message id, with two payloads of types T and U (one table per closed pair).
    public static class MessageKit<T, U>
    {
        static readonly Dictionary<int, List<Action<T, U>>> _messageTable = new Dictionary<int, List<Action<T, U>>>();

        public static void addObserver(int messageType, Action<T, U> handler)
        {
            List<Action<T, U>> list;
            if (!_messageTable.TryGetValue(messageType, out list))
            {
                list = new List<Action<T, U>>();
                _messageTable.Add(messageType, list);
            }
            list.Add(handler);
        }

        public static void removeObserver(int messageType, Action<T, U> handler)
        {
            List<Action<T, U>> list;
            if (_messageTable.TryGetValue(messageType, out list))
                list.Remove(handler);
        }

        public static void post(int messageType, T firstParam, U secondParam)
        {
            List<Action<T, U>> list;
            if (!_messageTable.TryGetValue(messageType, out list))
                return;

            var snapshot = list.ToArray();
            for (var i = 0; i < snapshot.Length; i++)
            {
                if (list.Contains(snapshot[i]))
                    snapshot[i](firstParam, secondParam);
            }
        }
    }
}
