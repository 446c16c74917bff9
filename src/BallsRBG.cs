/*
 * Holds the fields and helpers shared by balls. Its instance under RBGMgr also serves as the
 * container whose BallRBG children form the board. It spawns a colored burst and destroys a ball,
 * adds a point with a floating score text, saves one ball as four floats, clears every child ball,
 * and picks the starting number for a new shot from the score.
 */
using UnityEngine;
using XFramework;
using UnityEngine.UI;

public class BallsRBG : MonoBehaviour {

    [HideInInspector]
    public int _number;
    public Vector2 _expandSpeed;
    public float _rushSpeedY;

    public Text _text;
    public Text _txScoreUp;

    public Transform _failCheck;

    public ParticleSystem _objPyYellow;
    public ParticleSystem _objPyPink;
    public ParticleSystem _objPyBlue;

    public Rigidbody2D _ballRigidBody;
    public CircleCollider2D _ballCollider;

    public bool _playSound;

    public float _targetRadius;

    protected void DestroyBall()
    {
        Vector2 canvasSize = XFramework.XMonoSingleton<ResMgr>.Instance.MainCameraSize;
        // GetWorldPosition divides by ScreenSize. Scaling by MainCameraSize and subtracting half
        // centers the result, so (0.5, 0.5) maps to (0, 0), and (0.75, 0.5) with size (10, 20)
        // maps to (2.5, 0).
        Vector2 v2 = GetWorldPosition();
        // Numbers 0 and 1 burst pink, 2 blue and 3 yellow; other numbers get no particles but are
        // still destroyed.
        switch (_number)
        {
            case 0:
            case 1:
            {
                ParticleSystem p = Instantiate<ParticleSystem>(_objPyPink);
                p.transform.position = new Vector3(canvasSize.x * v2.x - canvasSize.x / 2,
                    canvasSize.y * v2.y - canvasSize.y / 2, 0);
                break;
            }
            case 2:
            {
                ParticleSystem p = Instantiate<ParticleSystem>(_objPyBlue);
                p.transform.position = new Vector3(canvasSize.x * v2.x - canvasSize.x / 2, 
                    canvasSize.y * v2.y - canvasSize.y / 2, 0);
                break;
            }
            case 3:
            {
                ParticleSystem p = Instantiate<ParticleSystem>(_objPyYellow);
                p.transform.position = new Vector3(canvasSize.x * v2.x - canvasSize.x / 2, 
                    canvasSize.y * v2.y - canvasSize.y / 2, 0);
                break;
            }
        }
        Destroy(gameObject);
    }

    protected void GetScore()
    {
        RBGMgr.Instance._currentScore++;
        RBGMgr.Instance.UpdateScore();
        XFramework.XMonoSingleton<SpeakerMgr>.Instance.PlayRBGEffectDestroy();
        Text s = Instantiate<Text>(_txScoreUp, RBGMgr.Instance._ballsMgr.transform);
        s.transform.position = transform.position;
    }

    public Vector2 GetWorldPosition()
    {
        Vector3 ballPoint = GetComponent<RectTransform>().position;
        Vector2 canvasSize = XFramework.XMonoSingleton<ResMgr>.Instance.ScreenSize;
        return new Vector2(ballPoint.x / canvasSize.x, ballPoint.y / canvasSize.y);
    }



    public void SaveBallInfo(int ballIndex, BallRBG ball)
    {
        // The layout is x, y, collider radius, number, the same order RBGMgr.RecoverBall reads
        // back.
        float[] values = new float[4];
        values[0] = ball.transform.position.x;
        values[1] = ball.transform.position.y;
        values[2] = ball._ballCollider.radius;
        values[3] = ball._number;
        RecordMgr.SetBallInfo(ballIndex, values);
    }

    public void GameClear()
    {
        BallRBG[] balls = GetComponentsInChildren<BallRBG>();
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].DestroyBall();
        }
    }


    public int GetNumber()
    {
        // Tiers by score: under 10 gives 2, 10–29 gives 2 or 3 evenly, 30–59 gives 3, 60–99 gives
        // 3 or 4, and 100 and up gives 4. A score of 45 gives 3.
        int r = 0;
        int score = RBGMgr.Instance._currentScore;
        if (score < 10)
        {
            r = 2;
        }
        else if (score < 30)
        {
            if (Random.Range(0, 2) == 0)
            {
                r = 2;
            }
            else
            {
                r = 3;
            }
        }
        else if (score < 60)
        {
            r = 3;
        }
        else if (score < 100)
        {
            if (Random.Range(0, 2) == 0)
            {
                r = 3;
            }
            else
            {
                r = 4;
            }
        }
        else
        {
            r = 4;
        }
        return r;
    }
}
