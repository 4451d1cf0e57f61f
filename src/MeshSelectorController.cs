using UnityEngine;
using System.Collections.Generic;
using DL;

/// <summary>
/// Sorts the direct children by tag into fireflies ("Player") and bounding objects ("LookAway"). It
/// then keeps the fireflies' FireFlyLogicListener selection state in step, comparing fireflies by
/// their GameObject name. Every firefly must carry a FireFlyLogicListener, or the GetComponent
/// calls return null and throw.
/// </summary>
public class MeshSelectorController : MonoBehaviour {
    public List<GameObject> fireflyObjects;
    public List<GameObject> boundingObjects;

	// Use this for initialization
    void Start()
    {
        // Children are appended, so any entries already assigned in the inspector stay in the
        // lists.
        List<GameObject> firstLevelChildren = ChildcareHelper.ReturnFirstLevelOfChildren(this.gameObject);
        for (int i = 0; i < firstLevelChildren.Count; i++)
        {
            if (firstLevelChildren[i].tag == "Player")
            {
                fireflyObjects.Add(firstLevelChildren[i]);
            }
            else if (firstLevelChildren[i].tag == "LookAway")
            {
                boundingObjects.Add(firstLevelChildren[i]);
            }
        }

        for(int i = 0; i < fireflyObjects.Count; i++)
        {
            // Only the firefly named "LamperFollow" starts selected; all the others are set to
            // false.
            fireflyObjects[i].GetComponent<FireFlyLogicListener>().selected = fireflyObjects[i].name == "LamperFollow";
        }
   	}
	/// <summary>
	/// Skips every firefly whose name equals name, so two fireflies sharing that name both keep
	/// their state.
	/// </summary>
	public void unselectAllOtherFireflies(string name)
	{
		for(int i=0;i<fireflyObjects.Count;i++)
		{
			if(fireflyObjects[i].name!=name)
			{
				fireflyObjects[i].GetComponent<FireFlyLogicListener>().Unselect();
			}
		}
	}
	public void stopSelectingAllFireflies()
	{
		for(int i=0;i<fireflyObjects.Count;i++)
		{
			fireflyObjects[i].GetComponent<FireFlyLogicListener>().StopSelecting();
		}
	}
	public void stopSelectingAllOthers(string name)
	{
		for(int i=0;i<fireflyObjects.Count;i++)
		{
			if(fireflyObjects[i].name!=name)
			{
				fireflyObjects[i].GetComponent<FireFlyLogicListener>().StopSelecting();
			}
		}
	}

}
