/*
 * Turns a clickable menu label into a counter that spawns copies of a prefab. A click whose ray
 * from the third camera hits this object's collider increments Count. The setter rewrites the
 * trailing xN quantity in the Text, then spawns or removes prefabs one at a time until the number
 * of copies matches. The prefab comes from Resources/Prefabs, named after the nearest ancestor
 * whose name ends in MenuItem, with that suffix cut off.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Text))]
public class SpawnPrefabOnClick : MonoBehaviour
{
    private string PrefabName
    {
        get
        {
            var prefabName = MenuItem.name;
            // Example: "Chair MenuItem" becomes "Chair " and then "Chair" after Trim. If the
            // search stopped at the root without a match, the last eight characters of that name
            // are removed instead.
            prefabName = prefabName.Remove(prefabName.Length - "MenuItem".Length);
            prefabName = prefabName.Trim();
            return prefabName;
        }
    }

    private GameObject MenuItem
    {
        get
        {
            var searchedItem = transform;

            // Walks up from this transform, stopping at the first object whose name ends in
            // MenuItem, or at the root.
            while (searchedItem.parent != null && !searchedItem.name.EndsWith("MenuItem"))
            {
                searchedItem = searchedItem.parent;
            }

            return searchedItem.gameObject;
        }
    }

    private int count;
    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            if (value >= 0)
            {
                // UpdateQuantity reads Count, which still holds the old value at this point, so it
                // must run before the loops change count.
                UpdateQuantity(value);
                
                while (count < value)
                {
                    SpawnPrefab();
                    count++;
                }
                while (count > value)
                {
                    RemovePrefab();
                    count--;
                }
                count = value;
            }
        }
    }

    private Text text;
    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        text.Content += "x0";
    }

    private void UpdateQuantity(int newCount)
    {
        // Example: going from 2 to 3, "Chair x2" loses its last two characters and becomes "Chair
        // x3". Start appends x0 so that the first update has a suffix to strip.
        string oldQuantityStr = "x" + Count;
        string newQuantityStr = "x" + newCount;
        text.Content = text.Content.Remove(text.Content.Length - oldQuantityStr.Length);
        text.Content += newQuantityStr;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The click ray uses index 2 of Camera.allCameras, while spawning places copies in
            // front of index 0.
            CheckRayCast(2);
        }
    }

    private void CheckRayCast(int cameraID)
    {
        Ray ray = Camera.allCameras[cameraID].ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits;
        hits = Physics.RaycastAll(ray);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider == GetComponent<Collider>())
            {
                Count++;
            }
        }
    }

    private void SpawnPrefab()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + PrefabName);
        Camera camera = Camera.allCameras[0];
        
        Vector3 position = camera.transform.position;
        position += camera.transform.forward * 10;

        var instantiatedObject = (GameObject) Instantiate(prefab, position, camera.transform.rotation);
        instantiatedObject.name = prefab.name; //"(Clone)" will no longer be after the name since the player will store the tag of the component it is currently placing.
    }

    private void RemovePrefab()
    {
        // Finding by name works because SpawnPrefab renames each copy to the prefab's name, and
        // each call removes one copy.
        GameObject spawnedCopy = GameObject.Find(PrefabName);
        Destroy(spawnedCopy);
    }
}
