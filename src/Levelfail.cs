using UnityEngine;

/// <summary>
/// Referenced by GameController; its page logic is not part of this scene's scripts.
/// </summary>
public class Levelfail : MonoBehaviour {
}
