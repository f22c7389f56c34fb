// Stand-in for UnityEngine's 2D physics (Collider2D, BoxCollider2D, Rigidbody2D, Collider; engine not available here): no simulation, only trigger-enter messages between overlapping 2D boxes (Physics2DSim).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // The Rigidbody2D on this object or the nearest parent.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public Vector2 center
        {
            get { return offset; }
            set { offset = value; }
        }

        // World-space box around the four corners of the local box (offset, size) under the transform; z is the object's.
        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector2 h = size * 0.5f;
                Vector3 a = t.TransformPoint(new Vector3(offset.x - h.x, offset.y - h.y, 0f));
                Vector3 min = a, max = a;
                for (int i = 1; i < 4; i++)
                {
                    Vector3 p = t.TransformPoint(new Vector3(offset.x + ((i & 1) != 0 ? h.x : -h.x), offset.y + ((i & 2) != 0 ? h.y : -h.y), 0f));
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                Bounds b = new Bounds();
                b.SetMinMax(new Vector3(min.x, min.y, a.z), new Vector3(max.x, max.y, a.z));
                return b;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool fixedAngle;
    }

    public class Collider : Component
    {
    }

    // Host API: Physics2DSim.Step() is called by the engine once per fixed step. Among the active, enabled 2D
    // colliders it finds the pairs whose boxes overlap in x/y, where at least one is a trigger and at least one
    // has a Rigidbody2D (on itself or a parent), as the engine requires; when such a pair starts overlapping,
    // OnTriggerEnter2D(other) is sent to the scripts on each collider's object (and on its rigidbody's object
    // when that is another one). The pair must separate before it enters again.
    public static class Physics2DSim
    {
        private static HashSet<Pair> _touching = new HashSet<Pair>();
        private static readonly Dictionary<Type, MethodInfo> _handlers = new Dictionary<Type, MethodInfo>();

        public static void Step()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled)
                {
                    live.Add(c);
                }
            }
            Rigidbody2D[] bodies = new Rigidbody2D[live.Count];
            Bounds?[] boxes = new Bounds?[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                bodies[i] = live[i].attachedRigidbody;
            }

            HashSet<Pair> touching = new HashSet<Pair>();
            List<Pair> entered = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (!live[i].isTrigger && !live[j].isTrigger)
                    {
                        continue;
                    }
                    if (bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j])
                    {
                        continue;
                    }
                    Bounds a = (boxes[i] ?? (boxes[i] = live[i].bounds)).Value;
                    Bounds b = (boxes[j] ?? (boxes[j] = live[j].bounds)).Value;
                    if (a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y)
                    {
                        Pair p = new Pair(live[i], live[j]);
                        touching.Add(p);
                        if (!_touching.Contains(p))
                        {
                            entered.Add(p);
                        }
                    }
                }
            }
            _touching = touching;

            foreach (Pair p in entered)
            {
                Enter(p.A, p.B);
                Enter(p.B, p.A);
            }
        }

        private static void Enter(Collider2D self, Collider2D other)
        {
            if (self == null || other == null)
            {
                return;
            }
            GameObject go = self.gameObject;
            Send(go, other);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go)
            {
                Send(rb.gameObject, other);
            }
        }

        private static void Send(GameObject go, Collider2D other)
        {
            if (go == null)
            {
                return;
            }
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null)
                {
                    continue;
                }
                MethodInfo m = Handler(mb.GetType());
                if (m == null)
                {
                    continue;
                }
                try
                {
                    m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { other } : null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        // OnTriggerEnter2D(Collider2D) or OnTriggerEnter2D(), of any visibility, declared on the type or a base type.
        private static MethodInfo Handler(Type type)
        {
            MethodInfo found;
            if (_handlers.TryGetValue(type, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == "OnTriggerEnter2D" && (ps.Length == 0 || ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Collider2D))))
                    {
                        found = m;
                        break;
                    }
                }
            }
            _handlers[type] = found;
            return found;
        }

        private struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D A;
            public readonly Collider2D B;

            public Pair(Collider2D a, Collider2D b)
            {
                A = a;
                B = b;
            }

            public bool Equals(Pair other)
            {
                return ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B) || ReferenceEquals(A, other.B) && ReferenceEquals(B, other.A);
            }

            public override bool Equals(object obj) { return obj is Pair && Equals((Pair)obj); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B); }
        }
    }
}
