using UnityEngine;

public class GCSmooth : MonoBehaviour {

	void ExpandHeap(int kb) {
		object[] fo=new object[kb];							// a list
		
		for (int i=0;i<kb;i++) {							// ~ 1kb per list item
			fo[i]=new byte[1024];							// add a 1kb object to the list
		}

		fo=null;							// free the list
		System.GC.Collect();				// ensure a GC that buffers space for later
	}
	
	void Start () {
		ExpandHeap(1024);					// allocate/deallocate 1024kb = 1MB+ now so that no extra GC is needed later for a while
	}
	
}
