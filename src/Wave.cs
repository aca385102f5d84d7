/*
 * Tints its Image a fixed colour at half alpha, grows it to five times scale over 2 seconds, then
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wave : MonoBehaviour
{
    void Start () {
        GetComponent<Image>().color = new Color(29f/255f, 36f/255f, 58f/255f, .5f);
        LeanTween.scale(gameObject, Vector3.one * 5f, 2f).setDestroyOnComplete(true);
    }
}
