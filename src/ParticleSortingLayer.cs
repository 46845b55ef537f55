/*
 * On start, moves the renderer of the assigned particle system onto the sorting layer named
 * Default.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour
{
    [SerializeField] private ParticleSystem particleSystem = null;
    private string _sortingLayerName = "Default";
    // Use this for initialization
    void Start()
    {
        particleSystem.GetComponent<Renderer>().sortingLayerName = _sortingLayerName;
    }
}
