/*
 * Gathers, counts, searches, toggles and destroys the GameObjects below a parent in Unity's
 * transform hierarchy. Some methods look at direct children only, by enumerating parent.transform.
 * Others use GetComponentsInChildren and cover the parent and every descendant, with or without
 * inactive objects. The recursive FindChild overloads call each other through
 * ReturnFirstLevelOfChildren. Most array-returning methods log through DeLogger when their result
 * is empty, but they still return it.
 */
using System;
using DL;
using System.Collections.Generic;
using UnityEngine;

public static class ChildcareHelper
{
    /// <summary>
    /// Callback taken by ModifyFirstLevelOfChildren, which invokes it once with each direct child's
    /// Transform, in hierarchy order.
    /// </summary>
    public delegate void Modification(Transform transform);

    public static GameObject[] ReturnAllActiveChildrenAndParent(GameObject parent)
    {
        // Without includeInactive, inactive objects are skipped; the parent's own Transform is
        // part of the result, so the parent itself is returned too.
        Transform[] basicTransformArray = parent.GetComponentsInChildren<Transform>();
        List<GameObject> basicChildrenList = new List<GameObject>();
        foreach (Transform basicTransform in basicTransformArray)
        {
            basicChildrenList.Add(basicTransform.gameObject);
        }
        if (basicChildrenList.Count < 1)
        {
            DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllActiveChildren");
        }
        return basicChildrenList.ToArray();
    }

    public static GameObject[] ReturnAllActiveChildren(GameObject parent)
    {
        Transform[] basicTransformArray = parent.GetComponentsInChildren<Transform>();
        List<GameObject> basicChildrenList = new List<GameObject>();
        foreach (Transform basicTransform in basicTransformArray)
        {
            // Compared by reference, so only the parent object itself is dropped; a child that
            // shares its name is kept.
            if(basicTransform.gameObject != parent)
            {
                basicChildrenList.Add(basicTransform.gameObject);
            }
        }
        if (basicChildrenList.Count < 1)
        {
            DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllActiveChildren");
        }
        return basicChildrenList.ToArray();
    }

    /// <summary>
    /// Starts from the direct children and lets the list overload descend, so the parent's own name
    /// is never matched.
    /// </summary>
    public static GameObject FindChild(GameObject parent, string childName)
    {
        List<GameObject> basicChildrenList = ReturnFirstLevelOfChildren(parent);
        return FindChild(basicChildrenList, childName);
    }



    /// <summary>
    /// Checks every name on the current level before descending into each child in turn. For
    /// example, if child A has a grandchild "t" and sibling B is named "t", B is returned. The
    /// result is null when nothing matches.
    /// </summary>
    public static GameObject FindChild(List<GameObject> childrens, string childName)
    {
        for (int i = 0, j = childrens.Count; i < j; i++)
        {
            GameObject current = childrens[i];
            if (current.name == childName)
            {
                return current;
            }
        }
        for (int i = 0, j = childrens.Count; i < j; i++)
        {
            GameObject current = childrens[i];
            // Recurses through the GameObject overload, which fetches this child's direct children
            // and repeats the two-pass search one level deeper.
            GameObject result = FindChild(current, childName);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    public static GameObject[] ReturnAllChildrenWithAnimators(GameObject parent)
    {
        // Passing true includes inactive objects, and the parent is included when it carries an
        // Animator itself.
        Animator[] basicAnimatorArray = parent.GetComponentsInChildren<Animator>(true);
        List<GameObject> basicChildrenList = new List<GameObject>();
        foreach (Animator basicAnimator in basicAnimatorArray)
        {
            basicChildrenList.Add(basicAnimator.gameObject);
        }
        if (basicChildrenList.Count < 1)
        {
            DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllChildrenWithAnimators");
        }
        return basicChildrenList.ToArray();
    }

    public static GameObject[] ReturnAllChildrenWithRenderers(GameObject parent)
    {
        Renderer[] basicRenderersArray = parent.GetComponentsInChildren<Renderer>(true);
        List<GameObject> basicChildrenList = new List<GameObject>();
        foreach (Renderer basicRenderer in basicRenderersArray)
        {
            basicChildrenList.Add(basicRenderer.gameObject);
        }
        if (basicChildrenList.Count < 1)
        {
            DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllChildrenWithAnimators");
        }
        return basicChildrenList.ToArray();
    }

    public static GameObject[] ReturnAllChildrenWithTransforms(GameObject parent)
    {
        // Matches ReturnAllActiveChildrenAndParent except that inactive descendants are included
        // as well.
        Transform[] basicTransformArray = parent.GetComponentsInChildren<Transform>(true);
        List<GameObject> basicChildrenList = new List<GameObject>();
        foreach (Transform basicTransform in basicTransformArray)
        {
            basicChildrenList.Add(basicTransform.gameObject);
        }
        if (basicChildrenList.Count < 1)
        {
            DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllChildrenWithTransforms");
        }
        return basicChildrenList.ToArray();
    }

    public static List<GameObject> ReturnFirstLevelOfChildren(GameObject parent)
    {
        List<GameObject> FirstLevelOfChildren = new List<GameObject>();
        foreach (Transform child in parent.transform)
        {
            FirstLevelOfChildren.Add(child.gameObject);
        }
        return FirstLevelOfChildren;
    }

    /// <summary>
    /// Same as the GameObject overload, for callers that already hold a Transform.
    /// </summary>
    public static List<GameObject> ReturnFirstLevelOfChildren(Transform parentTransform)
    {
        List<GameObject> FirstLevelOfChildren = new List<GameObject>();
        foreach (Transform child in parentTransform)
        {
            FirstLevelOfChildren.Add(child.gameObject);
        }
        return FirstLevelOfChildren;
    }

    /// <summary>
    /// Counts only direct children, by enumerating the transform; grandchildren are not counted.
    /// </summary>
    public static int FirstLevelOfChildrenCount(Transform parentTransform)
    {
        int count = 0;
        foreach (Transform child in parentTransform)
        {
            count++;
        }
        return count;
    }

    public static void ModifyFirstLevelOfChildren(GameObject parent, Modification mod)
    {
        foreach (Transform child in parent.transform)
        {
            mod(child);
        } 
    }

    /// <summary>
    /// With sleep true, direct children are deactivated, and with false they are activated;
    /// SetActive is only called when the current activeSelf differs.
    /// </summary>
    public static void SleepFirstLevelOfChildren(GameObject parent, bool sleep = true)
    {
        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.activeSelf != (!sleep))
            {
                child.gameObject.SetActive(!sleep);
            }

        }
    }

