using UnityEngine;

/// <summary>
/// A screen that MenuManager shows; it is open while its object is active.
/// </summary>
public class Menu : MonoBehaviour {
}
