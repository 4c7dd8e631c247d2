// A stand-in for Unity's engine: game objects and components. Like Unity, it calls a script's
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) by name, private ones too,
// taking the most derived class that declares each.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class GameObject
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform ownTransform = new Transform();
        internal bool activeSelf = true;

        public GameObject()
        {
            ownTransform.owner = this;
            Host.scene.Add(this);
        }

        /// <summary>
        /// On an active object the new script's Awake and OnEnable run at once; on an inactive one
        /// they wait for SetActive(true).
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.owner = this;
            components.Add(component);
            Behaviour behaviour = component as Behaviour;
            if (activeSelf && behaviour != null)
            {
                behaviour.Activate();
            }
            return component;
        }

        public void SetActive(bool _value)
        {
            if (activeSelf == _value) { return; }
            activeSelf = _value;
            foreach (Behaviour behaviour in Host.BehavioursOf(this))
            {
                if (_value) { behaviour.Activate(); }
                else if (behaviour.enabled) { behaviour.Call("OnDisable"); }
            }
        }
    }

    public class Component
    {
        internal GameObject owner;

        public Transform transform { get { return owner.ownTransform; } }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) { return; }
                isEnabled = value;
                if (awoken && owner.activeSelf) { Call(value ? "OnEnable" : "OnDisable"); }
            }
        }

        internal bool Running { get { return awoken && isEnabled && owner.activeSelf; } }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (isEnabled) { Call("OnEnable"); }
        }

        internal void Call(string _message)
        {
            for (System.Type type = GetType(); type != typeof(Behaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (method == null) { continue; }
                try
                {
                    method.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the coroutine through at once, with any IEnumerator it yields; a yielded WWW has
        /// already finished.
        /// </summary>
        public void StartCoroutine(IEnumerator _routine)
        {
            while (_routine.MoveNext())
            {
                IEnumerator nested = _routine.Current as IEnumerator;
                if (nested != null) { StartCoroutine(nested); }
            }
        }
    }
}