    /// <summary>
    /// Coroutine version that handles one child per frame and must be driven by StartCoroutine. It
    /// yields after every child, even when that child needed no change.
    /// </summary>
    public static System.Collections.IEnumerator AsyncSleepFirstLevelOfChildren(GameObject parent, bool sleep = true)
    {
        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.activeSelf != (!sleep))
            {
                child.gameObject.SetActive(!sleep);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Only direct children are checked; it returns null with no log when no tag matches.
    /// </summary>
    public static GameObject ReturnFirstTaggedChildren(GameObject parent, string tag)
    {
        foreach (Transform child in parent.transform)
        {
            if (child.tag == tag)
            {

                return child.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every direct child whose tag equals tag exactly; the result is an empty list when
    /// none match.
    /// </summary>
    public static List<GameObject> ReturnFirstLevelOfTaggedChildren(GameObject parent, string tag)
    {
        List<GameObject> taggedChildren = new List<GameObject>();
        foreach (Transform child in parent.transform)
        {
            if (child.tag == tag)
            {
                taggedChildren.Add(child.gameObject);
            }
        }
        if (taggedChildren == null)
        {
            DeLogger.Log("Trying to return bad child", "ChildcareHelper : ReturnFirstLevelOfChildren");
        }
        return taggedChildren;
    }

    /// <summary>
    /// Breaks after the first enumerated child; a parent with no children yields null and a log
    /// entry.
    /// </summary>
    public static GameObject ReturnFirstChild(GameObject parent)
    {
        GameObject FirstChild = null;
        foreach (Transform child in parent.transform)
        {

            FirstChild = child.gameObject;
            break;
        }
        if (FirstChild == null)
        {
            DeLogger.Log("Trying to return bad child", "ChildcareHelper : ReturnFirstChild");
        }
        return FirstChild;
    }

    /// <summary>
    /// Walks every direct child and keeps the last one seen, so the cost grows with the child
    /// count.
    /// </summary>
    public static GameObject ReturnLastChild(GameObject parent)
    {
        GameObject LastChild = null;
        foreach (Transform child in parent.transform)
        {
            LastChild = child.gameObject;
        }
        if (LastChild == null)
        {
            DeLogger.Log("Trying to return bad child", "ChildcareHelper : ReturnLastChild");
        }
        return LastChild;
    }

    public static int ReturnNumberOfImmediateChildren(GameObject parent)
    {
        int count = 0;
        foreach (Transform child in parent.transform)
        {
            count++;
        }
        return count;
    }

    /// <summary>
    /// Destroys every direct child except those whose name equals exception exactly
    /// (case-sensitive); the default keeps children named "favorite".
    /// </summary>
    public static void DestroyChildren(GameObject parent, string exception = "favorite")
    {
        List<GameObject> childrenToDestroy = new List<GameObject>();
        foreach (Transform child in parent.transform)
        {
            if (child.name != exception)
            {
                childrenToDestroy.Add(child.gameObject);
            }
        }
        // Object.Destroy takes effect later in the frame, so destroyed children still appear under
        // the parent until then.
        childrenToDestroy.ForEach(obj => UnityEngine.Object.Destroy(obj));
    }
}
