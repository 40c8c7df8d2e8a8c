using UnityEngine;

public class Bus : MonoBehaviour
{
    public Transform EnteringPrisoners;
    public Transform ExitingPrisoners;
    public Transform CutSceneCamera;
    [HideInInspector]
    public Prisoner[] prisoners;

    public static bool prisonersSeated;
	void OnEnable()
    {
        // A new bus starts each session empty, so its first checkpoint boards prisoners.
        prisonersSeated = false;
        // Only prisoners active at this moment are found and stored.
        prisoners = FindObjectsOfType<Prisoner>();
        foreach (Prisoner p in prisoners)
            p.gameObject.SetActive(false);
    }
}
