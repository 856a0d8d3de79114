// Stand-in for NGUI's label, which can't be had here: it holds the text that the screen would show.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}
