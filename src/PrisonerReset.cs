using UnityEngine;

/// <summary>
/// Puts a prisoner back where it stood when it first woke, after a checkpoint's cut scene.
/// </summary>
public class PrisonerReset : MonoBehaviour
{
    Vector3 startPosition;
    Quaternion startRotation;

    void Awake()
    {
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
    }

    public void ResetTransform()
    {
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
    }
}
