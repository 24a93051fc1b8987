// Small working replacement for the UnityScript runtime (UnityScript.Lang): the Array that BikePlay1 casts
// from GetComponentsInChildren, and the parseInt builtin that PlayerCar_Script calls.
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly ArrayList items;

		public Array(ICollection items) { this.items = new ArrayList(items); }

		public int Count => items.Count;
		public IEnumerator GetEnumerator() => items.GetEnumerator();
		public static explicit operator Array(UnityEngine.Component[] items) => new Array(items);
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value, CultureInfo.InvariantCulture);
	}
}
