using UnityEngine;

/// <summary>
/// A component that only holds a reference to a Party.
/// </summary>
public class PlayerHud : MonoBehaviour
{
    public Party Party;
}
