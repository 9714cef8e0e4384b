// The host's part: a new start in the same process gives the game's static fields their first values again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Player
{
	static class Statics
	{
		/// <summary>
		/// Each writable static field of the game's types, with a copy of its value taken on the
		/// first Restore call.
		/// </summary>
		static List<(FieldInfo field, object value)> first;

		public static void Restore(Assembly game)
		{
			if (first == null)
			{
				first = new List<(FieldInfo, object)>();
				foreach (Type t in game.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					// The static constructor runs before the fields are read, so the recorded
					// values are those the initializers set.
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) first.Add((f, Copy(f.GetValue(null))));
				}
				return;
			}
			// Each restore hands out a fresh copy, so a run that changes a restored list or array
			// leaves the stored one as it was.
			foreach (var s in first) s.field.SetValue(null, Copy(s.value));
		}

		static object Copy(object value)
		{
			// Only generic lists and arrays are copied, and only shallowly: their elements stay
			// shared.
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in list) copy.Add(e);
				return copy;
			}
			if (value is Array a) return a.Clone();
			return value;
		}
	}
}
