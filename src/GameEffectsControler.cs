using UnityEngine;

/// <summary>
/// Holds the effect prefabs that the level spawns.
/// </summary>
public class GameEffectsControler : MonoBehaviour {

	public static GameEffectsControler instance;
	public GameObject[] particleSystems, EndParticleEffects;

	void Awake()
	{
		instance = this;
	}
}
