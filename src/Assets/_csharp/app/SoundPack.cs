/*
 * A scene component that carries a sound pack's name in packName.
 */
using UnityEngine;

public class SoundPack : MonoBehaviour {
    public string packName;
}
