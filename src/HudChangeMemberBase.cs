/*
 * Base for member-change huds; both virtual hooks do nothing unless a subclass overrides them.
 */
using UnityEngine;
using Broadcast;

public class HudChangeMemberBase : HudBase
{
	public HudChangeMemberBase()
	{
	}

    public virtual void AddCanSelectIndex(int index) { }

    public virtual void SelectItem(CardInfo cardInfo) { }
}
