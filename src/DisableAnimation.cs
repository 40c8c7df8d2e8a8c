using UnityEngine;

public class DisableAnimation : MonoBehaviour
{

    /// <summary>
    /// It is called in Animation Event so that Animator is disabled when Animation Clip is finished. 
    /// Due to this slide-off text will remain visibile on the screen.
    /// </summary>
    public void DisableMeAnim()
    {
        // Needs an Animator on this same object; otherwise this line throws.
        gameObject.GetComponent<Animator>().enabled = false;
    }
}
