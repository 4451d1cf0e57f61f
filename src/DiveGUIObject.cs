/*
 * Holds a paired left and right GameObject, set in the constructor and replaceable later through
 * the Left and Right properties.
 */
using UnityEngine;

public class DiveGUIObject {

	private GameObject right ;
	private GameObject left ;

	public DiveGUIObject(GameObject left, GameObject right)
	{
		this.right = right ;
		this.left = left ;
	}

	public GameObject Left
	{
		get{
			return left ;
		}
		set{
			left = value;
		}
	}

	public GameObject Right
	{
		get{
			return right ;
		}
		set{
			right = value;
		}
	}
}
