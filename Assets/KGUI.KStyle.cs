using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public partial class KGUI
{
	public partial class KStyle
	{
		// The style's properties that are set, each as its name and value.
		public virtual IEnumerator GetEnumerator()
		{
			// Uses typeof(KStyle), so fields that subclasses add, such as GUIBase.value, never
			// appear, and the non-object guiStyle is skipped.
			foreach (FieldInfo field in typeof(KStyle).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (field.FieldType == typeof(object) && field.GetValue(this) != null)
					yield return new KeyValuePair<string, object>(field.Name, field.GetValue(this));
		}
	}
}
