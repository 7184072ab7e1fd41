using UnityEngine;

public class InputHandler : MonoBehaviour
{
    //The enemy being taken down
    public Enemy _enemyReference;
}
