using UnityEngine;

public class DisableObjects : MonoBehaviour {
	
	public GameObject theObject;
	private Renderer[] renders;
	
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
	/// Every collider that enters or exits flips all renderers. With overlapping colliders, the
	/// first exit shows the scenery again.
	/// </summary>
	void OnTriggerEnter () {
		foreach(Renderer render in renders){
			render.enabled = false;
		}
	}
	
	void OnTriggerExit () {
		foreach(Renderer render in renders){
			render.enabled = true;
		}
	}
}
