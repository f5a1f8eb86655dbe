/*
 * Makes deep copies of object graphs and compares objects field by field, both through reflection.
 * DeepCopyWithReflection gives the calling thread a fresh table of already-copied objects, runs
 * the recursive Copy, and drops the table again. Copy looks in that table before copying anything,
 * so shared references and cycles each map to a single copy. isEqual is independent of the table
 * and recurses on its own: simple values go through Equals, lists compare item by item, and other
 * objects compare by their public instance fields.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Game.Util
{
    /// <summary>
    /// リフレクションによるコピーと比較
    /// </summary>
    public static class ReflectUtils
    {
        /// <summary>
        /// フィールドをすべて複製したオブジェクトを返す
        /// </summary>
        public static T DeepCopyWithReflection<T>(this T obj)
        {
            // A new table for each call means copies from an earlier call are never reused.
            // ConditionalWeakTable matches keys by reference, so two equal but distinct objects
            // still get separate copies.
            copied = new ConditionalWeakTable<object, object>();
            try
            {
                return (T)Copy(obj);
            }
            finally
            {
                // Cleared in finally, so the table does not outlive the call even when Copy
                // throws, for example on a list type without a parameterless constructor.
                copied = null;
            }
        }

        /// <summary>
        /// 複製済みオブジェクトの対応表
        /// </summary>
        [ThreadStatic]
        private static ConditionalWeakTable<object, object> copied;

        /// <summary>
        /// 公開フィールドの値がすべて等しいか
        /// </summary>
        public static bool isEqual(object a, object b)
        {
            // Two nulls are equal; a null against a non-null is unequal.
            if (a == null || b == null)
            {
                return a == b;
            }
            Type type = a.GetType();
            // Exact runtime types must match. A List<int> and an int[] holding the same numbers
            // are unequal, and so are a base-class instance and a derived one with the same
            // fields.
            if (type != b.GetType())
            {
                return false;
            }
            // This uses Equals on the boxed values, so two double NaN values count as equal,
            // unlike with ==.
            if (type.IsPrimitive || type.IsEnum || a is string || a is decimal)
            {
                return a.Equals(b);
            }
            // Arrays implement IList, so they are compared here as well. Items are compared in
            // order, and fields of the list object itself are never looked at.
            if (a is IList)
            {
                IList listA = (IList)a;
                IList listB = (IList)b;
                if (listA.Count != listB.Count)
                {
                    return false;
                }
                for (int i = 0; i < listA.Count; i++)
                {
                    if (!isEqual(listA[i], listB[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            // Only public instance fields are compared, inherited ones included. Private fields
            // and auto-property backing fields are ignored, so two objects that differ only there
            // compare equal.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!isEqual(field.GetValue(a), field.GetValue(b)))
                {
                    return false;
                }
            }
            return true;
        }

        private static object Copy(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            Type type = obj.GetType();
            // Strings and other immutable values are shared, not copied.
            if (type.IsPrimitive || type.IsEnum || obj is string || obj is decimal)
            {
                return obj;
            }
            object existing;
            // An object already reached in this call returns its existing copy. Two fields
            // pointing at one object then point at one copy, and a cycle stops here instead of
            // recursing forever.
            if (copied.TryGetValue(obj, out existing))
            {
                return existing;
            }
            if (obj is Array)
            {
                Array array = (Array)obj;
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                // The copy is registered before its elements are copied, so an element that refers
                // back to the array receives this same copy.
                copied.Add(obj, arrayCopy);
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(Copy(array.GetValue(i)), i);
                }
                return arrayCopy;
            }
            if (obj is IList)
            {
                // Only the items are carried over, through Add. The list comes from the type's
                // parameterless constructor, so any other state of a list subclass starts at its
                // defaults.
                IList listCopy = (IList)Activator.CreateInstance(type);
                copied.Add(obj, listCopy);
                foreach (object item in (IList)obj)
                {
                    listCopy.Add(Copy(item));
                }
                return listCopy;
            }
            // GetUninitializedObject runs no constructor and no field initialiser. Every field is
            // then set from the original instead.
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            copied.Add(obj, copy);
            // Walking the base types with DeclaredOnly reaches the private fields of base classes,
            // which one GetFields call on the derived type would miss, and visits each field once.
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Copy(field.GetValue(obj)));
                }
            }
            return copy;
        }
    }
}
