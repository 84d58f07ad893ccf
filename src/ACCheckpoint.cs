using UnityEngine;

/// <summary>
/// Basic checkpoint behaviour script.
/// </summary>
public class ACCheckpoint : MonoBehaviour
{
    /// <summary>
    /// Unity calls this every frame, and it does nothing.
    /// </summary>
    public void Update()
    {
    }
}
