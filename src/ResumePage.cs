using UnityEngine;

/// <summary>
/// Resume page, offered after a crash.
/// </summary>
public class ResumePage : MonoBehaviour {

	public void Open()
	{
		gameObject.SetActive(true);
	}
}
