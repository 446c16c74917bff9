/*
 * Builds, drops, saves and restores the grid of numbered blocks that fills the play area.
 * AddNewLayer raises BallMgr's score, spawns a row of seven slots at _positionY inside this
 * container, and lowers the target _aimPositionY by one pitch (gap plus width). 0.3 s later
 * PlayAnimDropBlocks lets Update glide the container down, and 0.3 s after that Save stores the
 * game through BallMgr and sets IsReady. GameSave writes each child block, while GameRestore and
 * GameRestoreAdvanced rebuild a 7 by 9 grid from RecordMgr in one step. Blocks are tagged with the
 * score of the row that created them.
 */
using UnityEngine;
using DG.Tweening;
using System;
using XFramework;

public class Blocks : MonoBehaviour
{
    public Square _objSquare;
    public Triangle _objTriangle;
    public Hexagon _objHexagon;
    public Circle _objCircle;
    public BlockAddBall _objBlockAdd;

    //警告时下落线动画的控件
    public Animator _lineDown;
    //Count of blockrow 方块行总数
    [HideInInspector]
    public int _rowCount;

    [Range(0, 1)]
    public float _probabilityBlock;
    [Range(0, 1)]
    public float _probabilityDouble;
    public float _gapWidth;
    /// <summary>
    /// Writing the width copies it into all five template fields, so each later Instantiate of them
    /// carries it; reading returns only the square template's width.
    /// </summary>
    public float BlockWidth
    {
        set
        {
            _objSquare._width = value;
            _objBlockAdd._width = value;
            _objHexagon._width = value;
            _objCircle._width = value;
            _objTriangle._width = value;
        }
        get
        {
            return _objSquare._width;
        }
    }
    //已经创建好了下一层
    [HideInInspector]
    private bool _isReady;
    /// <summary>
    /// True once a row has dropped and been saved, after a restore, or after a relive; false while
    /// a new row is being made and after GameClear.
    /// </summary>
    public bool IsReady { get { return _isReady; } set { _isReady = value; } }
    //是否可以下落
    private bool _isDropBlock;

    //下落高度目标y值
    private float _aimPositionY;
    
    //每一行的出发y值
    private float _positionY;

    #region 方块行自生成
    /// <summary>
    /// 复活：清除最下方三行的方块
    /// </summary>
    public void GameRelive()
    {

        // Rows are tagged with the score at their creation. For example, with score 20 and
        // _rowCount 9, the rows tagged 13, 14 and 15 are cleared: 13 sits in the lowest slot, on
        // the fail line. Add-ball blocks are left alone unless they are also Block components.
        int lowestHang = BallMgr.Instance._currentScore - (_rowCount - 2);
        int secondLowestHang = BallMgr.Instance._currentScore - (_rowCount - 3);
        int thirdLowestHang = BallMgr.Instance._currentScore - (_rowCount - 4);
        Block[] blocks = GetComponentsInChildren<Block>();
        for (int i = 0; i < blocks.Length; i++)
        {
            if (blocks[i].GetHang() == lowestHang || blocks[i].GetHang() == secondLowestHang || blocks[i].GetHang() == thirdLowestHang)
            {
                blocks[i].DestroyBlock();
            }
        }
        _isReady = true;
    }

