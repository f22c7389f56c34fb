/*
 * Routes named messages to multicast delegates. Each AddListener overload folds its handler into
 * the delegate stored under the name, ReleaseListener takes it back out, and each Broadcast
 * overload fetches the stored delegate as its own Callback shape and invokes it. All state is the
 * one dictionary of the singleton, which is created on first read and shared by every caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Broadcast
{
    /// <summary>
    /// The game's message bus: listeners are kept per message name, several per name, and
    /// Broadcast calls the ones registered under that name with the same argument types. A message
    /// nobody listens to is dropped.
    /// </summary>
    public class BroadcastMsg
    {
        static BroadcastMsg _instance;
        public static BroadcastMsg Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BroadcastMsg();
                }
                return _instance;
            }
        }

        Dictionary<string, Delegate> _listeners = new Dictionary<string, Delegate>();

        void Add(string msg, Delegate handler)
        {
            Delegate old;
            // A missing name leaves old null, and Delegate.Combine(null, handler) returns just the
            // handler. Adding the same handler twice makes it run twice per broadcast. All
            // handlers of one name must share one delegate type, or Combine throws
            // ArgumentException.
            _listeners.TryGetValue(msg, out old);
            _listeners[msg] = Delegate.Combine(old, handler);
        }

        void Release(string msg, Delegate handler)
        {
            Delegate old;
            if (!_listeners.TryGetValue(msg, out old))
            {
                return;
            }
            // Delegate.Remove drops the last occurrence of handler and returns old unchanged if
            // handler was never added. Deleting the key when nothing is left lets Get return null
            // for the name.
            Delegate rest = Delegate.Remove(old, handler);
            if (rest == null)
            {
                _listeners.Remove(msg);
            }
            else
            {
                _listeners[msg] = rest;
            }
        }

        /// <summary>
        /// The listeners of msg as delegate type D, or null when there are none. Listeners with
        /// other argument types are an error in the caller and are reported, not called.
        /// </summary>
        D Get<D>(string msg) where D : class
        {
            Delegate d;
            if (!_listeners.TryGetValue(msg, out d))
            {
                return null;
            }
            // The as cast fails when the argument types differ, for example a listener added as
            // Callback<int> and a broadcast made with Callback<float>.
            D result = d as D;
            if (result == null)
            {
                Debug.LogError("BroadcastMsg: " + msg + " is listened to as " + d.GetType() + ", broadcast as " + typeof(D));
            }
            return result;
        }

        public void AddListener(string msg, Callback handler) { Add(msg, handler); }
        public void AddListener<T>(string msg, Callback<T> handler) { Add(msg, handler); }
        public void AddListener<T, U>(string msg, Callback<T, U> handler) { Add(msg, handler); }
        public void AddListener<T, U, V>(string msg, Callback<T, U, V> handler) { Add(msg, handler); }

        public void ReleaseListener(string msg, Callback handler) { Release(msg, handler); }
        public void ReleaseListener<T>(string msg, Callback<T> handler) { Release(msg, handler); }
        public void ReleaseListener<T, U>(string msg, Callback<T, U> handler) { Release(msg, handler); }
        public void ReleaseListener<T, U, V>(string msg, Callback<T, U, V> handler) { Release(msg, handler); }

        public void Broadcast(string msg)
        {
            // Delegates are immutable, so a listener that adds or releases listeners during the
            // call does not change this broadcast's list. A listener that throws stops the ones
            // after it.
            Callback c = Get<Callback>(msg);
            if (c != null)
            {
                c();
            }
        }

        public void Broadcast<T>(string msg, T arg1)
        {
            Callback<T> c = Get<Callback<T>>(msg);
            if (c != null)
            {
                c(arg1);
            }
        }

        public void Broadcast<T, U>(string msg, T arg1, U arg2)
        {
            Callback<T, U> c = Get<Callback<T, U>>(msg);
            if (c != null)
            {
                c(arg1, arg2);
            }
        }

        public void Broadcast<T, U, V>(string msg, T arg1, U arg2, V arg3)
        {
            Callback<T, U, V> c = Get<Callback<T, U, V>>(msg);
            if (c != null)
            {
                c(arg1, arg2, arg3);
            }
        }
    }
}
