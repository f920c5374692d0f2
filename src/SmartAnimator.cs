using UnityEngine;

/// <summary>
/// The animation component HeroCustom requires on its object. The game reads nothing from it.
/// </summary>
public class SmartAnimator : MonoBehaviour
{
}
