/*
 * A pickup that parks at (2000, 2000, 2000), then after a two-second wait moves to a random spot
 * in the play area and becomes enabled. Enabling the object starts this, and the _relocating flag
 * keeps Relocate from starting a second wait while one is running.
 */
using System.Collections;
using UnityEngine;

public class PowerUp : MonoBehaviour
{	
	bool _relocating=false;
	bool _isEnabled = false;
	Vector3Int _initialPos = Vector3Int.one * 2000;

	WaitForSeconds _relocateWaitTime = new WaitForSeconds(2);

	public bool Relocating => _relocating;
	public bool IsEnabled => _isEnabled;

	private void OnEnable() 
    {
		_relocating = false;
		_isEnabled = false;
		transform.position = _initialPos;
		Relocate();
	}

	private void OnDisable() 
	{
		transform.position =  _initialPos;
		_relocating = false;
		_isEnabled = false;
	}
	
	public void Relocate()
	{
		if (!_relocating)
		{
			_isEnabled = false;
			transform.position =   _initialPos;
			StartCoroutine(RelocateRoutine());
		}
	}

	private IEnumerator RelocateRoutine()
	{
		_relocating =true;
		yield return _relocateWaitTime;

		float scale = GameManager.Instance.GameValues.CurrentAreaSize/2;
		// The height is fixed at 0.5, and x and z are drawn uniformly within plus or minus
		// CurrentAreaSize/2.
		transform.position = new Vector3(Random.Range(-scale,scale),.5f,Random.Range(-scale,scale));
		_relocating = false;
		_isEnabled = true;
	}
}	
