// Stand-in for the Unity player loop: the current scene's objects, the frame it runs for them,
// circle colliders for mouse and trigger messages, and scene loading. Not a Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>
        /// Builds the named scene's objects, as Unity reads them from the scene file; set by the host.
        /// </summary>
        public static Action<string> sceneBuilder;

        private static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        private static GameObject underMouse;

        /// <summary>
        /// Unloads the scene's objects (assets stay) and builds the named scene.
        /// </summary>
        public static void LoadNow(string sceneName)
        {
            foreach (GameObject gameObject in objects.ToArray()) Destroy(gameObject);
            overlaps.Clear();
            underMouse = null;
            EventSystem.current.MovePointer(null);
            SceneManager.activeScene = new Scene { name = sceneName };
            sceneBuilder(sceneName);
        }

        /// <summary>
        /// A scene load that was asked for, Start for new behaviours, trigger and mouse messages, a press
        /// on the UI, Update, coroutines and agents.
        /// </summary>
        public static void Frame()
        {
            if (SceneManager.sceneToLoad != null)
            {
                string sceneName = SceneManager.sceneToLoad;
                SceneManager.sceneToLoad = null;
                LoadNow(sceneName);
            }
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Triggers();
            Mouse();
            EventSystem.current.Press();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.destroyed)) Send(behaviour, "Update");
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.destroyed))
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (coroutine.Ready() && !coroutine.Advance()) behaviour.coroutines.Remove(coroutine);
                }
            }
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>()) agent.Move();
            Input.leftButtonDown = false;
        }

        private static float FlatDistance(Vector3 a, Vector3 b)
        {
            return Vector3.Distance(new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0));
        }

        private static void Triggers()
        {
            CircleCollider2D[] colliders = Object.FindObjectsOfType<CircleCollider2D>();
            foreach (CircleCollider2D trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (CircleCollider2D other in colliders.Where(c => c.gameObject != trigger.gameObject))
                {
                    // Only OnTriggerEnter2D is sent, never OnTriggerStay2D or OnTriggerExit2D,
                    // unlike Unity. No Rigidbody2D is checked for, though Unity sends trigger
                    // messages only when one of the pair has one.
                    if (trigger.destroyed || FlatDistance(trigger.transform.position, other.transform.position) >= trigger.radius + other.radius)
                    {
                        overlaps.Remove((trigger, other));
                    }
                    else if (overlaps.Add((trigger, other)))
                    {
                        SendAll(trigger.gameObject, "OnTriggerEnter2D", other);
                    }
                }
            }
        }

        private static void Mouse()
        {
            Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameObject hit = Object.FindObjectsOfType<CircleCollider2D>()
                .Where(c => FlatDistance(c.transform.position, mouse) <= c.radius)
                .OrderBy(c => FlatDistance(c.transform.position, mouse))
                .FirstOrDefault()?.gameObject;
            if (hit != underMouse)
            {
                if (underMouse != null) SendAll(underMouse, "OnMouseExit");
                underMouse = hit;
                if (hit != null) SendAll(hit, "OnMouseEnter");
            }
            // Enter, exit and down are the only mouse messages here; Unity also sends OnMouseOver,
            // OnMouseUp and OnMouseDrag.
            if (hit != null && Input.GetMouseButtonDown(0)) SendAll(hit, "OnMouseDown");
        }

        internal static void Send(object target, string message, params object[] args)
        {
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static void SendAll(GameObject gameObject, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, message, args);
        }

        /// <summary>
        /// Destroys at once, children and components with it, each behaviour getting OnDestroy.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform) Destroy(child.gameObject);
                foreach (Component component in gameObject.components.ToArray()) Destroy(component);
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                Send(component, "OnDestroy");
            }
        }
    }
}
