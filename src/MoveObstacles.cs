/*
 * Lays the children out in a line starting from this object, in the editor as well as in play
 * mode. When UpdateOffset is set, child i is placed at the parent position plus (i+1)×Offset. For
 * example, with Offset (0,0,5) and the parent at z=0, the children land at z=5, 10 and 15. The
 * flag is then cleared, so the layout runs once each time the flag is turned on.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoveObstacles : MonoBehaviour {
	
	public Vector3 Offset;
	public bool UpdateOffset = true;
	Vector3 Position;
	
	// Update is called once per frame
	void Update () {
		if (UpdateOffset)
		{
            
            this.Position = this.transform.position;
            for (int i = 0; i < this.transform.childCount; i++)
            {
                this.Position += Offset;
                this.transform.GetChild(i).transform.position = this.Position;
            }
            UpdateOffset = false;
		}
	}
}
