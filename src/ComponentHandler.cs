/*
 * Turns the nearest Animator on this object or its parents on only while this object's renderer is
 * visible to a camera.
 */
using UnityEngine;

public class ComponentHandler : MonoBehaviour
{

    Animator anim;
    // Use this for initialization
    void Awake()
    {
        anim = transform.GetComponentInParent<Animator>();
    }

    void OnBecameVisible()
    {
        anim.enabled = true;
    }

    void OnBecameInvisible()
    {
        anim.enabled = false;
    }

}
