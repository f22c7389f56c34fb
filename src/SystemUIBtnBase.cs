/*
 * Base for system buttons: Init stores the button data that SetData overrides read.
 */
using UnityEngine;

public class SystemUIBtnBase : MonoBehaviour
{
	protected SystemBtn _systemBtn;

	public virtual void Init(SystemBtn systemBtn)
	{
		_systemBtn = systemBtn;
	}

	public virtual void SetData()
	{
	}
}
