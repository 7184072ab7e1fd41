/*
 * Turns the chosen weapon type into StateManager's fist and bat flags: Awake publishes this
 * instance, and Start applies the serialized choice once every Awake has run, so
 * StateManager._instance is set by then.
 */
using UnityEngine;

public class PlayerWeaponManager : MonoBehaviour
{
    public enum WeaponType
    {
        Punch,
        BaseBall
    }

    public static PlayerWeaponManager _instance;
    public WeaponType _playerWeaponType;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        stateSetup(_playerWeaponType);
    }

    public void stateSetup(WeaponType _type)
    {
        StateManager._instance._fistEquipped = _type == WeaponType.Punch;
        StateManager._instance._batEquipped = _type == WeaponType.BaseBall;
    }
}
