/*
 * Keeps this object's world position pinned to toThis, copying it on Awake and whenever it
 * differs.
 */
using UnityEngine;

public class ToTransform : MonoBehaviour
{
    public Transform toThis;

    private void Awake()
    {
        transform.position = toThis.position;
    }

    private void Update()
    {
        if (transform.position != toThis.position)
        {
            transform.position = toThis.position;
        }
    }
}
