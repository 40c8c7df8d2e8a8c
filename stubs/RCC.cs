// Stand-in for the outside car controller: the settings the gameplay sets and the controller
// component it finds. Vehicle physics is not rebuilt.
using UnityEngine;

public class RCC_Settings
{
	public enum ControllerType { Mobile }

	public static RCC_Settings instance = new RCC_Settings();
	public ControllerType controllerType;
	public bool useAccelerometerForSteering = true;
}

public class RCC_CarControllerV3 : MonoBehaviour { }
