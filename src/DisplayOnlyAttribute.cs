using UnityEngine;

/// <summary>
/// Shows a field in the inspector without letting it be edited. Editor only; no effect at run time.
/// </summary>
public class DisplayOnlyAttribute : PropertyAttribute
{
}
