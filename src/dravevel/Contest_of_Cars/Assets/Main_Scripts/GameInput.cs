/*
 * Reads device touches each frame and routes each finger to one TouchHandler for the whole life of
 * that touch. On a new touch the layers are searched in index order, pause menu first. The first
 * handler whose TouchBegan reports handled captures that finger by layer and handler id. Later
 * Moved, Stationary, Ended and Canceled events go only to that handler. Handlers join and leave a
 * layer through the static Register and Unregister, which do nothing before the instance has
 * woken.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInput : MonoBehaviour
{
	public const int LAYER_PAUSEMENU = 0;
	public const int LAYER_GAMEBUTTONS = 1;
	public const int LAYER_GAME = 2;
	public const int COUNT_LAYERS = 3;
	
	LinkedList<TouchHandler> [] inputLists;

	Dictionary<int, int> mapTouchToLayer;
	Dictionary<int, int> mapTouchToHandler;

	static GameInput singleton;
    public static Vector2 axis;
	
	static int nextInputId = 1;
	
	bool ignoreInput;
  public void Awake()
	{
		if(singleton)
			Debug.LogError("GameInput already defined");
			
		singleton = this;
		inputLists = new LinkedList<TouchHandler>[COUNT_LAYERS];
		for(int i=0;i<COUNT_LAYERS;i++) {
			inputLists[i] = new LinkedList<TouchHandler>();
		}
		
		mapTouchToLayer = new Dictionary<int, int>();
		mapTouchToHandler = new Dictionary<int, int>();
		
		ignoreInput = false;
	}
	
	void Reg(TouchHandler t, int layer) {
		// Added at the front, so within a layer the handler registered most recently is offered
		// touches first.
		inputLists[layer].AddFirst(t);
		// Ids come from a static counter, and they are what the finger maps store, not list
		// positions.
		t.touchHandlerId = nextInputId;
		nextInputId++;
	}
	
	void Unreg(TouchHandler t, int layer) {
		inputLists[layer].Remove(t);
	}
	
	public static void Register(TouchHandler t, int layer) {
		if(singleton)
			singleton.Reg(t, layer);
	}
	
	public static void Unregister(TouchHandler t, int layer) {
		if(singleton)
			singleton.Unreg(t, layer);
	}
	
	public void HandleTouch(Touch t) {
		if(t.phase == TouchPhase.Began) {
			if(mapTouchToLayer.ContainsKey(t.fingerId)) {
				Debug.Log("touch already active!  resetting touch");
				mapTouchToLayer.Remove(t.fingerId);
			}
			if(mapTouchToHandler.ContainsKey(t.fingerId)) {
				mapTouchToHandler.Remove(t.fingerId);
			}
					
			int i = 0;
			int th = -1;
			for(i=0;i<COUNT_LAYERS;i++) {
				LinkedList<TouchHandler> ll = inputLists[i];
				bool bBreak = false;
				foreach(var s in ll) {
				  if(s.TouchBegan(t.position) == TouchHandler.RESULT_HANDLED) {
					bBreak = true;
					th = s.touchHandlerId;
					break;
				  }
				}
				if(bBreak)
					break;
			}

			// If no handler claimed the touch, the loop has run to the end, so i equals
			// COUNT_LAYERS and th is -1. The later phases skip such a finger through their layer <
			// COUNT_LAYERS check.
			mapTouchToLayer.Add(t.fingerId, i);
			mapTouchToHandler.Add(t.fingerId, th);
			
			
		}	else if(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary) {
			if(mapTouchToLayer.ContainsKey(t.fingerId) && mapTouchToHandler.ContainsKey(t.fingerId)) {
				int layer = mapTouchToLayer[t.fingerId];
				if(layer < COUNT_LAYERS) {
					int handler = mapTouchToHandler[t.fingerId];
 					LinkedList<TouchHandler> ll = inputLists[layer];
					// The lookup is by id, so a handler unregistered in the middle of a touch
					// simply receives nothing more.
					foreach(var s in ll) {
						if(s.touchHandlerId == handler) {
							s.TouchMoved(t.position);
						    break;
						}
					}
				}
			}
			
		} else  if(t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended) {
			if(mapTouchToLayer.ContainsKey(t.fingerId) && mapTouchToHandler.ContainsKey(t.fingerId)) {
				int layer = mapTouchToLayer[t.fingerId];
				int handler = mapTouchToHandler[t.fingerId];
				if(layer < COUNT_LAYERS) {
					LinkedList<TouchHandler> ll = inputLists[layer];
					foreach(var s in ll) {
						if(s.touchHandlerId == handler) {
							s.TouchEnded(t.position);
						    break;
						}
					}
				}
				mapTouchToLayer.Remove(t.fingerId);
				mapTouchToHandler.Remove(t.fingerId);
			}
		}
		
	}

	public static void SetIgnoreInput() {
		if(singleton)
			singleton.ignoreInput = true;
	}
	
    public void Update()
    {
		// Once set, every later frame skips all touches; nothing shown clears the flag.
		if(ignoreInput)
			return;
		
		for(int i=0;i<Input.touchCount;i++) {
			var t = Input.touches[i];
			HandleTouch(t);
		}
    }
	
	public void LateUpdate() {
	}
}
