/*
 * Holds one colour per breathing phase, picked per step by Helper.colorForActivity.
 */
using UnityEngine;

public class AppSkin : MonoBehaviour {
    public Color inhaleColor;
    public Color retainColor;
    public Color exhaleColor;
    public Color suspendColor;
}
