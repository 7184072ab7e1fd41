/*
 * Makes a fixed ring of inactive copies of one object in Awake. Each fire then takes the next copy
 * in turn, places it at the start, turns it toward the target and activates it; with 10 copies the
 * 11th fire reuses the first, active or not.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    [SerializeField]
    GameObject _poolObject;
    [SerializeField]
    int _poolSize;

    GameObject[] _pooledObjects;
    int _nextIndex;

    void Awake()
    {
        _pooledObjects = new GameObject[_poolSize];
        for (int i = 0; i < _poolSize; i++)
        {
            _pooledObjects[i] = Instantiate(_poolObject, transform.position, Quaternion.identity) as GameObject;
            _pooledObjects[i].SetActive(false);
        }
    }

    public void firePoolObject(Vector3 _from, Vector3 _to)
    {
        GameObject _localObject = _pooledObjects[_nextIndex];
        _nextIndex = (_nextIndex + 1) % _poolSize;
        _localObject.transform.position = _from;
        _localObject.transform.LookAt(_to);
        _localObject.SetActive(true);
    }
}
