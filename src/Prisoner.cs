using UnityEngine;

/// <summary>
/// Marks a prisoner figure; Bus hides every one it finds when it is enabled.
/// </summary>
public class Prisoner : MonoBehaviour
{
}
