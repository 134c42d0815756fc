/*
 * Dispatches loading events to listeners keyed by event-type string, each key holding one
 * multicast delegate. Callers register and remove handlers, then either fire an event at once with
 * TriggerEvent or defer it with QueueEvent. Update drains the queue once per frame through
 * TriggerEvent, and a static Instance gives other code access to the manager.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace ALVITIA
{
    public class LoadingEventManager : MonoBehaviour {

        public static LoadingEventManager Instance = null;
        Dictionary<string, Action<LoadingEventArgs>> _listeners = new Dictionary<string, Action<LoadingEventArgs>>();
        Queue _EventQueue = new Queue();
        void Awake()
        {
            // Only the first manager to wake claims Instance; later ones keep running but are not
            // reachable through it.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public bool AddEventListener(string eventType, Action<LoadingEventArgs> listener)
        {
            if(_listeners.ContainsKey(eventType))
            {
                _listeners[eventType] += listener;
            }
            else
            {
                _listeners.Add(eventType, listener);
            }
            return true;
        }
       

        public bool RemoveEventListener(string eventType, Action<LoadingEventArgs> listener)
        {
            if(_listeners.ContainsKey(eventType))
            {
                // Removing the last handler leaves the key mapped to null, so TriggerEvent still
                // returns true for that type but calls nothing.
                _listeners[eventType] -= listener;
                return true;

            }
            Debug.LogWarning(" RemoveEventListener: Cant find event: " + eventType);
            return false;
        }

        public bool TriggerEvent(LoadingEventArgs evt)
        {
            if(_listeners.ContainsKey(evt.EvtType))
            {
                if (_listeners[evt.EvtType] != null)
                {
                    _listeners[evt.EvtType](evt);
                }
                return true;
            }
            Debug.LogWarning(" TriggerEvent: Cant find event: " + evt.EvtType);
            return false;
        }

        public bool TriggerEvent(string evtType, params object[] param)
        {
            LoadingEventArgs evt = new LoadingEventArgs(evtType);
            evt.Params = param;
            return TriggerEvent(evt);
        }

        public void QueueEvent(LoadingEventArgs evt)
        {
            _EventQueue.Enqueue(evt);
        }

        void OnApplicationQuit()
        {
            _listeners.Clear();
        }
    

	  // Use this for initialization
        void Start () {

        }

        // Update is called once per frame
        void Update () {
            
            // The count is read once, so events queued by listeners during this pass wait for the
            // next frame instead of extending the loop.
            for(int i = _EventQueue.Count;i > 0;--i)
            {
                LoadingEventArgs evt = _EventQueue.Dequeue() as LoadingEventArgs;
                TriggerEvent(evt);
            }
        }
    }
}
