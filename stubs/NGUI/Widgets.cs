// Stand-in for the NGUI widgets the scripts use: each keeps the value it shows; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
}
