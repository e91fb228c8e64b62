using UnityEngine;

/// <summary>
/// Marker: Engine.GetBoundsTopPosition leaves renderers with this component out of the stage's
/// bounds.
/// </summary>
public class ExcludeFromMeshRenderers : MonoBehaviour
{
}
