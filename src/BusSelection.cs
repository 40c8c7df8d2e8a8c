/*
 * Turns on the bus chosen in saved preferences: indices 0 and 1 share the Bus12 body and tires, 2
 * and 3 share Bus34, and the exact index picks the mesh.
 */
using UnityEngine;

public class BusSelection : MonoBehaviour
{
    public GameObject Bus12;
    public GameObject Bus1Mesh;
    public GameObject Bus2Mesh;
    public GameObject Bus12Tires;

    public GameObject Bus34;
    public GameObject Bus3Mesh;
    public GameObject Bus4Mesh;
    public GameObject Bus34Tires;
    void Awake()
    {
        // With no saved value GetInt returns 0, so the first bus shows.
        int vehicle = PlayerPrefs.GetInt(GameConstants.VehicleSelected);
        Bus12.SetActive(vehicle < 2);
        Bus12Tires.SetActive(vehicle < 2);
        Bus1Mesh.SetActive(vehicle == 0);
        Bus2Mesh.SetActive(vehicle == 1);
        Bus34.SetActive(vehicle >= 2);
        Bus34Tires.SetActive(vehicle >= 2);
        Bus3Mesh.SetActive(vehicle == 2);
        Bus4Mesh.SetActive(vehicle == 3);
    }

  
}
