/*
 * Runs one stage of a one-stroke path puzzle. Create turns the stage's ordered positions into dots
 * (Node); repeated positions share one dot, which records every path index that lands on it. It
 * then draws guide lines between the dots the path joins and derives star time limits.
 * NumberConnect is the shared core: it counts, marks or clears the undrawn segments between two
 * dots and keeps totalLine equal to the number still open. Update calls Finish once totalLine
 * reaches zero, and Finish scores elapsed time plus penalties, updates the starRateStage string in
 * GameController and PlayerPrefs, and unlocks the next stage. Hint, Undo and Connect move the path
 * forward or back through the history arrays, and Update relies on hintTxt, which Create sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Points : MonoBehaviour
{
    /// <summary>
    /// các node con sẽ update theo thui
    /// </summary>
    public Node[] points;

    /// <summary>
    /// chắc chắn là điểm cần nối
    /// </summary>
    public Node[] nodes;

    /// <summary>
    /// điểm đã được nối,
    /// </summary>
    public Node[] history;

    /// <summary>
    /// điểm nối cuối cùng
    /// </summary>
    public Node currentNode;

    /// <summary>
    /// điểm bắt đầu
    /// </summary>
    public Node firstNode;

    /// <summary>
    /// số điểm "nan giải" có trong map
    /// </summary>
    public Number[] numberLine;

    /// <summary>
    /// số đường nối
    /// </summary>
    public int totalLine;

    /// <summary>
    /// số dòng trong history
    /// </summary>
    public GameObject[] historyLine;

    /// <summary>
    /// xử lý khi nối đường
    /// </summary>
    public int process;

    /// <summary>
    /// Khóa ở một chiều, Ai to trước ai bé sau
    /// </summary>
    private bool lockOneWay;

    /// <summary>
    /// First path index of the dot the arrow leads from (lockNumber1) and of the dot it leads to
    /// (lockNumber2); both are 0 when the map has no one-way lock.
    /// </summary>
    private int lockNumber1;
    private int lockNumber2;

    public GameObject parent;
    /// <summary>
    /// Set by the first Points whose Start runs; later instances leave it unchanged.
    /// </summary>
    public static Points justOne;
    public Button nextBtn;
    public Button hintBtn;
    /// <summary>
    /// Makes Finish act once per map, even though Update calls it every frame while totalLine is
    /// zero or less.
    /// </summary>
    bool finished = false;

    public GameObject finishCover;
    public GameObject exellent;
    public GameObject perfect;
    public GameObject oops;
    public GameObject good;

    public GameObject popupShop;
    public GameObject undo;
    public GameObject list;
    public GameObject popupInvite;
    /// <summary>
    /// độ rắc rối
    /// </summary>
    public float indexHard;
    /// <summary>
    /// Multiplier of indexHard in the star time limits, 2 or 3 as chosen in Create.
    /// </summary>
    public float type;

    /// <summary>
    /// Thông số sao của mức độ 1
    /// </summary>
    private float level1;

    /// <summary>
    /// Thông số sao của mức độ 2
    /// </summary>
    private float level2;

    /// <summary>
    /// Thông số sao của mức độ 3
    /// </summary>
    private float level3;

    /// <summary>
    /// Bộ đếm giờ
    /// </summary>
    private float timer;

    /// <summary>
    /// Serialized value handed to Maps.GetPosition when a map is loaded.
    /// </summary>
    [SerializeField] int pass;

    public Image star1;
    public Image star2;
    public Image star3;

    public Text stage;
    public Text level;
    public Text stage1;
    public Text levelI1;

    /// <summary>
    /// coi map này thí ngưi chơi đang đạt bao nhiêu sao rồi,
    /// trong start string GameController.main.starRate,
    /// 0: chưa đạt yêu cầu
    /// l(L): chưa dc mở khóa
    /// 1: 1 sao
    /// 2: 2 sao
    /// 3: 3 sao
    /// </summary>
    public int stageStar;

    /// <summary>
    /// màu của điểm
    /// </summary>
    public Vector4 colorNode;

    /// <summary>
    /// màu của đường nối
    /// </summary>
    public Vector4 colorLine;

    /// <summary>
    /// màu của đường nối đã kết thúc
    /// </summary>
    public Vector4 colorLineEnded;

    /// <summary>
    /// xử lý cách sử dùng hint,
    /// </summary>
    public short processHint;

    /// <summary>
    /// Đang sử dụng hint
    /// </summary>
    private bool usingHint;

    /// <summary>
    /// Có được sử dụng Hint không?
    /// </summary>
    public bool ableUseHint;

    /// <summary>
    /// Seconds added to the elapsed time at finish; each Undo adds 0.5.
    /// </summary>
    private float addTime;

    /// <summary>
    /// Text HintNumber
    /// </summary>
    private Text hintTxt;

    private int keyNumber;
    private int numberPoint;

    private void Start()
    {
        if (!justOne)
        {
            justOne = this;
        }
        // Loads whichever level and stage GameController currently has selected.
        LoadMap(GameController.main.level, GameController.main.stage);
    }

    /// <summary>
    /// Tạo map,
    /// </summary>
    /// <param name="positions"></param>
    /// <param name="lockOneWay"></param>
    public void Create(Vector2[] positions, bool lockOneWay)
    {
        // Resets per-map hint and penalty state; once Undo is used, ableUseHint stays false until
        // the next Create.
        addTime = 0;
        usingHint = false;
        ableUseHint = true;
        processHint = 0;
        nextBtn.gameObject.SetActive(false);
        hintBtn.gameObject.SetActive(true);
        undo.SetActive(true);
        list.SetActive(false);
        hintBtn.interactable = true;
        // A player with no stored hint count starts with 3.
        if (!PlayerPrefs.HasKey("Hint123123"))
        {
            PlayerPrefs.SetInt("Hint123123", 3);
        }
        int hint = PlayerPrefs.GetInt("Hint123123");
        hintTxt = hintBtn.GetComponentInChildren<Text>();
        hintTxt.text = Frames.hintNumber = hint.ToString();
        // colorNode moves the random base colour halfway toward white and colorLine a quarter of
        // the way. colorLineEnded takes the halfway colour minus a quarter of itself, with alpha
        // forced to 1. Base (0.2, 0.4, 0.6, 1) gives node (0.6, 0.7, 0.8, 1), line (0.4, 0.55,
        // 0.7, 1) and ended (0.45, 0.525, 0.6, 1).
        Vector4 color = GameController.main.colorsNode[UnityEngine.Random.Range(0, GameController.main.colorsNode.Length)];
        colorNode = color + (Vector4.one - color) / 2;
        Vector4 colores = color + (Vector4.one - color) / 2;
        colores -= colores / 4;
        colores.w = 1;
        colorLineEnded = colores;
        colorLine = color + (Vector4.one - color) / 4;
        // starRateStage holds 50 characters per level, so level 1 stage 3 is index 53. The next
        // character belongs to the following stage and decides whether Next starts enabled.
        stageStar = GameController.main.level * 50 + GameController.main.stage;
        if (GameController.main.starRateStage[stageStar + 1].Equals('l'))
        {
            nextBtn.interactable = false;
        }
        else
        {
            nextBtn.interactable = true;
        }
        stage1.text = stage.text = "Stage " + (GameController.main.stage + 1).ToString();
        levelI1.text = level.text = "LEVEL " + (GameController.main.level + 1).ToString();

        // All dots, lines and arrows are created under parent, so destroying it removes the
        // previous map in one step.
        Destroy(parent);

        #region Khởi tạo giá trị đầu

        finished = false;
        timer = Time.time;
        parent = new GameObject();
        int n = 0;
        lockNumber1 = lockNumber2 = 0;
        process = 0;
        currentNode = null;
        firstNode = null;
        this.lockOneWay = lockOneWay;
        // A path through N positions has N - 1 segments; totalLine counts those not yet drawn, and
        // reaching 0 finishes the map.
        totalLine = positions.Length - 1;
        points = new Node[positions.Length];
        history = new Node[positions.Length];
        historyLine = new GameObject[positions.Length];

        #endregion Khởi tạo giá trị đầu

        #region Vẽ các điểm nối và lấy node nối + BỔ SUNG THÊM
        // Equal positions share one Node. The first index at a position creates it, sizes its
        // points and conected arrays to the number of repeats, and stores itself in slot 0. Each
        // later repeat fills the first still-zero slot from 1 on, and zero can mark an empty slot
        // because index 0 always lands in slot 0. For positions A, B, A, C, the dot at A gets
        // points [0, 2], B gets [1] and C gets [3].
        for (int i = 0; i < positions.Length; i++)
        {
            if (points[i])
            {
                for (int j = 1; j < points[i].points.Length; j++)
                {
                    if (points[i].points[j] == 0)
                    {
                        points[i].points[j] = i;
                        break;
                    }
                }
            }
            else
            {
                n++;
                GameObject poi = Instantiate(GameController.main.pointPrefab, positions[i], Quaternion.Euler(Vector3.zero), parent.transform);
                points[i] = poi.GetComponent<Node>();
                points[i].owner = this;
                int count = 0;
                for (int j = i + 1; j < positions.Length; j++)
                {
                    if (positions[i] == positions[j])
                    {
                        count++;
                        points[j] = points[i];
                    }
                }
                count++;
                points[i].points = new int[count];
                points[i].points[0] = i;
                points[i].conected = new bool[count];
            }
        }
        // nodes has one slot more than there are dots, and the last slot stays null; later loops
        // test entries for that reason, and NumberConnect returns 0 on it. Dots are stored in
        // order of their first path index.
        nodes = new Node[n + 1];
        int count2 = 0;
        for (int i = 0; i < points.Length; i++)
        {
            if (points[i].points[0] == i)
            {
                nodes[count2++] = points[i];
            }
        }
        #endregion Vẽ các điểm nối và lấy node nối

        #region   Vẽ đường kẻ cảnh báo
        DrawLineSank();

        #endregion   Vẽ đường kẻ cảnh báo

        #region Tính độ rắc rối của map và mức thời gian sao thui
        // indexHard becomes the number of dots the path visits more than once.
        ScoringHard();
        // Closed paths, maps with fewer than 5 repeated dots, and maps whose start dot is visited
        // once use multiplier 2; all others use 3, which allows more time.
        if (positions[0] == positions[positions.Length - 1] || indexHard < 5 || nodes[0].points.Length == 1)
        {
            type = 2;
        }
        else
        {
            type = 3;
        }
        // Limits are in seconds, and each step adds type * indexHard. With 10 segments, indexHard
        // 6 and type 3, three stars need under 22, two under 40 and one under 58.
        level3 = 0.4f * totalLine + type * indexHard;
        level2 = level3 + type * indexHard;
        level1 = level2 + type * indexHard;
        #endregion Tính độ rắc rối của map
    }
    public void DrawLineSank()
    {
        // Draws a guide for every pair of dots the path joins: a plain line for a single segment,
        // or a multi-line sprite plus a count for several, recorded in numberLine. With lockOneWay
        // it also places one arrow on a single-segment pair and stores its direction.
        int num;
        int rootID = 0;
        int tailID = 0;
        bool lockDirection = true;
        bool checkLockDirection = false;
        bool forward = true;
        GameObject lineSank;
        GameObject lineToLock = null;
        GameObject arrow;

        #region Vẽ đường kẻ của node bình thường

        for (int i = 0; i < nodes.Length; i++)
        {
            for (int j = i + 1; j < nodes.Length; j++)
            {
                // Both flags are false, so this only counts: no segment is marked and totalLine is
                // unchanged.
                num = NumberConnect(nodes[i], nodes[j], false, false);
                if (num == 1)
                {
                    //Vẽ line cảnh báo
                    lineSank = Instantiate(GameController.main.lineShankPrefab, nodes[i].transform.localPosition, nodes[i].transform.localRotation, parent.transform);
                    // The prefab is stretched along its local y to the distance between the dots,
                    // at width 0.2, then turned toward the second dot.
                    lineSank.transform.localScale = new Vector2(0.2f, Vector2.Distance(nodes[j].transform.localPosition, nodes[i].transform.localPosition));
                    lineSank.transform.localRotation = Quaternion.Euler(0, 0, Line.ConvertToAngle(nodes[j].transform.localPosition - nodes[i].transform.localPosition));

                    // Until an arrow is fixed, each single-segment pair becomes the candidate and
                    // is picked with chance 1/(nodes.Length - i). The chance rises for later dots,
                    // and if nothing is picked the last candidate gets the arrow after the loop.
                    if (lockOneWay && lockDirection)
                    {
                        if (checkLockDirection)
                        {
                            checkLockDirection = false;
                        }
                        rootID = i;
                        tailID = j;
                        // The path crosses this segment from dot i to dot j when an index of i is
                        // followed by an index of j.
                        forward = Array.Exists(nodes[i].points, p => Array.IndexOf(nodes[j].points, p + 1) >= 0);
                        lineToLock = lineSank;
                        if (!checkLockDirection && UnityEngine.Random.Range(0, nodes.Length - i) == 0)
                        {
                            lockDirection = false;
                            arrow = Instantiate(GameController.main.arrowPrefab, nodes[i].transform.localPosition, lineSank.transform.localRotation, parent.transform);
                            // Translate uses the arrow's own rotated axes, so the arrow moves 0.5
                            // along the line away from dot i.
                            arrow.transform.Translate(0, 0.5f, 0);

                            // The arrow points the way the solution path crosses this segment,
                            // so travel must follow the solution order on it.
                            if (forward)
                            {
                                lockNumber1 = nodes[i].points[0];
                                lockNumber2 = nodes[j].points[0];
                            }
                            else
                            {
                                arrow.transform.Rotate(0, 0, 180);
                                lockNumber1 = nodes[j].points[0];
                                lockNumber2 = nodes[i].points[0];
                            }
                        }
                    }

                    #endregion Vẽ đường kẻ của node bình thường
                }
                else if (num > 1)
                {
                    #region Vẽ đường kẻ của node đặc biệt

                    //Vẽ Multiline cảnh báo
                    lineSank = Instantiate(GameController.main.multiLineSankPrefab, nodes[i].transform.localPosition, nodes[i].transform.localRotation, parent.transform);
                    // This sprite is sized through SpriteRenderer.size rather than scale, with a
                    // length of five times the distance.
                    lineSank.GetComponent<SpriteRenderer>().size = new Vector2(1, Vector2.Distance(nodes[j].transform.localPosition, nodes[i].transform.localPosition) * 5);
                    lineSank.transform.localRotation = Quaternion.Euler(0, 0, Line.ConvertToAngle(nodes[j].transform.localPosition - nodes[i].transform.localPosition));
                    GameObject number;

                    //Vẽ số cần nối thêm
                    number = Instantiate(GameController.main.numberPrefab, (nodes[i].transform.localPosition + nodes[j].transform.localPosition) / 2, Quaternion.Euler(Vector3.zero), parent.transform);
                    // The digit sprite is chosen by the number of segments between these dots.
                    number.GetComponent<SpriteRenderer>().sprite = GameController.main.number[num];
                    // numberLine grows by one entry per multi-segment pair. Each entry remembers
                    // both dots, so ShowNumberLine can find it in either order.
                    if (numberLine == null)
                    {
                        numberLine = new Number[1];
                        numberLine[0] = number.GetComponent<Number>();
                        numberLine[0].node1 = nodes[i];
                        numberLine[0].node2 = nodes[j];
                        numberLine[0].multiLineSank = lineSank;
                    }
                    else
                    {
                        Number[] temp = new Number[numberLine.Length + 1];
                        for (int g = 0; g < numberLine.Length; g++)
                        {
                            temp[g] = numberLine[g];
                        }
                        temp[numberLine.Length] = number.GetComponent<Number>();
                        temp[numberLine.Length].node1 = nodes[i];
                        temp[numberLine.Length].node2 = nodes[j];
                        temp[numberLine.Length].multiLineSank = lineSank;
                        numberLine = temp;
                    }
                    #endregion Vẽ đường kẻ của node đặc biệt
                }
            }
        }
        // When lockOneWay is set and no random pick happened, the arrow goes on the last
        // single-segment pair seen.
        if (lineToLock && lockOneWay && lockDirection)
        {
            arrow = Instantiate(GameController.main.arrowPrefab, nodes[rootID].transform.localPosition, lineToLock.transform.localRotation, parent.transform);
            arrow.transform.Translate(0, 0.5f, 0);
            if (forward)
            {
                lockNumber1 = nodes[rootID].points[0];
                lockNumber2 = nodes[tailID].points[0];
            }
            else
            {
                arrow.transform.Rotate(0, 0, 180);
                lockNumber1 = nodes[tailID].points[0];
                lockNumber2 = nodes[rootID].points[0];
            }
        }
    }

    /// <summary>
    /// Mở khóa cho nó
    /// </summary>
    /// <param name="root"></param>
    /// <param name="tail"></param>
    /// <returns></returns>
    public bool UnLock(Node root, Node tail)
    {
        // Refuses a move only when it runs from the arrow's target dot to its source dot, each
        // identified by its first path index. Without a lock both numbers are 0, which would need
        // root and tail to be the same dot, a case NumberConnect already rejects.
        if (root.points != null && tail.points != null)
        {
            if (root.points[0] == lockNumber2 && tail.points[0] == lockNumber1)
            {
                return false;
            }

            return true;
        }

        return true;
    }

    /// <summary>
    /// có nối được không, trả về số cách nối được
    /// </summary>
    /// <param name="node1"></param>
    /// <param name="node2"></param>
    /// <param name="connected">nối luôn nếu được</param>
    public byte NumberConnect(Node node1, Node node2, bool connected = false, bool clearConnect = false)
    {
        // A missing dot, such as the null last entry of nodes, yields 0.
        if (!node1 || !node2) return 0;

        byte AllowConnect = 0; ////cho phép 1 đường kẻ có nhiều cách kết nối song, AllowConnect là biến chỉ số kết nối được

        // Any pair of path indices, one from each dot, that differ by exactly 1 is a segment, and
        // its drawn flag sits on whichever dot holds the lower index. For node1 [0, 2] and node2
        // [1], segment 0-1 uses node1.conected[0] and segment 1-2 uses node2.conected[0], so the
        // count is 2 when both are open.
        if (node1 != node2)
        {
            for (int i = 0; i < node1.points.Length; i++)
            {
                for (int j = 0; j < node2.points.Length; j++)
                {
                    #region Thuật toán tính 2 node có nối được không (hạn chế nối các diểm thuộc node RẤT NGẪU NHIÊN)

                    if (node2.points[j] > node1.points[i])
                    {
                        ////tai (2) > rot (1)
                        if (node2.points[j] - node1.points[i] == 1)
                        {
                            ////xóa mỗi sợi dây đã nối
                            if (clearConnect)
                            {
                                if (node1.conected[i])
                                {
                                    totalLine++;
                                    node1.conected[i] = false;

                                    return 0;
                                }
                            }
                            else if (!node1.conected[i])
                            {
                                // Every open segment is counted. With connected set, only the
                                // first one is marked drawn; connected is then turned off, so
                                // counting continues over the rest and includes the segment just
                                // marked.
                                AllowConnect++;
                                if (connected)
                                {
                                    totalLine--;
                                    node1.conected[i] = true;
                                    connected = false;
                                }
                            }
                        }
                    }
                    else if (node1.points[i] - node2.points[j] == 1)
                    {
                        ////tai (2) < rot (1)
                        ////xóa mỗi sợi dây đã nối
                        if (clearConnect)
                        {
                            if (node2.conected[j])
                            {
                                totalLine++;
                                node2.conected[j] = false;

                                return 0;
                            }
                        }
                        else if (!node2.conected[j])
                        {
                            // Same handling for the case where node1 holds the higher index of the
                            // pair.
                            AllowConnect++;
                            if (connected)
                            {
                                totalLine--;
                                node2.conected[j] = true;
                                connected = false;
                            }
                        }
                    }

                    #endregion Thuật toán tính 2 node có nối được không (hạn chế nối các diểm thuộc node RẤT NGẪU NHIÊN)
                }
            }
        }
        // Returns the number of open segments, and 0 when both arguments are the same dot.
        return AllowConnect;
    }

    private void Update()
    {
        // U and H work as keyboard shortcuts for Undo and Hint.
        if (Input.GetKeyDown(KeyCode.U))
        {
            Undo();
        }

        //Nút Escape trên thiết bị Android
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the shop popup first; otherwise it returns to the stage list, unless
            // the invite popup is open.
            if (popupShop.activeInHierarchy)
            {
                EscapePopup();
            }
           else if (!popupInvite.activeInHierarchy)
            {
                GameController.main.ShowListStage(GameController.main.level);
            }
        }

        // Checked every frame; the finished flag makes Finish ignore every call after the first.
        if (totalLine <= 0)
        {
            Finish();
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            Hint();
        }
        // Frames.hintNumber is a shared static string, so a hint count changed elsewhere appears
        // on the button on the next frame.
        hintTxt.text = Frames.hintNumber;
    }

    private void Finish()
    {
        if (!finished)
        {
            foreach (Node item in nodes)
            {
                // The null last entry of nodes is skipped; each dot's Pick is reset and has isOn
                // set.
                if (item)
                {
                    item.GetComponentInChildren<Pick>().reset();
                    item.GetComponentInChildren<Pick>().isOn = true;
                }
            }
            ////save starRate
            System.Text.StringBuilder sb = new System.Text.StringBuilder(GameController.main.starRateStage);

            // A level's LV key keeps the highest number of stages cleared. PlayerPrefs.GetInt
            // returns 0 for a missing key, so the first clear of stage 0 stores 1.
            if (GameController.main.stage + 1 > PlayerPrefs.GetInt("LV" + (GameController.main.level + 1).ToString()))
            {
                PlayerPrefs.SetInt("LV" + (GameController.main.level + 1).ToString(), GameController.main.stage + 1);
            }

            finished = true;

            bool nextLevelUnlock = true;//Check if complete Stage ==> Unlock Stage Level Next
            GameController.main.OnFinishStage();

            // timer switches from the start time to elapsed seconds, plus the penalties added by
            // Undo.
            timer = Time.time - timer;
            timer += addTime; ////process nếu sử dụng gợi ý

            // Each band writes '3' down to '0' into this stage's character and colours earned
            // stars with colors[4] and the rest with colors[6]. With limits 22/40/58, 30 seconds
            // plus one undo gives 30.5, which falls in the second band and writes '2'.
            if (timer < level3)
            {
                sb[stageStar] = '3';
                star1.color = star3.color = star2.color = GameController.main.colors[4];
                exellent.SetActive(true);
                good.SetActive(false);
                perfect.SetActive(false);
                oops.SetActive(false);
            }
            else if (timer < level2 && timer > level3)
            {
                star3.color = GameController.main.colors[6];
                star2.color = star1.color = GameController.main.colors[4];
                sb[stageStar] = '2';
                exellent.SetActive(false);
                good.SetActive(false);
                perfect.SetActive(true);
                oops.SetActive(false);
            }
            else if (timer < level1 && timer > level2)
            {
                star3.color = star2.color = GameController.main.colors[6];
                star1.color = GameController.main.colors[4];
                sb[stageStar] = '1';
                exellent.SetActive(false);
                good.SetActive(true);
                perfect.SetActive(false);
                oops.SetActive(false);
            }
            else
            {
                exellent.SetActive(false);
                good.SetActive(false);
                perfect.SetActive(false);
                oops.SetActive(true);
                star1.color = star2.color = star3.color = GameController.main.colors[6];
                sb[stageStar] = '0';
            }
            // Next stays disabled until CoroutineFinish reads the updated unlock state after the
            // invite popup.
            nextBtn.interactable = false;

            // Unlocking turns 'l' into '0' for the following stage, or for stage 0 of the next
            // level when this was the level's last stage. A slot that is already unlocked keeps
            // its rating.
            if (GameController.main.stage + 1 < GameController.main.Levels[GameController.main.level].Length)
            {
                if (nextLevelUnlock)
                {
                    if (sb[stageStar + 1].Equals('l'))
                    {
                        sb[stageStar + 1] = '0';
                    }
                }
            }
            else
            {
                if (GameController.main.level + 1 < GameController.main.Levels.Count && nextLevelUnlock)
                {
                    if (sb[(GameController.main.level + 1) * 50].Equals('l'))
                    {
                        sb[(GameController.main.level + 1) * 50] = '0';
                    }
                }
            }

            // The whole string is saved under StarRate, so the in-memory copy and the stored one
            // match.
            GameController.main.starRateStage = sb.ToString();
            PlayerPrefs.SetString("StarRate", GameController.main.starRateStage);
            StartCoroutine(CoroutineFinish(sb));
        }
    }

    /// <summary>
    /// Hiện số trên dòng múc tiêu mời nuối
    /// </summary>
    /// <param name="node1"></param>
    /// <param name="node2"></param>
    public void ShowNumberLine(Node node1, Node node2)
    {
        // Matches the pair in either order and shows the number of segments still open. Pairs
        // joined by a single segment have no entry, so nothing changes for them.
        for (int i = 0; i < numberLine.Length; i++)
        {
            if ((node1 == numberLine[i].node1 && node2 == numberLine[i].node2) || (node1 == numberLine[i].node2 && node2 == numberLine[i].node1))
            {
                numberLine[i].ChangeNumber(NumberConnect(node1, node2, false, false));
                return;
            }
        }
    }

    /// <summary>
    /// Thay đổi độ rắc rối
    /// </summary>
    public void ScoringHard()
    {
        byte number = 0;
        for (int i = 0; i < nodes.Length; i++)
        {
            if (nodes[i] && nodes[i].points.Length > 1)
            {
                number++;
            }
        }
        indexHard = number;
    }

    /// <summary>
    /// Hoàn tác một bước xem nào
    /// </summary>
    public void Undo()
    {
        // Nothing happens until a path has started.
        if (currentNode)
        {
            // Every undo costs 0.5 seconds in scoring and disables hints until the next Create.
            addTime += 0.5f; ////process nếu sử dụng gợi ý
            if (ableUseHint)
            {
                hintBtn.interactable = false;
                ableUseHint = false;
            }

            // Steps back one segment: it undraws the segment between the current dot and the dot
            // it was reached from, destroys its line and moves currentNode back. After the first
            // segment is undone, currentNode becomes null, so the next move starts a new path.
            if (process > 0)
            {
                process--;
                NumberConnect(currentNode, history[process], false, true);
                ShowNumberLine(currentNode, history[process]); //Ẩn số trên đường kẻ kế đó
                currentNode = history[process];
                Destroy(historyLine[process]);
                if (process == 0)
                {
                    currentNode = null;
                }
            }
            else
            {
                // With no history left, the segment to firstNode is undrawn instead.
                NumberConnect(currentNode, firstNode, false, true);
                ShowNumberLine(currentNode, firstNode); //Ẩn số trên đường kẻ kế đó
                currentNode = null;
            }
        }
    }

    /// <summary>
    /// Chơi Map
    /// </summary>
    /// <param name="level"></param>
    /// <param name="stage"></param>
    public void LoadMap(int level, int stage)
    {
        // An index past the end shows the list. A valid but locked stage ('l') leaves the current
        // map as it is.
        if (stage < GameController.main.Levels[level].Length && level < GameController.main.Levels.Count)
        {
            if (!GameController.main.starRateStage[level * 50 + stage].Equals('l'))
            {
                // The stage's Maps component supplies the ordered positions, chosen with pass, and
                // whether the map has a one-way lock.
                Create(GameController.main.Levels[level][stage].GetComponent<Maps>().GetPosition(pass), GameController.main.Levels[level][stage].GetComponent<Maps>().lockOneWay);
            }
        }
        else
        {
            ShowList();
        }
    }

    /// <summary>
    /// Map Lớp M
    /// </summary>
    public void NextMap()
    {
        GameController.main.PlayButtonSound();
        finishCover.SetActive(false);
        // Advances GameController.main.stage itself, so the rest of the game sees the new stage;
        // after a level's last stage it returns to the list instead.
        if (GameController.main.stage + 1 < GameController.main.Levels[GameController.main.level].Length)
        {
            GameController.main.stage++;
            LoadMap(GameController.main.level, GameController.main.stage);
        }
        else
        {
            ShowList();
        }
    }

    /// <summary>
    /// play lại thui
    /// </summary>
    public void Replay()
    {
        GameController.main.PlayButtonSound();
        finishCover.SetActive(false);
        // Rebuilds the same stage; Create destroys the old objects and resets progress and
        // penalties.
        LoadMap(GameController.main.level, GameController.main.stage);
    }

    /// <summary>
    /// Quay trở lại Lựa chọn màn chơi
    /// </summary>
    public void ShowList()
    {
        GameController.main.PlayButtonSound();
        GameController.main.Play();
    }

    private IEnumerator CoroutineFinish(System.Text.StringBuilder sb)
    {
        yield return new WaitForSeconds(1f);
        int hint = PlayerPrefs.GetInt("Hint123123");

        // The invite popup appears only for players with fewer than 10 hints, when GameController
        // allows invites and a rewarded video is ready. DisableInvite is started on
        // GameController, so its lifetime is tied to that object rather than this one.
        if ((hint < 10) && (GameController.main.ableInvite) && (Ads.rewarvideoIsReady))
        {
            popupInvite.SetActive(true);

            GameController.main.StartCoroutine(GameController.main.DisableInvite());
        }

        // Polls every 0.1 seconds, so the remaining steps wait until the invite popup is closed.
        while (popupInvite.activeInHierarchy)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Reads the slot after the current stage in the string Finish just saved, and enables Next
        // only if that stage is unlocked.
        if (!sb[GameController.main.level * 50 + GameController.main.stage + 1].Equals('l'))
        {
            nextBtn.interactable = true;
        }

        if (Ads.main.IsInterstitialIsReady())
        {
            Ads.todo = 2;
            Ads.main.ShowInterstitial();
        }
        else
        {
            DoFinish();
        }
    }

    /// <summary>
    /// Play âm thanh khi hoàn thành Map
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayAudioFinish()
    {
        yield return new WaitForSeconds(.1f);
        // Plays audios[3] 0.1 seconds after DoFinish starts this coroutine.
        GameController.main.audios[3].Play();
    }

    public void DoFinish()
    {
        // Switches the controls to their finished state: Next and the list button shown, Hint and
        // Undo hidden, and the finish cover on top.
        StartCoroutine(PlayAudioFinish());
        nextBtn.gameObject.SetActive(true);
        hintBtn.gameObject.SetActive(false);
        undo.SetActive(false);
        list.SetActive(true);
        finishCover.SetActive(true);
    }

    /// <summary>
    /// Thẻ Hint
    /// </summary>
    public void Hint()
    {
        GameController.main.PlayButtonSound();
        // Needs a stored hint count and no Undo on this map; otherwise the shop popup opens.
        if (PlayerPrefs.HasKey("Hint123123") && ableUseHint)
        {
            // The count from GameController.GetHint, minus one, is written back to the Hint123123
            // key and to Frames.hintNumber once a hint is used.
            int hint = GameController.GetHint();
            if (hint > 0)
            {
                Node e1 = null;
                Node e2 = null;
                // processHint counts the successful Connect calls so far. e1 is the dot holding
                // that path index and e2 the dot holding the next one, so the hint draws the next
                // segment in solution order. Each index belongs to one dot.
                foreach (Node item in nodes)
                {
                    if (item)
                    {
                        foreach (int num in item.points)
                        {
                            if (num == processHint)
                            {
                                e1 = item;
                                break;
                            }
                            else if (num == processHint + 1)
                            {
                                e2 = item;
                                break;
                            }
                        }
                    }
                }
                // The hint is spent only when both dots are found. Connect may still refuse the
                // move when that segment is already drawn.
                if (e1 && e2)
                {
                    Connect(e1, e2);
                    hint--;

                    hintTxt.text = Frames.hintNumber = hint.ToString();
                    PlayerPrefs.SetInt("Hint123123", hint);
                }
            }
            else
            {
                popupShop.SetActive(true);
            }
        }
        else
        {
            popupShop.SetActive(true);
        }
    }

    public void EscapePopup()
    {
        GameController.main.PlayButtonSound();
        popupShop.SetActive(false);
    }

    public void GotoShop()
    {
        GameController.main.PlayButtonSound();
        GameController.main.ShopButton();
    }

    public void ButtonInviteCancel()
    {
        // Overwrites timer with the current time before calling Cancel on the invite popup's
        // Invite component; by then Finish has already turned timer into elapsed time.
        timer = Time.time;
        popupInvite.GetComponent<Invite>().Cancel();
    }

    private void Connect(Node node1, Node node2)
    {
        // Both checks must pass: an open segment between the dots, and a direction the one-way
        // arrow allows.
        if (NumberConnect(node1, node2, false, false) > 0 && UnLock(node1, node2))
        {
            GameController.main.audios[1].Play();
            // Marks exactly one open segment drawn and lowers totalLine by one; ShowNumberLine
            // then updates the count left on a multi-segment pair.
            NumberConnect(node1, node2, true, false);
            ShowNumberLine(node1, node2); //Ẩn số trên đường kẻ kế đó
                                          //Vẽ đương nối kết thúc
            GameObject lineEnded = Instantiate(GameController.main.lineEndedPrefab, node1.transform.localPosition, this.transform.localRotation, parent.transform);
            lineEnded.transform.localScale = new Vector2(0.2f, Vector2.Distance(node1.transform.localPosition, node2.transform.localPosition));
            lineEnded.transform.localRotation = Quaternion.Euler(0, 0, Line.ConvertToAngle(node2.transform.localPosition - node1.transform.localPosition));
            lineEnded.GetComponent<SpriteRenderer>().color = colorLineEnded;
            //// lưu vào lịch sử để hổi lại khi undo
            historyLine[process] = lineEnded;
            history[process++] = node1;
            currentNode = node2;
            ////Process for HINT
            processHint++;
        }
    }

}

/// <summary>
/// Danh sách các điểm được sắp xếp theo thứ tự
/// </summary>
public class PositionPoints
{
    /// <summary>
    /// Positions in path order.
    /// </summary>
    public Vector2[] positions;

    public PositionPoints(int Length)
    {
        // Allocates Length positions, all (0, 0) until filled.
        positions = new Vector2[Length];
    }

    public PositionPoints(Vector2[] positions)
    {
        // Keeps a reference to the given array, so later changes by the caller show here.
        this.positions = positions;
    }
}
