/*
 * At Start, takes each object ChildcareHelper.ReturnFirstLevelOfChildren returns and recurses into
 * its children first. Each object is then detached from its parent, passed to
 * NonUniformScaleFix.FixScale while unparented, and recorded with its original parent. After the
 * whole walk, Reassemble reattaches every object in recorded order, deepest objects first.
 */
using System.Collections.Generic;
using UnityEngine;

public class UniformScalerRecursive : MonoBehaviour {
	public UniformScalerRecursive() {
	}

	/// <summary>
	/// Records where a detached transform must be reattached.
	/// </summary>
	private struct ParentChild {
		public Transform Parent;
		public Transform Child;

		public ParentChild(Transform parent, Transform child) {
			Parent = parent;
			Child = child;
		}
	}

	// Use this for initialization
	private void Start () {
		List<GameObject> objList = ChildcareHelper.ReturnFirstLevelOfChildren(gameObject);
		Reassemble(FixScale(objList));
	}

	/// <summary>
	/// Reattaches in list order; since the list is built children first, each object is restored
	/// before its own parent.
	/// </summary>
	private void Reassemble(List<ParentChild> combinations) {
		int length = combinations.Count;
		for (int i = 0; i < length; i++ ) {
			ParentChild combination = combinations[i];
			combination.Child.parent = combination.Parent;
		}
	}

	private List<ParentChild> FixScale(List<GameObject> objList) {
		int objCount = objList.Count;
		List<ParentChild> results = new List<ParentChild>();
		for (int i = 0; i < objCount; i++) {
			GameObject parentObj = objList[i];
			List<GameObject> subList = ChildcareHelper.ReturnFirstLevelOfChildren(parentObj);
			// Recursion comes first, so the children are already detached when this object is
			// scaled.
			results.AddRange(FixScale(subList));
			Transform rootTransform = parentObj.transform;
			Transform originalParent = rootTransform.parent;
			// Detached so the fix runs without any parent transform affecting it.
			rootTransform.parent = null;
			NonUniformScaleFix.FixScale(parentObj, true, true);
			results.Add(new ParentChild(originalParent, rootTransform));
		}
		return results;
	}
}
