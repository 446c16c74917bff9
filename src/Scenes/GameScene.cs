/*
 * Builds scene 1 in code. It loads the shared sound sprites, then makes the main camera, a
 * camera-bound canvas for the 1010 panels, and the audio and game managers. It finishes with the
 * overlay canvas, whose LayerMgr gets one layer per screen. Each builder creates objects through
 * the SceneParts helpers, fills component fields directly and returns the part its caller stores,
 * so cross-links such as the shared ball prefab, the sound sprites and the 1010 start hook are
 * passed down as arguments. Prefabs come from Engine.Prefab, and the 1010 panels and pieces are
 * registered by name with Engine.Asset.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;
using static SceneParts;

/// <summary>
/// Scene 1: the mode picker, the five games and the screens they share, as Unity would load them. The
/// "UICanvas" overlay canvas holds LayerMgr and its layers; its world is the screen, in pixels, 640 x 1136.
/// The 1010 panels open on "UICanvasCamera", whose local units are screen pixels too.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The sound-on and sound-off sprites are kept as fields rather than locals because several
    /// separate builders read them.
    /// </summary>
    static Sprite _soundOn;
    static Sprite _soundOff;

    public static GameObject Canvas()
    {
        GameObject canvas = new GameObject("UICanvas");
        // The canvas is tagged "Canvas", centred at half the screen width and height, which for
        // 640 x 1136 is (320, 568), and then sized to the full screen.
        canvas.tag = "Canvas";
        canvas.AddComponent<Canvas>();
        canvas.transform.position = new Vector3(CanvasWidth / 2, CanvasHeight / 2, 0);
        Size(canvas.transform, CanvasWidth, CanvasHeight);
        return canvas;
    }

    public static void Build()
    {
        // The sprites load first because Home, Pause, Over and the 1010 panels built further down
        // copy them; if they loaded later, those copies would be null.
        _soundOn = Art("soundOn");
        _soundOff = Art("soundOff");

        // The main camera sits 10 units back on z and is handed on to the Catch Cup manager.
        Camera main = Add<Camera>("Main Camera", null);
        main.tag = "MainCamera";
        main.transform.position = new Vector3(0, 0, -10);

        // 11.36 world units high on the 0.01-scaled canvas: a canvas unit is a screen pixel.
        Camera uiCamera = Add<Camera>("UICamera", null);
        uiCamera.transform.position = new Vector3(0, 0, -10);
        uiCamera.orthographicSize = CanvasHeight / 200;
        Canvas cameraCanvas = Add<Canvas>("UICanvasCamera", null);
        cameraCanvas.worldCamera = uiCamera;
        cameraCanvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        Size(cameraCanvas, CanvasWidth, CanvasHeight);
        Node("NormalRoot", cameraCanvas.transform);
        Node("PopRoot", cameraCanvas.transform);

        // The managers come before any layer. The speaker holds every sound the games play, and
        // the 1010 manager must exist before Mode wires its start to the 1010 button.
        Speaker();
        Add<TimeManager>("TimeManager", null);
        Add<GameManager>("GameManager", null);
        Add<Services>("Services", null);
        Add<XDebug>("XDebug", null);
        LineUpManager lineUp = Game1010();

        // This one ball prefab is shared by the home demo, the Classic and Advanced games and the
        // game-over screen.
        Ball ball = BallPrefab();
        GameObject canvas = Canvas();
        // Each builder parents its layer under the overlay canvas, and the result goes into the
        // matching LayerMgr field.
        LayerMgr layers = canvas.AddComponent<LayerMgr>();
        Transform c = canvas.transform;
        layers._homeLayer = Home(c, ball);
        layers._modeLayer = Mode(c, lineUp);
        layers._gameLayer = Game(c, ball);
        layers._gameRBGLayer = RBG(c);
        // Catch Cup gets both cameras because its manager keeps them alongside a camera it makes
        // for itself.
        layers._gameCatchCupLayer = CatchCup(c, main, uiCamera);
        layers._pauseLayer = Pause(c);
        layers._overLayer = Over(c, ball);
        layers._reliveLayer = Relive(c);
        layers._rateLayer = Rate(c);
    }

    static void Speaker()
    {
        // Each sound is loaded by its asset name into the matching SpeakerMgr field, with one
        // AudioSource on the speaker's own object as the global source.
        SpeakerMgr speaker = Add<SpeakerMgr>("SpeakerMgr", null);
        speaker._globalAs = speaker.gameObject.AddComponent<AudioSource>();
        speaker._audioBtn = Sound("btn");
        speaker._audioBall = Sound("ball");
        speaker._audioGetBall = Sound("getBall");
        speaker._audioGetLine = Sound("getLine");
        speaker._audioCheer = Sound("cheer");
        speaker._audioGameOver = Sound("gameOver");
        speaker._rbgBounce = Sound("rbgBounce");
        speaker._rbgShoot = Sound("rbgShoot");
        speaker._rbgDestroy = Sound("rbgDestroy");
        speaker._rbgExpand = Sound("rbgExpand");
        speaker._rbgFailed = Sound("rbgFailed");
        speaker._catchCupBallCollision = Sound("catchCupBallCollision");
        speaker._catchCupBallInCup = Sound("catchCupBallInCup");
        speaker._catchCupCupUp = Sound("catchCupCupUp");
        speaker._catchCupCupDown = Sound("catchCupCupDown");
        speaker._catchCupComboOn = Sound("catchCupComboOn");
        speaker._catchCupComboOff = Sound("catchCupComboOff");
        speaker._1010Detection = Sound("1010Detection");
        speaker._1010Down = Sound("1010Down");
        speaker._1010Lose = Sound("1010Lose");
    }

    static Ball BallPrefab()
    {
        Ball ball = Add<Ball>("Ball", null);
        ball.gameObject.layer = ResMgr.LayerBallPre;
        ball.gameObject.AddComponent<Image>();
        // Zero gravity leaves the ball moving only under the velocity it is given and its
        // collisions. The radius of 14 is half the 28 x 28 size, so the collider matches the drawn
        // ball.
        ball.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        ball.gameObject.AddComponent<CircleCollider2D>().radius = 14;
        Size(ball, 28, 28);
        return Engine.Prefab(ball);
    }

    static ModeLayer Mode(Transform canvas, LineUpManager lineUp)
    {
        ModeLayer mode = Layer<ModeLayer>("ModeLayer", canvas);
        Transform t = mode.transform;
        // Each mode button sits 50 units above the label that shows that mode's best score.
        Button("Classic", t, -150, 300, mode.ChooseModeClassic);
        mode._txBest = Label("BestClassic", t, -150, 250);
        Button("Advanced", t, 150, 300, mode.ChooseModeAdvanced);
        mode._txBestAdvanced = Label("BestAdvanced", t, 150, 250);
        Button("RBG", t, -150, 50, mode.ChooseGameRBG);
        mode._txBestRBG = Label("BestRBG", t, -150, 0);
        // The 1010 button carries two handlers, the mode pick and the 1010 manager's start, which
        // is why Game1010 runs before Mode.
        Button("1010", t, 150, 50, mode.ChooseGame1010, lineUp.OnStartGame);
        mode._txBest1010 = Label("Best1010", t, 150, 0);
        Button("CatchCup", t, 0, -200, mode.ChooseGameCatchCup);
        mode._txBestCatchCup = Label("BestCatchCup", t, 0, -250);
        Button("Back", t, -260, 520, mode.OnClickBack);
        return mode;
    }

    static HomeLayer Home(Transform canvas, Ball ball)
    {
        HomeLayer home = Layer<HomeLayer>("HomeLayer", canvas, "play");
        Transform t = home.transform;
        // Small boxes sit at the middle of each border, 10 x 20 on the top and bottom and 20 x 10
        // on the sides.
        home._collisionUp = Box("EdgeUp", t, 0, CanvasHeight / 2, 10, 20);
        home._collisionDown = Box("EdgeDown", t, 0, -CanvasHeight / 2, 10, 20);
        home._collisionLeft = Box("EdgeLeft", t, -CanvasWidth / 2, 0, 20, 10);
        home._collisionRight = Box("EdgeRight", t, CanvasWidth / 2, 0, 20, 10);
        home._balls = Node("DemoBalls", t);
        // The demo arrow fires copies of the shared ball prefab into the DemoBalls node from 400
        // below the layer's centre.
        home._arow = Add<AutoArow>("DemoArrow", t, 0, -400);
        home._arow._objBall = ball;
        home._arow._parent = home._balls.GetComponent<RectTransform>();
        // The layer keeps only the Image of the play and sound buttons, together with the sprites
        // those images take.
        home._btnPlay = Button("Play", t, 0, 0, home.OnPlayAction).image;
        home._playSprite = Art("play");
        Button("Classic", t, -150, -150, home.ChooseModeClassic);
        Button("Advanced", t, 150, -150, home.ChooseModeAdvanced);
        home._btnSound = Button("Sound", t, -200, -300, home.OnSoundAction).image;
        home._soundOnSprite = _soundOn;
        home._soundOffSprite = _soundOff;
        Button("Rank", t, 0, -300, home.OnRankAction);
        Button("Rate", t, 200, -300, home.OnRateAction);
        return home;
    }

    #region Classic and Advanced
    static GameLayer Game(Transform canvas, Ball ball)
    {
        GameLayer layer = Layer<GameLayer>("GameLayer", canvas);
        Transform t = layer.transform;
        layer._txGameMode = Label("GameMode", t, 0, 530);
        layer._txScore = Label("Score", t, 0, 470, "0");
        layer._txBest = Label("Best", t, 200, 530, "0");
        Button("Pause", t, -260, 530, layer.EventPauseLayer);

        // The play area's lines; UpdateLine fits them to the canvas.
        Colliders colliders = Add<Colliders>("Colliders", t);
        Transform c = colliders.transform;
        colliders._transLineUp = Add<Image>("LineUp", c).GetComponent<RectTransform>();
        colliders._transLineDown = Add<Image>("LineDown", c).GetComponent<RectTransform>();
        Animator warning = colliders._transLineDown.gameObject.AddComponent<Animator>();
        // The walls are 50 thick. The top and bottom walls are centred on the borders, but the
        // side walls are moved out by half their width: for a 640 width the left wall's centre is
        // -345, so it spans -370 to -320 and its inner face lies exactly on the border.
        colliders._lineUp = Box("WallUp", c, 0, CanvasHeight / 2, CanvasWidth, 50);
        colliders._lineDown = Box("WallDown", c, 0, -CanvasHeight / 2, CanvasWidth, 50);
        colliders._lineLeft = Box("WallLeft", c, -CanvasWidth / 2 - 25, 0, 50, CanvasHeight);
        colliders._lineRight = Box("WallRight", c, CanvasWidth / 2 + 25, 0, 50, CanvasHeight);
        foreach (BoxCollider2D wall in new[] { colliders._lineUp, colliders._lineDown, colliders._lineLeft, colliders._lineRight })
        {
            // All four solid walls go on the UI physics layer, while the lines built after them
            // are triggers.
            wall.gameObject.layer = ResMgr.LayerUI;
        }
        // The fail line is a trigger on the bottom border with its own physics layer and a
        // FailCheck. The warning zone, 300 below the centre, hands the LineDown animator to its
        // WarningCheck, and the delete line sits 60 below the bottom border.
        colliders._lineFailCheck = Box("FailLine", c, 0, -CanvasHeight / 2, CanvasWidth, 10, true);
        colliders._lineFailCheck.gameObject.layer = ResMgr.LayerLineFail;
        colliders._lineFailCheck.gameObject.AddComponent<FailCheck>();
        Box("WarningZone", c, 0, -300, CanvasWidth, 100, true).gameObject.AddComponent<WarningCheck>()._lineDown = warning;
        Box("DeleteLine", c, 0, -CanvasHeight / 2 - 60, CanvasWidth, 10, true).gameObject.AddComponent<TriggerLine>().isDelete = true;

        // Balls and the aim sit on the floor line: y 0 is the floor, x 0 the middle.
        Transform floor = colliders._transLineDown;
        Box("DownCheck", floor, 0, 0, CanvasWidth, 10, true).gameObject.AddComponent<DownCheck>();
        // Balls are fired at 1500 from copies of the shared prefab, and the ball count label sits
        // 35 below the floor.
        Balls balls = Add<Balls>("Balls", floor);
        balls._objBall = ball;
        balls._velocity = 1500;
        layer._txBalls = Label("BallCount", floor, 0, -35);
        ArowCtrl arrow = Add<ArowCtrl>("Arrow", floor);
        // The normal arrow holds the aim dots, and the help arrow sits 100 above the floor. Both
        // start hidden, and each dot is a copy of the AimDot prefab.
        arrow._arrowNormal = Node("ArrowNormal", arrow.transform);
        arrow._ballsTrans = Node("Dots", arrow._arrowNormal.transform).GetComponent<RectTransform>();
        arrow._arrowNormal.SetActive(false);
        arrow._arrowHelp = Node("ArrowHelp", arrow.transform, 0, 100);
        arrow._arrowHelp.AddComponent<Animator>();
        arrow._arrowHelp.SetActive(false);
        RectTransform dot = Add<Image>("AimDot", null).GetComponent<RectTransform>();
        arrow._objBall = Engine.Prefab(dot);

        // The speed button runs both the ball speed switch and the layer's sprite swap. It starts
        // hidden and is handed to both the arrow and the layer, together with its x1 and x2
        // sprites.
        Button speed = Button("Speed", t, 260, -530, balls.SwitchSpeed, layer.SwitchImageOnClick);
        speed.gameObject.SetActive(false);
        arrow._btnSpeedSwitch = speed.gameObject;
        layer._btnSpeedSwitch = speed;
        layer._sprSpeedX1 = Art("speedX1");
        layer._sprSpeedX2 = Art("speedX2");

        // InitSize puts the board's origin on the top line; the rows hang from its left end.
        BallMgr world = Add<BallMgr>("BallMgr", t);
        world._gapBlockRate = 0.1f;
        world._ballBlockRate = 0.35f;
        ColorRes colors = world.gameObject.AddComponent<ColorRes>();
        // There are five colour pairs at matching indices, and each outer colour is a darker shade
        // of its inner one; the colour step is 5.
        colors._blockColorsIn = new[] { new Color(0.95f, 0.8f, 0.2f), new Color(0.9f, 0.4f, 0.2f), new Color(0.9f, 0.2f, 0.5f), new Color(0.4f, 0.3f, 0.9f), new Color(0.2f, 0.7f, 0.9f) };
        colors._blockColorsOut = new[] { new Color(0.8f, 0.6f, 0.1f), new Color(0.7f, 0.3f, 0.1f), new Color(0.7f, 0.1f, 0.4f), new Color(0.3f, 0.2f, 0.7f), new Color(0.1f, 0.5f, 0.7f) };
        colors._colorStep = 5;
        // The blocks hang from BoardOrigin, placed at the left end -CanvasWidth / 2, which is -320
        // for a 640 width.
        Blocks blocks = Add<Blocks>("Blocks", Node("BoardOrigin", world.transform, -CanvasWidth / 2, 0).transform);
        blocks._lineDown = warning;
        blocks._probabilityBlock = 0.5f;
        blocks._probabilityDouble = 0.1f;
        // One break effect serves all four block shapes, and shape codes 0 to 3 follow the order
        // Square, Triangle, Hexagon, Circle.
        GameObject breakEffect = Effect<ParticleSystem>("BlockEffect", 1).gameObject;
        blocks._objSquare = Shape<Square, BoxCollider2D>("Square", 0, breakEffect);
        blocks._objTriangle = Shape<Triangle, PolygonCollider2D>("Triangle", 1, breakEffect);
        blocks._objHexagon = Shape<Hexagon, PolygonCollider2D>("Hexagon", 2, breakEffect);
        blocks._objCircle = Shape<Circle, CircleCollider2D>("Circle", 3, breakEffect);
        blocks._objBlockAdd = Add<BlockAddBall>("AddBall", null);
        blocks._objBlockAdd._objPy = Effect<ParticleSystem>("AddBallEffect", 1).gameObject;
        // The pickup's round trigger of radius 30 detects balls without stopping them.
        CircleCollider2D pickup = blocks._objBlockAdd.gameObject.AddComponent<CircleCollider2D>();
        pickup.isTrigger = true;
        pickup.radius = 30;
        Add<Image>("Image", blocks._objBlockAdd.transform);
        Engine.Prefab(blocks._objBlockAdd);
        // The Colliders part gets the prefabs' own colliders; the triangle and hexagon are read
        // through the base Collider2D type.
        colliders._squareCollider = blocks._objSquare.GetComponent<BoxCollider2D>();
        colliders._triangleCollider = blocks._objTriangle.GetComponent<Collider2D>();
        colliders._hexagonCollider = blocks._objHexagon.GetComponent<Collider2D>();
        colliders._circleCollider = blocks._objCircle.GetComponent<CircleCollider2D>();

        // The four parts are joined under the BallMgr once each exists, and the layer keeps the
        // BallMgr as its game world.
        world._ballsMgr = balls;
        world._blocksMgr = blocks;
        world._colliders = colliders;
        world._arrowCtrl = arrow;
        layer._gameWorld = world;
        return layer;
    }

    // A numbered block drawn at width 100: outer image, inner image, then the number (child index 3).
    static T Shape<T, TCollider>(string name, int shapeCode, GameObject breakEffect) where T : Block where TCollider : Collider2D
    {
        T block = Add<T>(name, null);
        // The caller chooses the collider type, a box, polygon or circle to fit the shape.
        block.gameObject.AddComponent<TCollider>();
        block.shapeCode = shapeCode;
        block._objPy = breakEffect;
        block._imageOut = Add<Image>("ImageOut", block.transform);
        block._imageIn = Add<Image>("ImageIn", block.transform);
        block._text = Label("Number", block.transform, 0, 0);
        return Engine.Prefab(block);
    }
    #endregion

    #region RBG
    static GameRBGLayer RBG(Transform canvas)
    {
        GameRBGLayer layer = Layer<GameRBGLayer>("GameRBGLayer", canvas);
        Transform t = layer.transform;
        layer._txGameMode = Label("GameMode", t, -200, 530, "OCCUPY");
        layer._txScore = Label("Score", t, 0, 530, "0");
        layer._txBest = Label("Best", t, 200, 530, "0");
        Button("Pause", t, -280, 530, layer.EventPauseLayer);

        // The field, with the arrow above it firing down; a ball coming back down over the fail line loses.
        BallsRBG balls = Add<BallsRBG>("Balls", t);
        ArrowCtrlRBG arrow = Add<ArrowCtrlRBG>("Shooter", t);
        // The arrow sits 420 above the shooter's origin, and its shot point sits 80 below the
        // arrow.
        arrow._arrow = Node("Arrow", arrow.transform, 0, 420).transform;
        arrow._shootPoint = Node("ShootPoint", arrow._arrow, 0, -80).transform;
        arrow._balls = balls.transform;
        arrow._ball = RBGBallPrefab().GetComponent<Rigidbody2D>();
        layer._arrowMgr = arrow;
        // The hold-to-aim control, below the field's middle, firing up; off unless chosen in its place.
        ArrowCtrlRBG2 hold = Add<ArrowCtrlRBG2>("HoldShooter", t);
        // This arrow sits 400 below its shooter and starts hidden, with its shot point 80 along
        // the arrow's x. It shares the RBG ball prefab and ball box with the swaying shooter, and
        // Host's aim command switches to it by disabling that shooter and enabling this one.
        hold._arrow = Node("HoldArrow", hold.transform, 0, -400);
        hold._arrow.SetActive(false);
        hold._shootPoint = Node("HoldShootPoint", hold._arrow.transform, 80, 0).transform;
        hold._aimingBall = Engine.Prefab(Add<Image>("PreviewBall", null).GetComponent<RectTransform>());
        hold._ball = arrow._ball;
        hold._ballsBox = balls.transform;
        hold.enabled = false;
        // The fail line is a 600-wide trigger at y 380 spanning the whole field; the RBG manager
        // keeps it together with an Animator added to it.
        BoxCollider2D failLine = Box("FailLine", t, 0, 380, 600, 10, true);
        failLine.gameObject.AddComponent<FailCheckRBG>();

        // The manager stays awake beside the layers, so the revive screen reaches it before RBG is played.
        RBGMgr world = Add<RBGMgr>("RBGMgr", canvas);
        // The manager shares the layer's score and best labels, so what it writes shows on the
        // layer.
        world._failCheck = failLine;
        world._checLine = failLine.gameObject.AddComponent<Animator>();
        world._txScore = layer._txScore;
        world._txBest = layer._txBest;
        world._ballPrefeb = arrow._ball.GetComponent<BallRBG>();
        world._ballsMgr = balls;
        world._arrowMgr = arrow;
        // The field's walls stand on its borders.
        world._leftX = Box("BorderLeft", t, -300, 0, 10, 900).transform;
        world._rightX = Box("BorderRight", t, 300, 0, 10, 900).transform;
        // The borders enclose a 600 x 900 field, x from -300 to 300 and y from -450 to 450, each
        // border a 10-thick box.
        world._topY = Box("BorderTop", t, 0, 450, 600, 10).transform;
        world._bottomY = Box("BorderBottom", t, 0, -450, 600, 10).transform;
        layer._gameWorld = world;
        return layer;
    }

    static BallRBG RBGBallPrefab()
    {
        // The ball is tagged BallRBG. Its radius of 20 is half the 40 x 40 size, and the inner
        // image of 34 leaves a 3-unit rim of the outer image on each side.
        BallRBG ball = Add<BallRBG>("BallRBG", null);
        GameObject go = ball.gameObject;
        go.tag = "BallRBG";
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>().radius = 20;
        go.AddComponent<Image>();
        Size(ball, 40, 40);
        Size(Add<Image>("Image", ball.transform), 34, 34);
        ball._text = Label("Number", ball.transform, 0, 0);

        // The +1 popup is its own prefab with a ScoreUp and an Animator and is kept by the ball;
        // there is one burst effect for each ball colour.
        Text scoreUp = Label("ScoreUp", null, 0, 0, "+1");
        scoreUp.gameObject.AddComponent<ScoreUp>();
        Engine.Clip(scoreUp.gameObject.AddComponent<Animator>(), "", 0.8f, "DestroyIt");
        ball._txScoreUp = Engine.Prefab(scoreUp);
        ball._objPyYellow = Effect<ParticleSystem>("EffectYellow", 1);
        ball._objPyPink = Effect<ParticleSystem>("EffectPink", 1);
        ball._objPyBlue = Effect<ParticleSystem>("EffectBlue", 1);
        return Engine.Prefab(ball);
    }
    #endregion

    #region Catch Cup
    static CatchCupLayer CatchCup(Transform canvas, Camera main, Camera uiCamera)
    {
        CatchCupLayer layer = Layer<CatchCupLayer>("CatchCupLayer", canvas, "fail");
        Transform t = layer.transform;
        // The manager sits inside the layer and keeps the layer, the main and UI cameras, and a
        // camera of its own.
        ManagerCatchCup world = Add<ManagerCatchCup>("ManagerCatchCup", t);
        world._lyCatchCup = layer;
        world._mainCamera = main;
        world._UICamera = uiCamera;
        world._catchCupCamera = Add<Camera>("CatchCupCamera", t);
        world._txTotalScore = Label("TotalScore", t, 0, 500, "0");
        world._txGameLevel = Label("GameLevel", t, -200, 450);
        world._txBestScore = Label("BestScore", t, 200, 500);
        world._txBallsLeft = Label("BallsLeft", t, 200, 450);
        // The combo box, 380 above the centre, holds the COMBO word on the left and the multiplier
        // on the right, each with an Animator.
        world._comboBox = Node("ComboBox", t, 0, 380).GetComponent<RectTransform>();
        world._txCombo = Label("Combo", world._comboBox, -50, 0, "COMBO");
        world._txCombo.gameObject.AddComponent<Animator>();
        world._txComboMultiplier = Label("ComboMultiplier", world._comboBox, 50, 0);
        world._txComboMultiplier.gameObject.AddComponent<Animator>();
        Button("Pause", t, -260, 530, world.OnClickPause);

        // The game's own world, in world units: the vessel's three ball groups (middle, left, right), the
        // valves below the side groups, and the cups' loop.
        Transform w = world.transform;
        world._vessel = Node("Vessel", w, 0, 4);
        // Middle must be the vessel's first child, because the special collider below takes
        // GetChild(0) as its middle box.
        Node("Middle", world._vessel.transform, -1.2f, 0);
        Node("Left", world._vessel.transform, -3.4f, 0.5f);
        Node("Right", world._vessel.transform, 1.9f, 0.5f);
        world._leftValve = Node("LeftValve", w, -2.8f, 3.8f).transform;
        world._rightValve = Node("RightValve", w, 2.8f, 3.8f).transform;
        world._lineUp = Node("LineUp", w, 0, 3.5f).transform;
        world._frame = Node("Frame", w).transform;
        // The values are x, y pairs, so 32 numbers make 16 points: Point0 at (-3, -3) runs along
        // the bottom to Point4 at (3, -3), then around the loop to Point15 at (3, 0).
        float[] loop = { -3, -3, -1.5f, -3, 0, -3, 1.5f, -3, 3, -3, 3, -1.5f, 1.5f, -1, -1.5f, -1, -3, -1, -3, 0, -3, 1, -1.5f, 1.5f, 0, 1.5f, 1.5f, 1.5f, 3, 1, 3, 0 };
        for (int i = 0; i < loop.Length; i += 2)
        {
            Node("Point" + i / 2, world._frame, loop[i], loop[i + 1]);
        }
        world._cupBox = Node("CupBox", w).transform;
        // The bottom check is an 8-wide trigger at -4.5 and the special collider a 2-wide trigger
        // at 2.5. The buffer is a solid 2-wide box at 3.
        Box("BottomCheck", w, 0, -4.5f, 8, 0.2f, true).gameObject.AddComponent<BottomCheck>();
        Box("SpecialCollider", w, 0, 2.5f, 2, 0.2f, true).gameObject.AddComponent<SpecialCollider>()._middleBox = world._vessel.transform.GetChild(0);
        Box("Buffer", w, 0, 3, 2, 0.2f).gameObject.AddComponent<Buffer>();
        // The ball and cup lists start empty.
        world._balls = new System.Collections.Generic.List<Rigidbody2D>();
        world._cups = new System.Collections.Generic.List<Cup>();
        world._ball = CatchCupBallPrefab();
        world._cup = CupPrefab();
        world._cupParticle = Effect<ParticleSystem>("CupEffect", 1).gameObject;
        layer._gameWorld = world;
        return layer;
    }

    static Rigidbody2D CatchCupBallPrefab()
    {
        ballCatchCup ball = Add<ballCatchCup>("ballCatchCup", null);
        Rigidbody2D body = ball.gameObject.AddComponent<Rigidbody2D>();
        // Still until released one by one.
        body.simulated = false;
        // The radius of 0.17 is in world units, like the rest of this game.
        ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.17f;
        ball.gameObject.AddComponent<SpriteRenderer>();
        Engine.Prefab(ball);
        return body;
    }

    // The cup: its first child holds the sprite and the caught balls, and flips to pour them.
    static Cup CupPrefab()
    {
        Cup cup = Add<Cup>("Cup", null);
        // Both of the cup's polygon colliders start disabled, and the outer one is a trigger.
        PolygonCollider2D catcher = cup.gameObject.AddComponent<PolygonCollider2D>();
        catcher.isTrigger = true;
        catcher.enabled = false;
        GameObject image = Node("CupImage", cup.transform);
        image.AddComponent<SpriteRenderer>();
        image.AddComponent<PolygonCollider2D>().enabled = false;
        image.AddComponent<CupChild>();
        Engine.Clip(image.AddComponent<Animator>(), "Flip", 0.5f, "RealeaseBalls");
        cup._scoreText = Label("Score", cup.transform, 0, 0.8f);
        // The score text starts hidden, while the level and experience texts start at X1 and 0%.
        cup._scoreText.enabled = false;
        cup._levelText = Label("Level", cup.transform, 0, -0.5f, "X1");
        cup._expText = Label("Exp", cup.transform, 0, -0.8f, "0%");
        return Engine.Prefab(cup);
    }
    #endregion

    #region Shared screens
    static PauseLayer Pause(Transform canvas)
    {
        PauseLayer pause = Layer<PauseLayer>("PauseLayer", canvas);
        // The game stands still under it, so its clips run on real time.
        pause.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        Transform t = pause.transform;
        // Resume, Replay, Menu and Sound stand 150 apart down the centre.
        Button("Resume", t, 0, 150, pause.OnResumeAction);
        Button("Replay", t, 0, 0, pause.OnReplayAction);
        Button("Menu", t, 0, -150, pause.OnMenuAction);
        pause._btnSound = Button("Sound", t, 0, -300, pause.OnSoundAction).image;
        pause._soundOnSprite = _soundOn;
        pause._soundOffSprite = _soundOff;
        return pause;
    }

    static OverLayer Over(Transform canvas, Ball ball)
    {
        OverLayer over = Layer<OverLayer>("OverLayer", canvas);
        Transform t = over.transform;
        // These are the same border boxes as on the home layer.
        over._collisionUp = Box("EdgeUp", t, 0, CanvasHeight / 2, 10, 20);
        over._collisionDown = Box("EdgeDown", t, 0, -CanvasHeight / 2, 10, 20);
        over._collisionLeft = Box("EdgeLeft", t, -CanvasWidth / 2, 0, 20, 10);
        over._collisionRight = Box("EdgeRight", t, CanvasWidth / 2, 0, 20, 10);
        over._objPy = Effect<ParticleSystem>("RecordEffect", 2).gameObject;
        over._balls = Node("Balls", t).GetComponent<RectTransform>();
        over._objBall = ball;
        over._txGameMode = Label("GameMode", t, 0, 400);
        over._txScore = Label("Score", t, 0, 250);
        over._txBestTitle = Label("BestTitle", t, -100, 150, "BEST");
        over._txBest = Label("Best", t, 50, 150);
        over._txRecord = Label("Record", t, 0, 150, "NEW RECORD");
        // The record label shares y 150 with the best title and best labels.
        foreach (Text text in new[] { over._txScore, over._txBestTitle, over._txBest, over._txRecord })
        {
            text.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 50);
        }
        // The play button keeps its Image, with two sprites to choose from, play and continue.
        over._btnPlay = Button("Play", t, 0, -100, over.OnPlayAction).image;
        over._playSprite = Art("play");
        over._continueSprite = Art("continue");
        Button("Back", t, -200, -300, over.OnClickBack);
        over._btnSound = Button("Sound", t, -70, -300, over.OnSoundAction).image;
        over._soundOnSprite = _soundOn;
        over._soundOffSprite = _soundOff;
        Button("Rank", t, 70, -300, over.OnRankAction);
        Button("Rate", t, 200, -300, over.OnRateAction);
        return over;
    }

    static ReliveLayer Relive(Transform canvas)
    {
        ReliveLayer relive = Layer<ReliveLayer>("ReliveLayer", canvas);
        Button("Video", relive.transform, 0, 0, relive.OnVideoAction);
        Button("Skip", relive.transform, 0, -200, relive.OnSkipAction);
        return relive;
    }

    static RateLayer Rate(Transform canvas)
    {
        RateLayer rate = Layer<RateLayer>("RateLayer", canvas);
        Transform t = rate.transform;
        // The five stars stand 100 apart from -200 to 200. The layer keeps their images, the
        // star-on sprite and the thanks sprite for its text image.
        rate._btnStar1 = Button("Star1", t, -200, 0, rate.OnStar1Action).image;
        rate._btnStar2 = Button("Star2", t, -100, 0, rate.OnStar2Action).image;
        rate._btnStar3 = Button("Star3", t, 0, 0, rate.OnStar3Action).image;
        rate._btnStar4 = Button("Star4", t, 100, 0, rate.OnStar4Action).image;
        rate._btnStar5 = Button("Star5", t, 200, 0, rate.OnStar5Action).image;
        rate._imText = Add<Image>("RateText", t, 0, 150);
        rate._starOnSprite = Art("starOn");
        rate._textSprite = Art("thanks");
        Button("Close", t, 250, 300, rate.OnCloseAction);
        return rate;
    }
    #endregion

    #region 1010
    // The board's cell size; pieces lay their chips out on it, with Image0 at the piece's origin.
    const float Cell = 56;

    static LineUpManager Game1010()
    {
        // The 1010 manager lives at the scene root, and its panels and pieces are registered as
        // named assets instead of being placed in the scene.
        LineUpManager lineUp = Add<LineUpManager>("LineUpManager", null);
        lineUp.destroyParticle = Effect<ParticleSystem>("ChipEffect", 0.5f);
        Engine.Asset("MainGameUI", MainGamePanel());
        Engine.Asset("PauseUI", Panel<PauseUI>("PauseUI", true, "btnResume", "btnReply", "btnMenu", "btnSound"));
        // GameOverUI has no Animator. Its CurrentScore and BestScore labels are added before it is
        // registered, and GameOverUI.Awake looks them up by those names, so a renamed label would
        // leave transform.Find returning null.
        GameObject over = Panel<GameOverUI>("GameOverUI", false, "btnPlay", "btnBack", "btnSound", "btnRank", "btnRate");
        Label("CurrentScore", over.transform, 0, 200, "0");
        Label("BestScore", over.transform, 0, 100, "0");
        Engine.Asset("GameOverUI", over);

        // Each piece lists its chips as column, row pairs from its origin chip. Item3_5 gives
        // (0,0), (-1,1) and (0,1): a chip with one chip below it and one below and to the left.
        Piece("Item1_0", 0, 0);
        Piece("Item2_0", 0, 0, 1, 0);
        Piece("Item2_1", 0, 0, 0, 1);
        Piece("Item3_0", 0, 0, 1, 0, 2, 0);
        Piece("Item3_1", 0, 0, 0, 1, 0, 2);
        Piece("Item3_2", 0, 0, 1, 0, 0, 1);
        Piece("Item3_3", 0, 0, 1, 0, 1, 1);
        Piece("Item3_4", 0, 0, 0, 1, 1, 1);
        Piece("Item3_5", 0, 0, -1, 1, 0, 1);
        Piece("Item4_0", 0, 0, 1, 0, 2, 0, 3, 0);
        Piece("Item4_1", 0, 0, 0, 1, 0, 2, 0, 3);
        Piece("Item4_2", 0, 0, 1, 0, 0, 1, 1, 1);
        Piece("Item4_3", 0, 0, 1, 0, 2, 0, 1, 1);
        Piece("Item5_0", 0, 0, 1, 0, 2, 0, 3, 0, 4, 0);
        Piece("Item5_1", 0, 0, 0, 1, 0, 2, 0, 3, 0, 4);
        Piece("Item5_2", 0, 0, 1, 0, 2, 0, 0, 1, 0, 2);
        Piece("Item5_3", 0, 0, 1, 0, 2, 0, 2, 1, 2, 2);
        Piece("Item5_4", 0, 0, 0, 1, 0, 2, 1, 2, 2, 2);
        Piece("Item5_5", 0, 0, 0, 1, 0, 2, -1, 2, -2, 2);
        Piece("Item5_6", 0, 0, -1, 1, 0, 1, 1, 1, 0, 2);
        Piece("Item5_7", 0, 0, 2, 0, 0, 1, 1, 1, 2, 1);
        Piece("Item9_0", 0, 0, 1, 0, 2, 0, 0, 1, 1, 1, 2, 1, 0, 2, 1, 2, 2, 2);
        return lineUp;
    }

    // Columns and rows of the chips; rows run down the screen.
    static void Piece(string name, params int[] cells)
    {
        GameObject piece = Node(name, null);
        // The colour depends only on the chip count, so pieces of the same size share a colour;
        // Item1_0, with 2 numbers, gets (0.5, 0.7, 0.46).
        Color color = new Color(0.3f + 0.1f * (cells.Length % 7), 0.8f - 0.05f * cells.Length, 0.4f + 0.03f * cells.Length);
        for (int i = 0; i < cells.Length; i += 2)
        {
            // Each chip goes at its column times 56 across and its row times 56 down, drawn at 52
            // so a 4-unit gap shows between chips; Item3_5's second chip lands at (-56, -56).
            Image chip = Add<Image>("Image" + i / 2, piece.transform, cells[i] * Cell, -cells[i + 1] * Cell);
            chip.color = color;
            Size(chip, Cell - 4, Cell - 4);
        }
        Engine.Asset(name, Engine.Prefab(piece));
    }

    // A panel with the sound sprites and its buttons, each on a "btnResource" child of its holder.
    static GameObject Panel<T>(string name, bool animated, params string[] buttons) where T : BaseUI
    {
        GameObject panel = Node(name, null);
        // In this scene only PauseUI asks for an Animator.
        if (animated)
        {
            panel.AddComponent<Animator>();
        }
        panel.AddComponent<T>();
        // The sprites go on an AnimationEventReceive beside the panel's script, which is where
        // GameOverUI.ShowSound reads them.
        AnimationEventReceive sprites = panel.AddComponent<AnimationEventReceive>();
        sprites.soundOnSprite = _soundOn;
        sprites.soundOffSprite = _soundOff;
        for (int i = 0; i < buttons.Length; i++)
        {
            // Holders stack 100 apart from y 150, so GameOverUI's five sit at 150, 50, -50, -150
            // and -250. Each has its Button on a btnResource child, as GameOverUI.FindButton
            // expects.
            Button("btnResource", Node(buttons[i], panel.transform, 0, 150 - 100 * i).transform, 0, 0);
        }
        return Engine.Prefab(panel);
    }

    // The 10 x 10 board (cells Image00 to Image99, row then column), the three tray slots, the scores, the
    // pause button and the "no more moves" banner.
    static GameObject MainGamePanel()
    {
        GameObject panel = Node("MainGameUI", null);
        panel.AddComponent<Animator>();
        panel.AddComponent<MainGameUI>();
        Label("CurrentScore", panel.transform, -150, 520, "0");
        Label("TotalScore", panel.transform, 150, 520, "0");
        Transform top = Node("TopGrid", panel.transform).transform;
        for (int row = 0; row < 10; row++)
        {
            for (int column = 0; column < 10; column++)
            {
                // Cell Image R C goes at x (C - 4.5) x 56 and y 200 + (4.5 - R) x 56, which
                // centres the grid on (0, 200); Image37 lands at (140, 284).
                Size(Add<Image>("Image" + row + column, top, (column - 4.5f) * Cell, 200 + (4.5f - row) * Cell), Cell, Cell);
            }
        }
        Transform bottom = Node("BottomGrid", panel.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            // There are three tray slots, each 180 square, at x -200, 0 and 200 along y -320.
            Size(Add<Image>("RaycastImage" + i, bottom, (i - 1) * 200, -320), 180, 180);
        }
        Button("TimeOutBtn", panel.transform, -260, 520);
        // The no-more-moves banner starts inactive, 800 above the centre.
        Add<Image>("NoMoreMoves", panel.transform, 0, 800).gameObject.SetActive(false);
        return Engine.Prefab(panel);
    }
    #endregion
}
