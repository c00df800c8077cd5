using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Help : MonoBehaviour {

    // Use this for initialization
    void Start () 
    {
       

    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    private void jumpBackMain()
    {
        StartCoroutine(backMain());
    }

    IEnumerator backMain()
    {
        
        // Waits 0.4 s before loading the main scene.
        yield return new WaitForSeconds(0.4f);
        ResourceMgr.getInstance().LoadScene("main");
    }
}
