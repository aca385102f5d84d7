/*
 * Shows "+value", rising by offset units over 2 seconds while growing from zero to full size and
 * back. The object is destroyed when that scale ping-pong ends. Awake hides it at scale zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardText : MonoBehaviour
{
    public float offset = 25f;

    float _duration = 2f;

	void Awake () => gameObject.transform.localScale = Vector3.zero;

    public void Animate(int value)
    {
        GetComponent<Text>().text = "+" + value.ToString();
        LeanTween.moveY(gameObject, this.transform.position.y + offset, _duration).setEaseInOutExpo();
        LeanTween.scale(gameObject, Vector3.one, _duration / 2).setLoopPingPong(1).setEaseInOutExpo().setDestroyOnComplete(true);
    }
}
