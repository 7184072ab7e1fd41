using UnityEngine;

public class Enemy : MonoBehaviour
{
    //Where the player's hands go during a take down
    public Transform _enemyTakeDownLeftHand;
    public Transform _enemyTakeDownRightHand;
}
