/*
 * Runs a round. Start resets the score, shows the pivot's lap count and follows its changes,
 * spawns a reward label when laps rise, and loads GameOver when the pivot reports game over. A tap
 * sends the pivot's current circle toward the sector under the pivot's rotation and destroys it on
 * arrival. A colour match adds one to combo and score and deletes the line once pivot.Offset
 * completes; a miss sets combo back to 1 and asks the pivot for a new circle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour, IPointerDownHandler
{
    public enum GameOverType
    {
        LapsFinshed
    }

    public PivotRotation pivot;
    public ScorePanel scorePanel;
    public Text lapsText;
    public Image[] sectors;
    public GameObject rewardText;

    const float moveSpeed = 3000f;

    void Start()
    {
        GameSettings.settings.currscore = 0;
        LapsChanged(pivot.lapsInt);
        pivot.lapsDidChanged += LapsChanged;
        pivot.lapsDidIncreased += LapsIncreased;
        pivot.stateDidChanged += value => scorePanel.animate = value;
        pivot.gameOverEvent += GameOverEvent;
        pivot.Appear();
    }

    void LapsChanged(int laps) => lapsText.text = laps.ToString();

    void LapsIncreased(int value)
    {
        var reward = Instantiate(rewardText, lapsText.transform.position, Quaternion.identity, transform);
        reward.GetComponent<RewardText>().Animate(value);
    }

    void GameOverEvent(GameOverType type)
    {
        GameManager.instance.everyplay.StopRecording();
        SceneManager.LoadScene("GameOver");
    }

    /// <summary>
    /// The z angle stays within 0–360, so e.g. 100 gives (int)1.11 = 1, which is sector 1, covering
    /// 90 to 180 degrees; the % keeps an angle of exactly 360 on sector 0.
    /// </summary>
    Image SectorAt(float angle) => sectors[(int)(angle / 90f) % sectors.Length];

    public void OnPointerDown(PointerEventData eventData)
    {
        CircleColor circle = pivot.CurrentCircle;
        // With no circle in play, the tap is ignored, without even a sound.
        if (circle == null)
            return;

        GameManager.instance.soundManager.Tap();
        Image sector = SectorAt(pivot.transform.eulerAngles.z);
        Utilities.MoveTo(circle.gameObject, sector.gameObject, moveSpeed).setOnComplete(() => Destroy(circle.gameObject));

        // The two colours must come from the same palette to compare equal.
        if (sector.color == circle.GetColor())
        {
            scorePanel.AddCombo(1);
            scorePanel.AddScore(1);
            pivot.Offset().setOnComplete(pivot.DeleteLine);
        }
        else
        {
            scorePanel.combo = 1;
            pivot.CreateCircleColor();
        }
    }

    public void OnSwap()
    {
        GameManager.instance.soundManager.Tap();
        if (pivot.play)
            pivot.Swap();
    }
}
