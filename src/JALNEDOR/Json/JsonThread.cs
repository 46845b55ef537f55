/*
 * Empty component that serves only as a coroutine host for JsonController.
 */
namespace JALNEDOR.Json
{
    using UnityEngine;

    public class JsonThread : MonoBehaviour
    {
    }
}
