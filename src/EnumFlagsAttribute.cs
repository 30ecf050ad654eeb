using UnityEngine;

/// <summary>
/// Edits a [Flags] enum field as a mask of checkboxes in the inspector. Editor only; no effect at
/// run time.
/// </summary>
public class EnumFlagsAttribute : PropertyAttribute
{
}
