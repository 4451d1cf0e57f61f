/*
 * Moves the texture named by _OffsetTex to a random UV offset in [0,1] on both axes, so copies of
 * the same object don't look identical.
 */
using UnityEngine;

public class anim_randUVOffset : MonoBehaviour
{


    public string _OffsetTex = "_MainTex";

    // Use this for initialization
    void Start()
    {

        Vector2 offsetVector = new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f));

        Renderer rd = gameObject.GetComponent<Renderer>();


        // Accessing material gives this renderer its own material instance, so objects that share
        // the original material are left unchanged.
        rd.material.SetTextureOffset(_OffsetTex, offsetVector);



    }

}
