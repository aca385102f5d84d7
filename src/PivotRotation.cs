/*
 * Rotates the pivot that carries the current colour circle and tracks the remaining laps as a
 * float. Each whole turn is one lap, and the z angle shows the fraction. Setting play starts or
 * cancels a LeanTween value tween that runs laps down towards zero, switches the tail particle and
 * raises stateDidChanged. When laps reaches zero, play stops and gameOverEvent fires with
 * LapsFinshed. Circles come from nextObjectScript and are centred under the CircleRotate child;
 * CreateCircleColor and Swap replace the current one. Offset turns the pivot a fixed angle back
 * while a Line follows it.
 */
using System;
using UnityEngine;

public class PivotRotation : MonoBehaviour
{
    public float speed = 3f;
    public float rotationOffset = 45f;
    public ParticleSystem tailParticle;
    public NextObject nextObjectScript;
    public GameObject linePrefab;

    public event StateChangedEvent stateDidChanged;

    public event ValueChangedEvent lapsDidChanged;
    public event ValueChangedEvent lapsDidIncreased;
    public event Action<GamePlay.GameOverType> gameOverEvent;
    public event Action gameStartEvent;

    /// <summary>
    /// Starting lap count: settings laps plus one, or 99999 in Infinity mode.
    /// </summary>
    int lapCount;
    bool _play;
    float _laps;
    /// <summary>
    /// Id of the latest rotation tween; StopRotation cancels only this one.
    /// </summary>
    int _id;
    int _lapsInt;
    bool _enableTail;
    Coroutine _rotateBy;

    Line _lineScript;

    Transform _circleRotate;
    CircleColor _currentCircle;

    public bool play
    {
        get => _play;
        set
        {
            // Ignores unchanged values, so the tail, the tween and stateDidChanged react only to
            // real changes. Play reads _currentCircle, so a circle must exist before play turns
            // on.
            if (_play == value)
                return;

            _play = value;
            enableTail = _play;
            Play(_play);

            if (stateDidChanged != null)
                stateDidChanged(_play);
        }
    }

    public float laps
    {
        get => _laps;
        set
        {
            // Clamped at zero. The angle is the fraction times 360: 2.25 laps gives 90 degrees.
            // lapsInt gets the whole part.
            _laps = Mathf.Max(value, 0f);
            transform.eulerAngles = new Vector3(0f, 0f, _laps % 1f * 360);

            lapsInt = (int)_laps;

            if (_currentCircle != null)
                _currentCircle.Rotated();

            if (_laps <= 0f)
            {
                play = false;
                if (gameOverEvent != null)
                    gameOverEvent(GamePlay.GameOverType.LapsFinshed);
            }
        }
    }

    public int lapsInt
    {
        get => _lapsInt;
        set
        {
            // lapsDidIncreased gets only growth, as a difference (3 to 5 passes 2). lapsDidChanged
            // gets every change as the new value.
            if (value == _lapsInt)
                return;

            if (value > _lapsInt && lapsDidIncreased != null)
                lapsDidIncreased(value - _lapsInt);

            _lapsInt = value;

            if (lapsDidChanged == null)
                return;

            lapsDidChanged(_lapsInt);
        }
    }

    /// <summary>
    /// Reading this has side effects: it stops play and hides the glow. While not playing it
    /// returns null, so a second read in a row gives null.
    /// </summary>
    public CircleColor CurrentCircle
    {
        get
        {
            if (!play)
                return null;

            play = false;
            _currentCircle.showTailGlow = false;
            return _currentCircle;
        }
    }

    public bool enableTail
    {
        get => _enableTail;
        set
        {
            _enableTail = value;
            if (_enableTail)
            {
                tailParticle.Play();

                // The tail colour is taken from the current circle only when one exists.
                if (_currentCircle != null)
                {
                    var ct = tailParticle.colorOverLifetime;
                    ct.color = GetGradient();
                }
            }
            else
                tailParticle.Stop();
        }
    }

    void Awake()
    {
        lapCount = GameSettings.settings.laps + 1;
        if (GameManager.instance.gameMode == GameManager.GamePlayMode.Infinity)
            lapCount = 99999;

        _circleRotate = transform.Find("CircleRotate");
        // Fields are written directly to skip the setters, so startup causes no rotation, events
        // or game over. With settings laps 3, _laps is 4 and _lapsInt 3, so lap events first fire
        // when laps drops below 3.
        _laps = lapCount;
        _lapsInt = lapCount - 1;
        enableTail = false;
    }

    public void Appear()
    {
        // Spins from 180 to 360 degrees over 1.5 seconds and creates a circle without play. After
        // a one-second pause it starts play and raises gameStartEvent.
        transform.eulerAngles = new Vector3(0f, 0f, 180f);

        LTSeq seq = LeanTween.sequence();
        seq.append(LeanTween.rotate(gameObject, new Vector3(0f, 0f, 360f), 1.5f));
        seq.append(() =>
        {
            CreateCircleColor(false);
        });
        seq.append(1f);
        seq.append(() =>
        {
            play = true;
            if (gameStartEvent != null)
                gameStartEvent();
        });
    }

