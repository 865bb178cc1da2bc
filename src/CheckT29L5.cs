using UnityEngine;

/// <summary>
/// Marks the exit area (correctArea) of GamePrimaryT29L5: when the ship's CharacterController
/// hits an object carrying this component, T29L5Feichuan reports the arrival. It has no behaviour
/// of its own.
/// </summary>
public class CheckT29L5 : MonoBehaviour
{
}
