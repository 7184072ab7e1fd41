using UnityEngine;

public class PoolInstanceManager : MonoBehaviour
{
    public enum Pools
    {
        BulletsPool
    }

    public static Pool[] _poolReferences;

    //The scene's pools, in the order of Pools
    [SerializeField]
    Pool[] _pools;

    void Awake()
    {
        _poolReferences = _pools;
    }
}
