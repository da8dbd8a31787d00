/*
 * Spawns the persistent root prefab when none exists yet, giving the clone a fixed name.
 */
using UnityEngine;

public class IndestructibleRootCreator : MonoBehaviour
{
    [SerializeField]
    private GameObject indestructibleRootPrefab;

    void Awake()
    {
        if (IndestructibleRoot.Instance == null)
        {
            Object.Instantiate(indestructibleRootPrefab).name = "IndestructibleRoot";
        }
    }
}
