/*
 * Holds every object tagged "Obstacle" under the web as a spider. Once Catch sets a target, each
 * frame moves every spider toward the target's x and y, by at most 0.2 units per frame, while each
 * spider keeps its own z. Calling Catch again changes the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class Web : MonoBehaviour
{
    GameObject CaughtObject = null;
    List<GameObject> SpidersInWeb = new List<GameObject>();

    // Use this for initialization
    void Start ()
    {
        GetSpiders();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // A destroyed target compares equal to null in Unity, so the spiders stop moving.
        if (CaughtObject != null)
        {
            foreach (GameObject Spider in SpidersInWeb)
            {
                Vector3 Destination = new Vector3(CaughtObject.transform.position.x, CaughtObject.transform.position.y, Spider.transform.position.z);
                Spider.transform.position = Vector3.MoveTowards(Spider.transform.position, Destination, 0.2f);
            }
        }
            

	}


    public void Catch(GameObject gObject)
    {
        CaughtObject = gObject;
    }

    protected virtual void GetSpiders()
    {
        // Includes inactive descendants and the web object itself in the tag check.
        Transform[] Transforms = this.GetComponentsInChildren<Transform>(true);
        foreach (Transform item in Transforms)
        {
            if (item.gameObject.tag == "Obstacle")
            {
                SpidersInWeb.Add(item.gameObject);
            }
        }
    }
}
