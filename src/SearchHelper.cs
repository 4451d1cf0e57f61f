/*
 * Finds a component of type T through a chain of fallbacks and returns null after logging when
 * every step fails. The order is: self and children (first overload only), then the object tagged
 * keyword, then the object named keyword, then any loaded object of type T. keyword must be a tag
 * defined in the project, since FindGameObjectWithTag throws for an undefined tag.
 */
using UnityEngine;
using DL;



public static class SearchHelper
{

    public static T SafeSearchComponent<T>(string keyword, GameObject self) where T : Component
    {
        // Searches self first and then its descendants, skipping inactive ones.
        T foundComponent = self.GetComponentInChildren<T>();
        if (foundComponent == null)
        {
            GameObject searchedGameObject = GameObject.FindGameObjectWithTag(keyword);
            if(searchedGameObject != null)
            {
                foundComponent = searchedGameObject.GetComponent<T>();
            }
            if (foundComponent == null)
            {
                searchedGameObject = GameObject.Find(keyword);
                if(searchedGameObject != null)
                {
                    foundComponent = searchedGameObject.GetComponent<T>();
                }
                if (foundComponent == null)
                {
                    // Last resort: returns the first active T in the scene, whatever its tag or
                    // name.
                    foundComponent = Object.FindObjectOfType<T>();
                    if (foundComponent == null)
                    {
                        DeLogger.Debug("Corrupted Scene - missing " + keyword, "SearchHelper");
                    }
                }
            }
        }
        return foundComponent;
    }

    /// <summary>
    /// Same fallback chain without a starting object.
    /// </summary>
    public static T SafeSearchComponent<T>(string keyword) where T : Component
    {
        T foundComponent = null;
        GameObject searchedGameObject = GameObject.FindGameObjectWithTag(keyword);
        if(searchedGameObject != null)
        {
            foundComponent = searchedGameObject.GetComponent<T>();
        }

        if (foundComponent == null)
        {
            searchedGameObject = GameObject.Find(keyword);
            if(searchedGameObject != null)
            {
                foundComponent = searchedGameObject.GetComponent<T>();
            }
            if (foundComponent == null)
            {
                // When several objects carry a T, whichever one Unity finds first is returned.
                foundComponent = Object.FindObjectOfType<T>();
                if (foundComponent == null)
                {
                    searchedGameObject = GameObject.Find(keyword);
                    if(searchedGameObject != null)
                    {
                        foundComponent = searchedGameObject.GetComponent<T>();
                    }
                    if (foundComponent == null)
                    {
                        DeLogger.Debug("Corrupted Scene - missing " + keyword, "SearchHelper");
                    }
                }
            }
        }
        return foundComponent;
    }
}
