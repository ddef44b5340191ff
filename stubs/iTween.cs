// Stand-in for iTween, a third-party Unity tween script that is not served: only ValueTo, counting
// whole numbers linearly on the simulated clock.
using System.Collections;
using UnityEngine;

/// <summary>Counts from "from" to "to" over "time" seconds, sending "onupdate" each frame and "oncomplete" at the end.</summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Hashtable args;
	double startTime;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.startTime = Engine.time;
	}

	void Update()
	{
		float done = Mathf.Clamp((float)((Engine.time - startTime) / (float)args["time"]), 0f, 1f);
		int from = (int)args["from"], to = (int)args["to"];
		gameObject.SendMessage((string)args["onupdate"], (int)System.Math.Round(from + (to - from) * done));
		if (done < 1) return;
		gameObject.SendMessage((string)args["oncomplete"]);
		dead = true;
		gameObject.comps.Remove(this);
	}
}
