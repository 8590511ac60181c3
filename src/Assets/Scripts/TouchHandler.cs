/*
 * Component that registers itself with GameInput under its layer id at Start, unregisters when
 * destroyed or when its object is deactivated, and registers again on re-enable; subclasses
 * override the touch callbacks.
 */
using UnityEngine;

public class TouchHandler : MonoBehaviour
{
	public const int RESULT_IGNORED = 0;
	public const int RESULT_HANDLED = 1;
	
	public int touchHandlerId;
	public bool registered;
	public int layerId = -1;
	public bool OnDisableWasCalled;
	
	public void SetLayerId(int n)
	{
		if (!registered)
		{
			layerId = n;
		}
		else
		{
			Debug.LogError("SetLayerId must be called in Awake");
		}
	}
	
	public virtual void Start()
	{
		// layerId stays -1 unless SetLayerId ran before Start.
		if (layerId == -1) Debug.LogError("call SetLayerId in Awake" + name);
		GameInput.Register(this, layerId);
	}
	
	public virtual void OnDestroy()
	{
		GameInput.Unregister(this, layerId);
	}
	
	public virtual void OnEnable()
	{
		if (OnDisableWasCalled)
		{
			OnDisableWasCalled = false;
			GameInput.Register(this, layerId);
		}
	}

	public virtual void OnDisable()
	{
		// Disabling only this component while its object stays active keeps the registration; only
		// deactivating the object unregisters.
		if (gameObject.active)
		{
			return;
		}
		
		OnDisableWasCalled = true;
		OnDestroy();
	}

	public virtual int TouchBegan(Vector3 v)
	{
		return RESULT_IGNORED;
	}
	public virtual void TouchMoved(Vector3 v)
	{
	}
	public virtual void TouchEnded(Vector3 v)
	{
	}
}