    /// <summary>
    /// 开始新的空方块层
    /// 将下落线复位
    /// </summary>
    public void GameClear()
    {
        // Every child block of both kinds is destroyed before the layout is reset, so the next
        // AddNewLayer starts from an empty container at its origin.
        Block[] blocks = GetComponentsInChildren<Block>();
        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].DestroyBlock();
        }
        BlockAddBall[] addBalls = GetComponentsInChildren<BlockAddBall>();
        for (int i = 0; i < addBalls.Length; i++)
        {
            addBalls[i].DestroyBlock();
        }
        _isReady = false;
        _isDropBlock = false;
        _aimPositionY = 0;
        _positionY = -(BlockWidth / 2);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// 重新开始新的空方块层
    /// </summary>
    public void ReStartGame()
    {
        // Unlike GameClear, this keeps existing children and the container position, and it
        // creates the first row right away.
        _aimPositionY = 0;
        _positionY = -(BlockWidth / 2);
        AddNewLayer();
    }

    /// <summary>
    /// 创建新行
    /// </summary>
    public void AddNewLayer()
    {
        //关闭警告
        _lineDown.SetInteger("warning", 0);

        // Stops the glide and withdraws readiness until the Save scheduled below runs.
        _isReady = false;
        _isDropBlock = false;
        // Raised first, so the new row and its blocks are tagged with the new score.
        BallMgr.Instance._currentScore++;

        // Centre x of column 0; each column adds one pitch, so with gap 10 and width 90 the seven
        // centres are 55, 155, up to 655.
        float positionX = _gapWidth + BlockWidth / 2;

        //记录实际创建方块数
        int real = 0;

        //必定出现的加球块index
        int index = BallMgr.Instance._currentScore == 1 ? -1 : UnityEngine.Random.Range(0, 7);

        // Random.Range with int bounds excludes 7, so index is one of columns 0–6, and that column
        // gets an add-ball block instead of a chance at a numbered block; on the first row index
        // is -1, so no column gets one.
        for (int i = 0; i < 7; i++)
        {
            if (index == i)
            {
                //生成必定加球块
                BlockAddBall blockAddBall = Instantiate(_objBlockAdd);
                blockAddBall.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
                //创建时就锁定了位置
                blockAddBall.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionX, _positionY);
                blockAddBall.InitBlock(index, BallMgr.Instance._currentScore);
            }

            else
            {
                //随机生成方块
                if (_probabilityBlock >= UnityEngine.Random.Range(0, 1001) / 1000f)
                {
                    // The roll takes 1001 evenly spaced values from 0 to 1, so a probability of
                    // 0.5 places a block on 501 of them; real counts the placed blocks for the
                    // fallback below.
                    real++;
                    switch (ResMgr.gamemode)
                    {
                        //虽然反正也不会因为写成经典模式而损失性能
                        case GameMode.Classic:
                            Square square = Instantiate(_objSquare);
                            square.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
                            //创建时就锁定了位置
                            square.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionX, _positionY);
                            // The number passed equals the current score; the last argument is
                            // true with chance _probabilityDouble, rolled the same way.
                            square.InitBlock(i, BallMgr.Instance._currentScore, BallMgr.Instance._currentScore, _probabilityDouble >= UnityEngine.Random.Range(0, 1001) / 1000f);
                            break;
                        case GameMode.Advanced:
                            // Advanced mode draws the shape from a pool that widens with the
                            // score; only triangles (code 1) get a random quarter-turn.
                            Block block = Instantiate(GetShape(BallMgr.Instance._currentScore));
                            if(block.shapeCode == 1)
                            {
                                block.RandomAngle();
                            }
                            block.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
                            //创建时就锁定了位置
                            block.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionX, _positionY);
                            block.InitBlock(i, BallMgr.Instance._currentScore, BallMgr.Instance._currentScore, _probabilityDouble >= UnityEngine.Random.Range(0, 1001) / 1000f);
                            break;
                    }
                }
            }
            //x增加
            positionX += _gapWidth + BlockWidth;
        }
        // If the first row came out empty, one square goes in a random column, so the opening
        // board always has a block; later rows always hold their add-ball block.
        if(real == 0 && BallMgr.Instance._currentScore == 1)
        {
            //超纲保底措施
            int first = UnityEngine.Random.Range(0, 7);
            // Same column-centre formula as the loop: column 3 with gap 10 and width 90 gives 10 +
            // 45 + 300 = 355.
            positionX = _gapWidth + BlockWidth / 2 + first * (_gapWidth + BlockWidth);
            Square square = Instantiate(_objSquare);
            square.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
            //创建时就锁定了位置
            square.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionX, _positionY);
            square.InitBlock(first, BallMgr.Instance._currentScore, BallMgr.Instance._currentScore, _probabilityDouble >= UnityEngine.Random.Range(0, 1001) / 1000f);
        }

        //y增加
        _positionY += _gapWidth + BlockWidth;
        // Each row spawns one pitch higher in container space while the container's target drops
        // one pitch, so every new row appears at the same screen height and then slides down one
        // row. With pitch 100, row 3 is made at local y 155 while the container sits at -200
        // (screen -45), then moves to -300 (screen -145).
        _aimPositionY -= (_gapWidth + BlockWidth);
        // The drop starts 0.3 s later, and BallMgr.GameSave follows 0.3 s after that through Save.
        Invoke("PlayAnimDropBlocks", 0.3f);
    }
    #endregion
    #region 方块下落

    /// <summary>
    /// 播放方块下落
    /// </summary>
    public void PlayAnimDropBlocks()
    {
        SpeakerMgr.Instance.PlayEffectGetLine();
        _isDropBlock = true;
        Invoke("Save",0.3f);
    }

    public void Save()
    {
        BallMgr.Instance.GameSave();
        // IsReady is raised only after the save call returns.
        _isReady = true;
    }

    private void Update()
    {
        if (_isDropBlock)
        {
            // With t = deltaTime × 10 the container eases toward the target: at 60 frames a second
            // each frame covers about a sixth of the remaining gap, so the motion slows as it
            // closes in and keeps updating until _isDropBlock is cleared.
            GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(GetComponent<RectTransform>().anchoredPosition,new Vector2(0, _aimPositionY),Time.deltaTime * 10);
        }
    }
    #endregion

    #region 数据处理
    /// <summary>
    /// 存入数据
    /// </summary>
    public void GameSave()
    {
        // Each child is saved with the current score and _rowCount; Advanced mode also stores each
        // Block's shape code and, for triangles, the rotation index that GameRestoreAdvanced reads
        // back.
        switch (ResMgr.gamemode)
        {
            case GameMode.Classic:
                Block[] blocks = GetComponentsInChildren<Block>();
                for (int i = 0; i < blocks.Length; i++)
                {
                    blocks[i].Save(BallMgr.Instance._currentScore, _rowCount);
                }
                BlockAddBall[] addBalls = GetComponentsInChildren<BlockAddBall>();
                for (int i = 0; i < addBalls.Length; i++)
                {
                    addBalls[i].Save(BallMgr.Instance._currentScore, _rowCount);
                }
                break;
            case GameMode.Advanced:
                Block[] blocksAdvanced = GetComponentsInChildren<Block>();
                for (int i = 0; i < blocksAdvanced.Length; i++)
                {
                    blocksAdvanced[i].SaveAdvanced(BallMgr.Instance._currentScore, _rowCount);
                    blocksAdvanced[i].SaveShape(BallMgr.Instance._currentScore, _rowCount, blocksAdvanced[i].shapeCode);
                    if (blocksAdvanced[i].shapeCode == 1)
                        blocksAdvanced[i].SaveRotation(BallMgr.Instance._currentScore, _rowCount, blocksAdvanced[i].rotationPara);
                }
                BlockAddBall[] addBallsAdvanced = GetComponentsInChildren<BlockAddBall>();
                for (int i = 0; i < addBallsAdvanced.Length; i++)
                {
                    addBallsAdvanced[i].SaveAdvanced(BallMgr.Instance._currentScore, _rowCount);
                }
                break;
        }
    }

    /// <summary>
    /// 恢复数据
    /// </summary>
    public void GameRestore()
    {

        //瓷砖下落
        _aimPositionY = -(_gapWidth + BlockWidth) * BallMgr.Instance._currentScore;
        // Recomputes the spawn y of the newest row from the score: with score 12, gap 10 and width
        // 90 it is -45 + 11 × 100 = 1055, and the container is snapped straight to -1200 with no
        // glide.
        _positionY = -(BlockWidth / 2) + (_gapWidth + BlockWidth) * (BallMgr.Instance._currentScore - 1);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _aimPositionY);

        for (int j = 0; j < 7; j++)
        {
            // Row i = 0 is the newest row; each step down is one pitch lower and one score older,
            // so with score 12, row i = 2 lands at y 855 tagged 10.
            for (int i = 0; i < 9; i++)
            {
                int blockNumber = RecordMgr.Instance.GetASNumber(j, i);
                //如果当前瓷砖不存在
                if (blockNumber == 0)
                {
                    continue;
                }

                float x = _gapWidth + BlockWidth / 2 + j * (_gapWidth + BlockWidth);
                float y = _positionY - (_gapWidth + BlockWidth) * (i);

                // -1 marks an add-ball block; any other nonzero value is the number a square is
                // restored with.
                if (blockNumber == -1)
                {
                    BlockAddBall blockAddBall = Instantiate(_objBlockAdd);
                    blockAddBall.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());

                    //创建时就锁定了位置
                    blockAddBall.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

                    blockAddBall.InitBlock(j, BallMgr.Instance._currentScore - i);
                }
                else
                {
                    Square square = Instantiate(_objSquare);
                    square.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());

                    //创建时就锁定了位置
                    square.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

                    square.InitBlock(j, BallMgr.Instance._currentScore - i, blockNumber, false);
                }

            }
        }

        // Moves the spawn y one pitch above the newest row, so the next AddNewLayer continues the
        // sequence.
        _positionY += _gapWidth + BlockWidth;
        _isReady = true;
    }

    /// <summary>
    /// Same rebuild as GameRestore, except that numbered blocks come back in their stored shape and
    /// triangles take their stored rotation index through RestoreAngle before being placed.
    /// </summary>
    public void GameRestoreAdvanced()
    {

        //瓷砖下落
        _aimPositionY = -(_gapWidth + BlockWidth) * BallMgr.Instance._currentScore;
        _positionY = -(BlockWidth / 2) + (_gapWidth + BlockWidth) * (BallMgr.Instance._currentScore - 1);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _aimPositionY);

        for (int j = 0; j < 7; j++)
        {
            for (int i = 0; i < 9; i++)
            {
                int blockNumber = RecordMgr.Instance.GetASNumberAdvanced(j, i);
                //如果当前瓷砖不存在
                if (blockNumber == 0)
                {
                    continue;
                }

                float x = _gapWidth + BlockWidth / 2 + j * (_gapWidth + BlockWidth);
                float y = _positionY - (_gapWidth + BlockWidth) * (i);

                if (blockNumber == -1)
                {
                    BlockAddBall blockAddBall = Instantiate(_objBlockAdd);
                    blockAddBall.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());

                    //创建时就锁定了位置
                    blockAddBall.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

                    blockAddBall.InitBlock(j, BallMgr.Instance._currentScore - i);
                }
                else
                {
                    int shapeCode = RecordMgr.Instance.GetASShapeCode(j, i);
                    Block block = Instantiate(GetASShape(shapeCode));
                    if(shapeCode == 1)
                    {
                        block.rotationPara = RecordMgr.Instance.GetASRotation(j, i);
                        block.RestoreAngle();
                    }
                    block.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());

                    //创建时就锁定了位置
                    block.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

                    block.InitBlock(j, BallMgr.Instance._currentScore - i, blockNumber, false);
                }

            }
        }

        _positionY += _gapWidth + BlockWidth;
        _isReady = true;
    }
    #endregion

    #region 彩蛋模式
    /// <summary>
    /// Chooses a template by score: below 5 only the square; 5–29 square or triangle; 30–49 adds
    /// the hexagon; 50 and above adds the circle, each equally likely because Random.Range with int
    /// bounds excludes the upper bound. The shape code is written onto the chosen template itself,
    /// so the clone made from it carries that code.
    /// </summary>
    public Block GetShape(int currentScore)
    {
        Block tmp = null;
        if(currentScore < 5)
        {
            tmp = _objSquare;
            
        }else if(currentScore < 30)
        {
            //方 三
            switch(UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    tmp = _objSquare; tmp.shapeCode = 0;
                    break;
                case 1:
                    tmp = _objTriangle;tmp.shapeCode = 1;
                    break;

            }
        }else if(currentScore < 50)
        {
            //方 三 六
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    tmp = _objSquare; tmp.shapeCode = 0;
                    break;
                case 1:
                    tmp =_objTriangle;tmp.shapeCode = 1;
                    break;
                case 2:
                    tmp = _objHexagon;tmp.shapeCode = 2;
                    break;

            }
        }else
        {
            //方 三 六 圆
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    tmp = _objSquare; tmp.shapeCode = 0;
                    break;
                case 1:
                    tmp = _objTriangle;tmp.shapeCode = 1;
                    break;
                case 2:
                    tmp = _objHexagon;tmp.shapeCode = 2;
                    break;
                case 3:
                    tmp = _objCircle;tmp.shapeCode = 3;
                    break;
            }
        }
        return tmp;
    }

    /// <summary>
    /// Maps a stored shape code back to a template: 0 square, 1 triangle, 2 hexagon, and any other
    /// value the circle.
    /// </summary>
    public Block GetASShape(int shapeCode)
    {
        Block tmp;
        switch (shapeCode)
        {
            case 0:
                tmp = _objSquare;
                break;
            case 1:
                tmp = _objTriangle;
                break;
            case 2:
                tmp = _objHexagon;
                break;
            default:
                tmp = _objCircle;
                break;

        }
        return tmp;
    }
    #endregion

    public void Test()
    {

    }

}
