using UnityEngine;

public class DisableObjects : MonoBehaviour {
	
	public GameObject theObject;
	private Renderer[] renders;
	private int inside = 0;
	
	/// <summary>
	/// Renderers are cached once, so renderers added under theObject later are never toggled.
	/// </summary>
	void Start () {
		Component[] comps = theObject.transform.GetComponentsInChildren(typeof(Renderer));
		renders = new Renderer[comps.Length];
		for (int i = 0; i < comps.Length; i++)
	    {
	        renders[i] = comps[i] as Renderer;
	    }		
	}
	
	/// <summary>
	/// Any collider that enters hides all renderers; they show again once the last collider inside
	/// has left.
	/// </summary>
	void OnTriggerEnter () {
		inside++;
		foreach(Renderer render in renders){
			render.enabled = false;
		}
	}
	
	void OnTriggerExit () {
		if (--inside > 0)
			return;
		foreach(Renderer render in renders){
			render.enabled = true;
		}
	}
}
