/*
 * Destroys this object destroyTime seconds after it starts.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    [SerializeField] private float destroyTime = 0f;
    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, destroyTime);
    }
}
