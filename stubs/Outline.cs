// A plain stand-in for the Outline component, not the real one: it holds its colour and draws nothing.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public Color OutlineColor;
}