    public void Disappear() => play = false;

    public void CreateCircleColor(bool withPlay)
    {
        _currentCircle = nextObjectScript.Next();
        // Re-parents the new circle and centres it on CircleRotate with no local rotation.
        _currentCircle.transform.parent = _circleRotate;
        _currentCircle.transform.localEulerAngles = Vector3.zero;
        _currentCircle.transform.position = _circleRotate.position;
        _currentCircle.Appear();
        play = withPlay;
    }

    public void CreateCircleColor() => CreateCircleColor(true);

    public void ContinuePlay()
    {
        // Direct field writes raise no lap events: laps 0 becomes 6 and _lapsInt 5, then rotation
        // resumes.
        _laps += 6f;
        _lapsInt = (int)_laps - 1;
        play = true;
    }

    public void Swap()
    {
        play = false;

        LTSeq seq = LeanTween.sequence();
        // Shrinks the circle to 0.4 in 0.2 seconds, then swaps in the next circle at the same
        // scale and resumes play.
        seq.append(LeanTween.scale(_currentCircle.gameObject, Vector3.one * .4f, .2f));
        seq.append(() =>
        {
            CircleColor c = NextObject();
            c.Appear();
            _currentCircle = c;
            play = true;
        });
    }

    CircleColor NextObject()
    {
        var currentCircle = nextObjectScript.Swap(_currentCircle);
        currentCircle.transform.parent = _circleRotate;
        currentCircle.transform.localEulerAngles = Vector3.zero;
        currentCircle.transform.position = _circleRotate.position;
        currentCircle.transform.localScale = Vector3.one * .4f;

        return currentCircle;
    }

    void Play(bool val)
    {
        _currentCircle.showTailGlow = val;
        if (val)
            Rotate();
        else
            StopRotation();
    }

    LTDescr Rotate()
    {
        // Tweens from the current laps to zero over speed times laps seconds: 4 laps at speed 3
        // take 12 seconds.
        return Rotate(_laps, 0f, speed * _laps, null);
    }

    public LTDescr Offset()
    {
        CreateLine();

        // 45 degrees gives 0.125 laps. The tween raises laps by that amount, turning the pivot
        // opposite to play, over 1.5 times 0.125, or 0.1875 seconds.
        var offset = rotationOffset / 360;
        return Rotate(_laps, (_laps + offset), (speed / 2) * offset, v =>
        {
            if (_lineScript == null) return;

            // Keeps the line at the pivot's angle plus a full turn for each whole lap between the
            // tween value and the line's recorded laps.
            _lineScript.SetAngle(transform.eulerAngles + new Vector3(0f, 0f, (360 * ((int)v - (int)_lineScript.laps))));
        });
    }

    public LTDescr Rotate(float f, float t, float duration, Action<float> callback)
    {
        // Only changes in the tweened value are applied to laps, so other changes made during the
        // tween are kept. For example, previous 5 and v 4.9 take 0.1 off laps.
        var previous = f;
        var d = LeanTween.value(f, t, duration).setOnUpdate(v => {
            laps -= previous - v;
            previous = v;

            if (callback != null) callback(v);
        });

        _id = d.id;

        return d;
    }

    void StopRotation()
    {
        // Returns quietly when no rotation is running.
        if (!LeanTween.isTweening(_id))
            return;

        LeanTween.cancel(_id);
    }

    //Lines///////////////////////////////////////////////////////////////////////

    public void CreateLine()
    {
        // Only one line exists at a time.
        if (_lineScript != null)
            return;

        var line = Instantiate(linePrefab, transform);
        _lineScript = line.GetComponent<Line>();
        _lineScript.Init(transform.eulerAngles, laps);
    }

    public void DeleteLine()
    {
        if (_lineScript == null)
            return;

        // Removes the line, then creates a new circle with play on.
        Destroy(_lineScript.gameObject);
        _lineScript = null;
        CreateCircleColor();
    }

    public void AddLap(float v)
    {
        // Values under 2 are ignored. Toggling play cancels the tween and starts a new one whose
        // duration covers the new total: 1.5 plus 3 gives 4.5 laps over speed times 4.5 seconds.
        if (v < 2) return;

        play = false;
        _laps += v;
        play = true;
    }

    Gradient GetGradient()
    {
        var color = _currentCircle.GetColor();

        var gradient = new Gradient();
        // One colour key, with alpha fading from 1 to 0 over the particle's lifetime.
        gradient.SetKeys(
                new GradientColorKey[] {
                    new GradientColorKey(color, 0.0f)
                },
                new GradientAlphaKey[] {
                    new GradientAlphaKey(1.0f, 0.0f),
                    new GradientAlphaKey(0.0f, 1.0f)
                }
            );

        return gradient;
    }
}
