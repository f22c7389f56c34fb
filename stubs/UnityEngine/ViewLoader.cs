// Stand-in for Unity's prefab loading (engine not available here): builds a GameObject tree from a text view file.
//
// View format (Resources/<path>.prefab): one item per line, nesting by indentation (spaces), lines starting with '#' are comments.
//   Name                 an object; the first line is the root, lines indented below an object belong to it
//   key: value           object setting: active: false | pos: x y z | rot: x y z (euler) | scale: x y z | tag: T | layer: n
//   + Type               a component (class name, looked up in every loaded assembly); the lines indented below it are its
//     field: value       inspector values: text ("quotes" optional, \n = newline), numbers, true/false, enum names, vectors
//                        "x y [z [w]]", colours "r g b [a]" or #RRGGBB[AA], rects "x y w h";
//                        GameObject/Component references: a path from the view root ("." = root, "A/B" = child B of A);
//                        missing objects on the path are created and a missing component of the field's type is added;
//                        other engine assets "@Res/Path" (Resources.Load); EventDelegate-like values (a type with a
//                        (MonoBehaviour, string) constructor) "path:Type.Method" or "path:Method" ("Method" alone = on the root);
//                        lists/arrays "a, b, c", or the field line alone followed by indented "- item" lines;
//                        a [Serializable] class value (alone or as a "-" list item): its field lines indented below it.
// Inspector slots: a GameObject/Component field of a game component that the view leaves unset gets the child object named
// like the field (created when missing) carrying that component; recursively for game components, max depth 4, and not for a
// type already on the path; a field set to "none" stays empty (a slot the code fills at run time); an unset list/array field is empty, not null. Loaded views are inactive assets (no Awake/OnEnable); Instantiate makes the live copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class ViewLoader
    {
        private sealed class Line { public int indent, no; public string text; public readonly List<Line> kids = new List<Line>(); }

        private static readonly Regex KeyValue = new Regex(@"^([A-Za-z_][A-Za-z0-9_]*)\s*:(?:\s+(.*)|\s*)$");
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static string file;
        private static readonly HashSet<KeyValuePair<object, string>> leftEmpty = new HashSet<KeyValuePair<object, string>>();
        private static int indexed;

        internal static GameObject Load(string path)
        {
            var outer = file;
            try { file = path; return Parse(path); } finally { file = outer; }
        }

        private static GameObject Parse(string path)
        {
            var top = new Line { indent = -1 };
            var stack = new Stack<Line>();
            stack.Push(top);
            int no = 0;
            foreach (var raw in File.ReadAllLines(path))
            {
                no++;
                var t = raw.Replace("\t", "    ");
                var text = t.Trim();
                if (text.Length == 0 || text.StartsWith("#")) continue;
                var l = new Line { indent = t.Length - t.TrimStart().Length, text = text, no = no };
                while (stack.Peek().indent >= l.indent) stack.Pop();
                stack.Peek().kids.Add(l);
                stack.Push(l);
            }
            if (top.kids.Count == 0) { Warn(0, "empty view"); return null; }
            Engine.buildingAsset++;
            try
            {
                var root = new GameObject(top.kids[0].text);
                var assigns = new List<KeyValuePair<Component, Line>>();
                Build(root, top.kids[0], assigns);
                foreach (var a in assigns.Where(a => !IsDelegateField(a.Key, a.Value))) Assign(root, a.Key, a.Value);
                foreach (var a in assigns.Where(a => IsDelegateField(a.Key, a.Value))) Assign(root, a.Key, a.Value);
                FillSlots(root);
                leftEmpty.Clear();
                return root;
            }
            finally { Engine.buildingAsset--; }
        }

        private static void Build(GameObject go, Line line, List<KeyValuePair<Component, Line>> assigns)
        {
            foreach (var k in line.kids)
            {
                Match m;
                if (k.text.StartsWith("+"))
                {
                    var type = FindType(k.text.Substring(1).Trim());
                    if (type == null) { Warn(k.no, "unknown component " + k.text); continue; }
                    var comp = go.comps.FirstOrDefault(c => c.GetType() == type) ?? go.AddComponent(type);
                    if (comp == null) continue;
                    foreach (var f in k.kids) assigns.Add(new KeyValuePair<Component, Line>(comp, f));
                }
                else if ((m = KeyValue.Match(k.text)).Success)
                {
                    var v = m.Groups[2].Value.Trim();
                    var tr = go.transform;
                    try
                    {
                        switch (m.Groups[1].Value)
                        {
                            case "active": go.SetActive(bool.Parse(v)); break;
                            case "pos": tr.localPosition = (Vector3)Convert(v, typeof(Vector3), null, k.no); break;
                            case "rot": tr.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), null, k.no); break;
                            case "scale": tr.localScale = (Vector3)Convert(v, typeof(Vector3), null, k.no); break;
                            case "tag": go.tag = v; break;
                            case "layer": go.layer = int.Parse(v); break;
                            default: Warn(k.no, "unknown object setting " + k.text); break;
                        }
                    }
                    catch (Exception e) { Warn(k.no, e.Message); }
                }
                else
                {
                    var child = new GameObject(k.text);
                    child.transform.SetParent(go.transform, false);
                    Build(child, k, assigns);
                }
            }
        }

        // ---- inspector values ----
        private static bool IsDelegateField(Component c, Line l)
        {
            var m = KeyValue.Match(l.text);
            var t = m.Success ? MemberType(Member(c.GetType(), m.Groups[1].Value)) : null;
            return t != null && IsDelegateLike(Cloner.ElementType(t) ?? t);
        }

        private static bool IsDelegateLike(Type t) { return t.GetConstructor(new[] { typeof(MonoBehaviour), typeof(string) }) != null; }

        private static MemberInfo Member(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var fi = t.GetField(name, f);
                if (fi != null) return fi;
                var pi = t.GetProperty(name, f);
                if (pi != null && pi.CanWrite) return pi;
            }
            return null;
        }

        private static Type MemberType(MemberInfo m) { return (m as FieldInfo)?.FieldType ?? (m as PropertyInfo)?.PropertyType; }

        private static void Assign(GameObject root, object comp, Line l)
        {
            var m = KeyValue.Match(l.text);
            if (!m.Success) { Warn(l.no, "expected 'field: value': " + l.text); return; }
            var member = Member(comp.GetType(), m.Groups[1].Value);
            if (member == null) { Warn(l.no, comp.GetType().Name + " has no field " + m.Groups[1].Value); return; }
            var type = MemberType(member);
            var value = m.Groups[2].Value.Trim();
            try
            {
                object v;
                var elem = Cloner.ElementType(type);
                if (elem != null)
                {
                    var items = l.kids.Count > 0 ? l.kids.Select(k => k.text.StartsWith("-") ? k.text.Substring(1).Trim() : k.text).ToList()
                        : value.Length == 0 ? new List<string>() : value.Split(',').Select(s => s.Trim()).ToList();
                    var vals = IsRecord(elem) ? l.kids.Select(k => Record(root, elem, k)).ToList()
                        : items.Select(s => Convert(s, elem, root, l.no)).Where(x => x != null).ToList();
                    if (type.IsArray)
                    {
                        var arr = Array.CreateInstance(elem, vals.Count);
                        for (int i = 0; i < vals.Count; i++) arr.SetValue(vals[i], i);
                        v = arr;
                    }
                    else
                    {
                        var list = (IList)Activator.CreateInstance(type);
                        foreach (var x in vals) list.Add(x);
                        v = list;
                    }
                }
                else v = IsRecord(type) ? Record(root, type, l) : Convert(value, type, root, l.no);
                if (v == null && elem == null) leftEmpty.Add(new KeyValuePair<object, string>(comp, member.Name));
                if (member is FieldInfo fi) fi.SetValue(comp, v); else ((PropertyInfo)member).SetValue(comp, v);
            }
            catch (Exception e) { Warn(l.no, m.Groups[1].Value + ": " + e.Message); }
        }

        // A [Serializable] plain class (e.g. a list entry of a component): its fields are the indented lines below it.
        private static bool IsRecord(Type t) { return t.IsClass && t.IsSerializable && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !IsDelegateLike(t); }

        private static object Record(GameObject root, Type t, Line l)
        {
            var o = Activator.CreateInstance(t);
            foreach (var f in l.kids) Assign(root, o, f);
            return o;
        }

        private static float[] Floats(string s)
        {
            return s.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        private static object Convert(string s, Type t, GameObject root, int no)
        {
            s = s.Trim();
            if (t == typeof(string))
            {
                if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
                return s.Replace("\\n", "\n");
            }
            if (s == "null" || s == "none") return null;
            if (t.IsEnum) return Enum.Parse(t, s.Replace('|', ','), true);
            if (t.IsPrimitive) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) { var f = Floats(s); return new Vector2(f[0], f[1]); }
            if (t == typeof(Vector3)) { var f = Floats(s); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f); }
            if (t == typeof(Vector4)) { var f = Floats(s); return new Vector4(f[0], f[1], f[2], f.Length > 3 ? f[3] : 0f); }
            if (t == typeof(Quaternion)) { var f = Floats(s); return Quaternion.Euler(f[0], f[1], f[2]); }
            if (t == typeof(Rect)) { var f = Floats(s); return new Rect(f[0], f[1], f[2], f[3]); }
            if (t == typeof(Color))
            {
                if (s.StartsWith("#"))
                {
                    var h = s.Substring(1);
                    Func<int, float> at = i => int.Parse(h.Substring(i, 2), NumberStyles.HexNumber) / 255f;
                    return new Color(at(0), at(2), at(4), h.Length >= 8 ? at(6) : 1f);
                }
                var f = Floats(s);
                if (f.Any(x => x > 1f)) f = f.Select(x => x / 255f).ToArray();
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            if (IsDelegateLike(t))
            {
                int c = s.LastIndexOf(':');
                var go = c >= 0 ? Resolve(root, s.Substring(0, c)) : root;
                var spec = c >= 0 ? s.Substring(c + 1) : s;
                int d = spec.LastIndexOf('.');
                string typeName = d >= 0 ? spec.Substring(0, d) : null, method = spec.Substring(d + 1);
                var target = go.comps.OfType<MonoBehaviour>().FirstOrDefault(b => typeName != null
                    ? IsNamed(b.GetType(), typeName) : HasMethod(b.GetType(), method));
                if (target == null) { Warn(no, "no target for " + s); return null; }
                return Activator.CreateInstance(t, target, method);
            }
            if (t == typeof(GameObject)) return Resolve(root, s);
            if (typeof(Component).IsAssignableFrom(t))
            {
                int c = s.LastIndexOf(':');
                var go = Resolve(root, c >= 0 ? s.Substring(0, c) : s);
                var want = c >= 0 ? FindType(s.Substring(c + 1)) ?? t : t;
                var comp = go.GetComponent(want);
                if (comp == null && !want.IsAbstract) comp = go.AddComponent(want);
                if (comp == null) Warn(no, "no " + want.Name + " on " + s);
                return comp;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(s.TrimStart('@'), t);
            throw new FormatException("cannot read a " + t.Name + " from '" + s + "'");
        }

        private static bool IsNamed(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name) return true;
            return false;
        }

        private static bool HasMethod(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == name)) return true;
            return false;
        }

        // Path from the view root; missing objects are created.
        private static GameObject Resolve(GameObject root, string path)
        {
            var t = root.transform;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0 || part == ".") continue;
                var next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t.gameObject;
        }

        // ---- inspector slots ----
        // Public so the host can apply the same rule to the scene root objects it creates.
        public static void FillSlots(GameObject root)
        {
            var visited = new HashSet<Component>();
            foreach (var c in root.GetComponentsInChildren<Component>(true).ToList())
                if (IsGame(c.GetType())) Fill(c, new List<Type> { c.GetType() }, 0, visited);
        }

        private static bool IsGame(Type t) { return t.Assembly != typeof(Object).Assembly; }

        private static void Fill(Component comp, List<Type> chain, int depth, HashSet<Component> visited)
        {
            if (!visited.Add(comp) || depth >= 4) return;
            foreach (var f in Cloner.Fields(comp.GetType()))
            {
                var ft = f.FieldType;
                if (!IsGame(f.DeclaringType) || f.IsDefined(typeof(HideInInspector), true)) continue;
                if (Cloner.ElementType(ft) != null && f.GetValue(comp) == null)
                    f.SetValue(comp, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || Cloner.IsEngineBase(ft) && ft != typeof(Transform))) continue;
                if (f.GetValue(comp) as Object != null || chain.Contains(ft) || leftEmpty.Contains(new KeyValuePair<object, string>(comp, f.Name))) continue;
                var child = comp.transform.Find(f.Name);
                if (child == null)
                {
                    child = new GameObject(f.Name).transform;
                    child.SetParent(comp.transform, false);
                }
                object v = ft == typeof(GameObject) ? child.gameObject : ft == typeof(Transform) ? child : child.GetComponent(ft) ?? child.gameObject.AddComponent(ft);
                f.SetValue(comp, v);
                if (v is Component vc && IsGame(vc.GetType())) Fill(vc, new List<Type>(chain) { ft }, depth + 1, visited);
            }
        }

        // ---- types ----
        // Component types by simple and full name over every loaded assembly (game types win over stand-ins); rebuilt when
        // a name is missing and more assemblies have been loaded since.
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var hit)) return hit;
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (asms.Length == indexed) return null;
            indexed = asms.Length;
            types.Clear();
            foreach (var asm in asms)
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in all)
                {
                    if (!typeof(Component).IsAssignableFrom(t)) continue;
                    foreach (var key in new[] { t.Name, t.FullName })
                        if (!types.TryGetValue(key, out var old) || IsGame(t) && !IsGame(old)) types[key] = t;
                }
            }
            return types.TryGetValue(name, out hit) ? hit : null;
        }

        private static void Warn(int line, string msg) { Console.Error.WriteLine("view " + file + ":" + line + ": " + msg); }
    }
}
