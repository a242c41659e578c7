using UnityEngine;

/// <summary>
/// Marks a serialized field that is shown but not edited in the inspector.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute {
}
