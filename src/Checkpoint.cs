/*
 * When a collider enters this checkpoint's trigger, slows time to 0.9, shows the bus cutscene
 * camera, hides the checkpoint's second child and freezes the car's Rigidbody. It then shows
 * either the exiting or the entering prisoners, chosen by the shared static Bus.prisonersSeated
 * flag. A coroutine later hides the prisoners, restores camera and time, and reports to Gameplay.
 * It then flips the flag and disables the checkpoint.
 */
using System.Collections;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{

    [HideInInspector]
    public Gameplay gameplay;
    [HideInInspector]
    public bool checkPointCompleted;
    private void OnEnable()
    {
        gameplay = FindObjectOfType<Gameplay>();
    }
    private void OnTriggerEnter(Collider other)
    {
        Time.timeScale = 0.9f;
        FindObjectOfType<Bus>().CutSceneCamera.gameObject.SetActive(true);
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        FindObjectOfType<RCC_CarControllerV3>().gameObject.GetComponent<Rigidbody>().isKinematic = true;
        StartCoroutine(DisableCutScene(other));

        // The flag still holds its old value here, because it is flipped only when the coroutine
        // ends.
        if (Bus.prisonersSeated)
        {
            Transform Exiting = FindObjectOfType<Bus>().ExitingPrisoners;
            for (int i = 0; i < Exiting.childCount; i++)
            {
                Exiting.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            Transform Entering = FindObjectOfType<Bus>().EnteringPrisoners;
            for (int i = 0; i < Entering.childCount; i++)
            {
                Entering.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    IEnumerator DisableCutScene(Collider other)
    {
        // WaitForSeconds uses scaled time, so at a timeScale of 0.9 this lasts about 2.78 real
        // seconds.
        yield return new WaitForSeconds(2.5f);
        PrisonerReset[] prisonerReset = FindObjectsOfType<PrisonerReset>();
        for (int i = 0; i < prisonerReset.Length; i++)
        {
            prisonerReset[i].ResetTransform();
            prisonerReset[i].gameObject.SetActive(false);
        }

        checkPointCompleted = true;

        FindObjectOfType<Bus>().CutSceneCamera.gameObject.SetActive(false);
        Time.timeScale = 1.0f;

        gameplay.CheckPointReached();

        FindObjectOfType<RCC_CarControllerV3>().gameObject.GetComponent<Rigidbody>().isKinematic = false;
        // Flipping the flag makes the next checkpoint show the other prisoner group, so pickups
        // and drop-offs alternate.
        Bus.prisonersSeated = !Bus.prisonersSeated;
        gameObject.SetActive(false);
    }
}
