/*
 * A fragment item with no members of its own; everything comes from ItemBase.
 */
using UnityEngine;

public class HeroFragment : ItemBase
{
    
}
