/*
 * Two player-proximity behaviours, both reading the player from GameManager.instance.
 * DrillingObject spins around its Y axis while the player is within 100 units along z.
 * MovingForwardObject slides toward negative z at moveSpeed units per second while the player is
 * between 30 units past it and 40 units before it.
 */
using UnityEngine;

public class DrillingObject : MonoBehaviour
{
    public float anglePerFrame = 1.0f;
    GameObject player;
    // Use this for initialization
    void Start()
    {
        player = GameManager.instance.player.gameObject;
        if (player == null) Debug.Log(this.gameObject.name + " could not find player in MovingForwardObject.cs");
    }

    // Update is called once per frame
    void Update()
    {
        if (player.transform.position.z - this.gameObject.transform.position.z < 100)
        {
            if (player.transform.position.z - this.gameObject.transform.position.z > -100)
            {
               
                // Rotates by anglePerFrame degrees on each frame, so the spin speed follows the
                // frame rate.
                this.gameObject.transform.Rotate(0, anglePerFrame, 0);
            }
        }
        
    }
}




public class MovingForwardObject : MonoBehaviour
{
    #region Fields
    GameObject player;
    Transform playerTransform;
    Transform objectTransform;

    public float moveSpeed = 2.0f;
    #endregion

    #region Methods
    void OnEnable()
    {
        // Fetched in OnEnable, so the player reference is looked up again each time the object is
        // re-enabled.
        player = GameManager.instance.player.gameObject;
        if (player == null) Debug.Log(this.gameObject.name + " could not find player in MovingForwardObject.cs");

        playerTransform = player.transform;
        objectTransform = this.transform;


        //if name contains walking, start walking animation
        if (this.gameObject.name.Contains("Walking"))
        {
            this.gameObject.GetComponentInChildren<Animator>().SetTrigger("walk");
        }        
    }

    void Update()
    {
        // Moves only while the z-gap (player minus object) is inside (-30, 40). For example, a
        // player at z=100 moves an object at z=70 (gap 30) but not one at z=140 (gap -40).
        if (playerTransform.position.z - objectTransform.position.z < 40)
        {
            if (playerTransform.position.z - objectTransform.position.z> -30)
            {
                Vector3 position = objectTransform.position;

                position.z -= moveSpeed * Time.deltaTime;

                objectTransform.position = position;
            }
        }

    }
    #endregion
}
