using UnityEngine;

/// <summary>
/// This script should be attached to an empty game object that serves as an attachment point for items.
/// Items that have an attachment can be attached to this.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Create an instance of the specified prefab and attach it to the socket.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again returns the existing child without respawning it.
		// Passing null removes the current attachment.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				ct.parent = t;
				// Local values are reset after parenting so the item sits exactly on the socket at
				// unit scale.
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
