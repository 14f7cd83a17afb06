/*
 * Runs a tile-matching board. CreateItems builds a grid of Items with a ring of empty padding
 * cells around the lineNum × rawNum playable area. CreateLevel fills the playable cells with ids
 * from a level, and fruitsDictionary groups the non-empty cells by id. Clicking two cells with the
 * same id asks ClickPitch for a path of one, two or three straight segments over empty cells, and
 * the padding ring counts as empty. On success both cells are set to id 0 and leave the
 * dictionary, the path is drawn and, after a delay, the board is checked for a win; Hint runs the
 * same search over every same-id pair.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 游戏主类继承（Unity必须集成）：似乎也只是充当一个核心类
/// </summary>
public class PlayCore : CoreBase
{
    /// <summary>
    /// lineNum is the count of playable cells along the first index of Items and rawNum along the
    /// second; Items is two larger in each, so index 0 and the last index form the padding ring.
    /// </summary>
    [Range(1, 8)]
    [SerializeField]
    private int lineNum = 7;
    [Range(1, 8)]
    [SerializeField]
    private int rawNum = 8;
    private Transform lineParent;
    private Transform baozhaParent;

    /// <summary>
    /// 水果子类字典
    /// </summary>
    Dictionary<int, List<Item>> fruitsDictionary = new Dictionary<int, List<Item>>();  //水果实体类和整个游戏的缓存
    /// <summary>
    /// 核心数组
    /// </summary>
    Item[,] Items;

    int index = 1;

    /// <summary>
    /// Set in Awake, so other code reaches the current board through PlayCore.Get once Awake has
    /// run.
    /// </summary>
    public static PlayCore Get;

    /// <summary>
    /// 关卡创建
    /// </summary>
    /// <param name="levelModel">一关的地图数据，id等</param>
    private void CreateLevel(LevelModel levelModel)
    {
        // Clearing first keeps the dictionary limited to this level's cells. fruitsTemp[i][j]
        // lands in Items[i+1, j+1], for example fruitsTemp[0][0] goes to Items[1,1], and cells
        // with id 0 are left out of the dictionary.
        fruitsDictionary.Clear();
        for (int i = 0; i < lineNum; i++)
        {
            for (int j = 0; j < rawNum; j++)
            {
                Item item = setEntityItemState(i + 1, j + 1, levelModel.fruitsTemp[i][j]);
                if (item.enumId != 0)
                {
                    if (fruitsDictionary.ContainsKey(item.enumId))
                    {
                        fruitsDictionary[item.enumId].Add(item);
                    }
                    else
                    {
                        fruitsDictionary.Add(item.enumId, new List<Item>() { item });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the group once its list is empty, so the dictionary keys are exactly the ids still on
    /// the board.
    /// </summary>
    void RemoveFruitsBeDictionary(Item item)
    {
        if (fruitsDictionary.ContainsKey(item.enumId))
        {
            fruitsDictionary[item.enumId].Remove(item);
            if (fruitsDictionary[item.enumId].Count == 0)
            {
                fruitsDictionary.Remove(item.enumId);
            }
        }
    }

    /// <summary>
    /// Writes the id into the model cell and refreshes its view; callers pass playable coordinates,
    /// since padding cells have no entity to refresh.
    /// </summary>
    Item setEntityItemState(int r, int l, int id)
    {
        Items[r, l].enumId = id;
        Items[r, l].entity.RefreshView(id);
        return Items[r, l];
    }

    /// <summary>
    /// Finds the cell holding this entity's model item by scanning the grid; when clearing (id 0)
    /// it first removes the item from fruitsDictionary. Returns null when the item is not found in
    /// Items.
    /// </summary>
    Item setEntityItemState(EntityItem entityItem, int id)
    {
        if (getItemsVector(entityItem.fruitsItem, out ItemVector vector))
        {
            if (id == 0)
            {
                RemoveFruitsBeDictionary(entityItem.fruitsItem);
            }
            return setEntityItemState(vector.lIndex, vector.rIndex, id);
        }
        return null;
    }



    //已选择的item
    EntityItem selectedItem;


    /// <summary>
    /// 判定判定和连线
    /// </summary>
    /// <param name="last"></param>
    /// <param name="origin"></param>
    /// <returns></returns>
    private bool ClickPitch(Item last, Item origin, out LineModel linePoints)
    {
        // Checks run from fewest segments to most, so a straight link is preferred to a one-turn
        // path, and that to a two-turn path; each check resets its out value, and on failure an
        // empty LineModel is returned.
        linePoints = new LineModel();
        if (LineJudgment(last, origin, out linePoints))
        {
            return true;
        }
        if (TwoLineJudgment(last, origin, out linePoints))
        {
            return true;
        }
        if (ThreeLineJudgment(last, origin, out linePoints))
        {
            return true;
        }
        linePoints = new LineModel();
        return false;
    }

    /// <summary>
    /// 点击与操作
    /// </summary>
    /// <param name="item"></param>
    public void ClickPitch(EntityItem item)
    {
        // With nothing selected, a click just selects and advances the first-level guide. With a
        // selection, clicking the same entity is ignored, a matching fruits value tries to
        // connect, and anything else moves the selection to the clicked entity.
        if (selectedItem != null)
        {
            //如果选择了一个已经的引用
            if (selectedItem == item)
            {
                return;
            }

            // A failed connection between equal values falls through to the same reselection as a
            // mismatch.
            if (item.fruits == selectedItem.fruits)
            {
                ShowGuide(2);
                LineModel linePoints = new LineModel();

                if (ClickPitch(selectedItem.fruitsItem, item.fruitsItem, out linePoints))
                {
                    // Both cells are cleared before drawing, so the delayed win check started by
                    // createLineRender sees the updated board.
                    setEntityItemState(selectedItem, 0);
                    setEntityItemState(item, 0);
                    createLineRender(linePoints); // line
                    selectedItem.ReverseSelected();
                    selectedItem = null;
                }
                else
                {
                    selectedItem.ReverseSelected();
                    selectedItem = item;
                    item.Selected();

                }
            }
            else
            {
                selectedItem.ReverseSelected();
                selectedItem = item;
                item.Selected();

            }
        }
        else
        {
            ShowGuide(1);
            selectedItem = item;
            selectedItem.Selected(); // 动画
        }

    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    private Vector3 zhuan(Vector3 uipo)
    {
        return uipo;
    }

    /// <summary>
    /// 一条线
    /// </summary>
    /// <param name="last"></param>
    /// <param name="origin"></param>
    /// <returns></returns>
    private bool LineJudgment(Item last, Item origin, out LineModel points)
    {
        //对应坐标
        getItemsVector(last, out ItemVector vector);
        // Both endpoints are located by a reference scan of the padded grid, so their coordinates
        // include the padding offset and playable cells start at 1.
        getItemsVector(origin, out ItemVector vector2);
        points = new LineModel();
        // Cells sharing the second index lie on one line along the first index. Every cell between
        // them, endpoints included, must have id 0 unless it is one of the two endpoints: for
        // (2,3) and (5,3) the cells (3,3) and (4,3) must be empty. The path is then the single
        // segment from last to origin.
        if (vector.rIndex == vector2.rIndex) // 横线
        {
            int min = vector.lIndex >= vector2.lIndex ? vector2.lIndex : vector.lIndex;  //之间判定
            for (; min <= (vector.lIndex <= vector2.lIndex ? vector2.lIndex : vector.lIndex); min++)
            {
                if (!(Items[min, vector.rIndex] == origin || Items[min, vector.rIndex] == last) && Items[min, vector.rIndex].enumId != 0)
                {
                    points = new LineModel();
                    return false;
                }
            }
            //画线
           points.startOrEndPoint.Add(new Vector3[] { last.point, origin.point });
            return true;
        }
        else if (vector.lIndex == vector2.lIndex) // 纵线
        {
            // The same scan runs along the second index when the first index matches: (2,3) and
            // (2,6) need (2,4) and (2,5) empty.
            int min = vector.rIndex >= vector2.rIndex ? vector2.rIndex : vector.rIndex;  //之间判定
            for (; min <= (vector.rIndex <= vector2.rIndex ? vector2.rIndex : vector.rIndex); min++)
            {
                if (!(Items[vector.lIndex, min] == origin || Items[vector.lIndex, min] == last) && Items[vector.lIndex, min].enumId != 0)
                {
                    points = new LineModel();
                    return false;
                }
            }
            //画线
           points.startOrEndPoint.Add(new Vector3[] { last.point, origin.point });
            return true;
        }
        else//不在同一跳线上
        {
            //返回错误
            points = new LineModel();
            // Cells that share neither index cannot be joined by one segment.
            return false;
        }
    }

    /// <summary>
    /// 两条线选一条
    /// </summary>
    /// <param name="last"></param>
    /// <param name="origin"></param>
    /// <returns></returns>
    private bool TwoLineJudgment(Item last, Item origin, out LineModel points)
    {
        getItemsVector(last, out ItemVector vector);
        getItemsVector(origin, out ItemVector vector2);
        points = new LineModel();

        // jiao gives the two corners of the rectangle spanned by the endpoints: for last at (2,3)
        // and origin at (5,6) they are (5,3) and (2,6). A corner works when it is empty and both
        // legs, last to corner and corner to origin, are clear straight lines. The result is those
        // two segments in that order.
        var jiaodian = jiao(vector, vector2); // 交点
        LineModel pp1 = new LineModel();
        LineModel pp2 = new LineModel();
        if (getEntityItem(jiaodian[0]).enumId == 0 && LineJudgment(last, getEntityItem(jiaodian[0]), out pp1) && LineJudgment(getEntityItem(jiaodian[0]), origin, out pp2))
        {
            points.startOrEndPoint.Add(pp1.startOrEndPoint[0]);
            points.startOrEndPoint.Add(pp2.startOrEndPoint[0]);
            return true;
        }
        else if (getEntityItem(jiaodian[1]).enumId == 0 && LineJudgment(last, getEntityItem(jiaodian[1]), out pp1) && LineJudgment(getEntityItem(jiaodian[1]), origin, out pp2))
        {

            points.startOrEndPoint.Add(pp1.startOrEndPoint[0]);
            points.startOrEndPoint.Add(pp2.startOrEndPoint[0]);
            return true;
        }

        // Resets the out value so that legs from a failed corner are not returned.
        points = new LineModel();
        return false;
    }

    /// <summary>
    /// 三条线
    /// </summary>
    /// <param name="last"></param>
    /// <param name="origin"></param>
    /// <returns></returns>
    private bool ThreeLineJudgment(Item last, Item origin, out LineModel points)
    {
        getItemsVector(last, out ItemVector vector);
        getItemsVector(origin, out ItemVector vector2);
        points = new LineModel();
        LineModel l = new LineModel();
        // Walks from last one cell at a time in four directions: increasing first index,
        // decreasing first index, increasing second, decreasing second. Each walk stops at the
        // first non-empty cell, and from each empty cell TwoLineJudgment looks for a one-turn path
        // to origin, so the full path has at most three segments. The bounds lineNum+2 and
        // rawNum+2 let the walk reach the padding ring, so paths can run around the board edge.
        for (int t = vector.lIndex + 1; t < lineNum + 2; t++)// 横线比较，正方向
        {
            if (Items[t, vector.rIndex].enumId != 0)
            {
                break;
            }
            if (TwoLineJudgment(getEntityItem(new ItemVector(t, vector.rIndex)), origin, out l))
            {
                // The first segment runs from last to the walk cell; the two segments found by
                // TwoLineJudgment are appended at the label below.
                points.startOrEndPoint.Add(new Vector3[] { last.point, getEntityItem(new ItemVector(t, vector.rIndex)).point });
                goto end;
            }
        }
        l = new LineModel();
        for (int t = vector.lIndex - 1; t >= 0; t--)// 横线比较，反方向
        {
            if (Items[t, vector.rIndex].enumId != 0)
            {
                break;
            }
            if (TwoLineJudgment(getEntityItem(new ItemVector(t, vector.rIndex)), origin, out l))
            {
                points.startOrEndPoint.Add(new Vector3[] { last.point, getEntityItem(new ItemVector(t, vector.rIndex)).point });
                goto end;
            }
        }
        l = new LineModel();
        for (int t = vector.rIndex + 1; t < rawNum + 2; t++)// 竖线比较，正方向
        {
            if (Items[vector.lIndex, t].enumId != 0)
            {
                break;
            }
            if (TwoLineJudgment(getEntityItem(new ItemVector(vector.lIndex, t)), origin, out l))
            {
                points.startOrEndPoint.Add(new Vector3[] { last.point, getEntityItem(new ItemVector(vector.lIndex, t)).point });
                goto end;
            }
        }
        l = new LineModel();
        for (int t = vector.rIndex - 1; t >= 0; t--)// 竖线比较，反方向
        {
            if (Items[vector.lIndex, t].enumId != 0)
            {
                break;
            }
            if (TwoLineJudgment(getEntityItem(new ItemVector(vector.lIndex, t)), origin, out l))
            {
                points.startOrEndPoint.Add(new Vector3[] { last.point, getEntityItem(new ItemVector(vector.lIndex, t)).point });
                goto end;
            }
        }
        l = new LineModel(); //销毁
        return false;
        // Reached only by goto after a success, so l holds the successful two-segment path; the
        // return false above never runs this line.
        end: points.startOrEndPoint.AddRange(l.startOrEndPoint);
        return true;
    }

    private Item getEntityItem(ItemVector v)
    {
        return Items[v.lIndex, v.rIndex];
    }

    /// <summary>
    /// Corner A takes origin's first index and last's second index; corner B takes the reverse.
    /// </summary>
    private ItemVector[] jiao(ItemVector last, ItemVector origin)
    {
        ItemVector vectorA = new ItemVector(origin.lIndex, last.rIndex);
        ItemVector vectorB = new ItemVector(last.lIndex, origin.rIndex);
        return new ItemVector[] { vectorA, vectorB };
    }

    /// <summary>
    /// Coordinates of a cell in Items: lIndex is the first index (0 to lineNum+1) and rIndex the
    /// second (0 to rawNum+1).
    /// </summary>
    class ItemVector
    {
        public int lIndex; public int rIndex;
        public ItemVector(int l, int r)
        {
            lIndex = l; rIndex = r;
        }

        public int Sum()
        {
            return lIndex + rIndex;
        }
    }


    /// <summary>
    /// Each array is one segment stored as [start, end] in the Item.point space, and segments are
    /// kept in path order.
    /// </summary>
    class LineModel
    {
        public List<Vector3[]> startOrEndPoint = new List<Vector3[]>();
    }

    private void createLineRender(LineModel points)
    {
        // A corner shared by consecutive segments is added once, so a three-segment path spawns
        // four effects rather than six.
        List<Vector3> explodePoints = new List<Vector3>();

         foreach (var item in points.startOrEndPoint)
        {
            GameObject lrIns = Instantiate(Resources.Load<GameObject>("连线"));
            lrIns.transform.SetParent(lineParent, false);
            lrIns.transform.localPosition = item[0];
            // Rotates about Z by the segment's angle, atan2(dy, dx) in degrees, so a segment
            // pointing straight down gets -90°.
            Vector3 dir = item[1] - item[0];
            Quaternion q = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);
            lrIns.transform.localRotation = q;
            float dis = Vector2.Distance(item[0], item[1]);
            RectTransform image = lrIns.transform.GetComponent<RectTransform>();
            // The width is the distance scaled by 146/145, so a 290-unit segment becomes 292 wide;
            // the height is kept.
            image.sizeDelta = new Vector2(dis / 145f * 146, image.sizeDelta.y);

            if (!explodePoints.Contains(item[0]))
                explodePoints.Add(item[0]);
            if (!explodePoints.Contains(item[1]))
                explodePoints.Add(item[1]);
            // Every line and effect object is destroyed 0.2 s after it spawns.
            Destroy(lrIns, 0.2f);
        }

        foreach (var item in explodePoints)
        {
            GameObject lrIns = Instantiate(Resources.Load<GameObject>("爆炸"));
            lrIns.transform.SetParent(baozhaParent, false);
            lrIns.transform.localPosition = item;
            Destroy(lrIns, 0.2f);
        }

        // The win check runs 0.3 s later, after the 0.2 s effects are gone, and reads Items as
        // they are then.
        UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(() =>
        {
            if (IsWin())
            {
                Win();
            }
        }, 0.3f);

    }

    /// <summary>
    /// 判定赢了没有
    /// </summary>
    /// <returns></returns>
    private bool IsWin()
    {
        // Only playable cells are scanned; CreateLevel never gives an id to the padding ring.
        for (int l = 1; l <= lineNum; l++)
        {
            for (int r = 1; r <= rawNum; r++)
            {
                if (Items[l, r].enumId != 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void Win()
    {
        StartCoroutine(GameManager.Ins.GoSettlement(0, true, 0.5f));
    }

    /// <summary>
    /// A linear search by reference over the whole padded grid, with the first index outer and the
    /// second inner; it returns false with vector null when the item is not in Items. Its cost
    /// grows with board size and is paid on every path check.
    /// </summary>
    private bool getItemsVector(Item entityItem, out ItemVector vector)
    {
        vector = null;
        for (int l = 0; l < lineNum + 2; l++)
        {
            for (int r = 0; r < rawNum + 2; r++)
            {
                if (Items[l, r] == entityItem)
                {
                    vector = new ItemVector(l, r);
                    return true;
                }
            }
        }
        return false;
    }


    //最外沿的偏移量
    private float OutsideOffDis => 88;
    //          +－－－－+－－－－
    //          +        +
    //          +   物体 +
    //          +        +
    //          －－－－－+－－－－


    /// <summary>
    /// 确定游戏物体到固定位置
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    private Vector3 setpoint(Vector3 point)
    {
        // Converts the point from itemsParent's local space to world space, then into the local
        // space of this transform's child at index 1, so every stored Item.point shares that
        // child's space.
        Debug.Log("位置" + point);
        point = this.transform.Find("itemsParent").TransformPoint(point);
        point = this.transform.GetChild(1).InverseTransformPoint(point);

        return point;
    }

    private Vector3 ScreenToWorld(Vector3 point)
    {
        // Depends on Camera.main.
        return Camera.main.ScreenToWorldPoint(point);
    }

    private void CreateItems()
    {
        // Interior cell (i, j) corresponds to itemsParent child (i-1)·rawNum + (j-1); with rawNum
        // 8, cell (2,3) reads child 10. This needs at least lineNum·rawNum children ordered so
        // that each run of rawNum children fills one value of the first index.
        Items = new Item[lineNum + 2, rawNum + 2];

        for (int i = 0; i < lineNum + 2; i++)
        {
            for (int j = 0; j < rawNum + 2; j++) //计算Item坐标
            {
                if (i == 0 )
                {
                    // Corner cells take the nearest playable child's position and push it 88 units
                    // diagonally outward; (0,0) uses child 0 moved by (-88, +88). Padding cells
                    // get no entity and keep id 0.
                    if (j == 0)
                    {
                        //虚拟item有这片三角
                        Vector3 point = this.transform.Find("itemsParent").GetChild(i * rawNum + j).localPosition + new Vector3(-OutsideOffDis, OutsideOffDis);

                        Debug.Log( "位置------------------"+ point);

                        point = setpoint(point);

                        Items[i, j] = new Item() { point = point };
                        continue;
                    }
                    // The top-right corner uses child rawNum-1, the last of the first group; j-2
                    // undoes both the padding column and the last index.
                    if (j == rawNum + 2 -1)
                    {
                        Vector3 point = this.transform.Find("itemsParent").GetChild(i * rawNum + j - 2).localPosition + new Vector3(OutsideOffDis, OutsideOffDis);
                        point = setpoint(point);

                        Items[i, j] = new Item() { point = point };
                        continue;
                    }

                    // Other top-row cells sit 88 above child j-1, the cell just inside them.
                    Vector3 point3 = this.transform.Find("itemsParent").GetChild(i * rawNum + j - 1).localPosition +new Vector3(0,OutsideOffDis);
                    point3 = setpoint(point3);

                    Items[i, j] = new Item() { point = point3 };

                    continue;
                }

                // The bottom row uses the last group of children, starting at (i-2)·rawNum, offset
                // 88 downward; its corners also move 88 sideways.
                if (i == lineNum + 2 - 1)
                {
                    if (j == 0)
                    {
                        Vector3 point = this.transform.Find("itemsParent").GetChild((i - 2) * rawNum + j).localPosition + new Vector3(-OutsideOffDis, -OutsideOffDis);
                        point = setpoint(point);

                        Items[i, j] = new Item() { point = point };
                        continue;
                    }
                    if (j == rawNum + 2 - 1)
                    {
                        Vector3 point = this.transform.Find("itemsParent").GetChild((i - 2) * rawNum + j - 2).localPosition + new Vector3(OutsideOffDis, -OutsideOffDis);
                        point = setpoint(point);

                        Items[i, j] = new Item() { point = point };
                        continue;
                    }

                    Debug.Log(i.ToString() + "--" + j.ToString() + "--" + ((i - 2) * rawNum + j - 2).ToString());
                    Vector3 point2 = this.transform.Find("itemsParent").GetChild((i - 2) * rawNum + j -1).localPosition + new Vector3(0, -OutsideOffDis);
                    point2 =setpoint(point2);

                    Items[i, j] = new Item() { point = point2 };
                    continue;
                }

                // Left padding cells take the first child of group i-1, moved 88 to the left.
                if (j == 0)
                {
                    Debug.Log(i.ToString() + "--" + j.ToString() + "--" + ((i - 1) * rawNum + j).ToString());
                    Vector3 point = this.transform.Find("itemsParent").GetChild((i - 1) * rawNum + j).localPosition + new Vector3(-OutsideOffDis, 0);
                    point = setpoint(point);

                    Items[i, j] = new Item() { point = point };

                    continue;
                }

                // Right padding cells take the last child of group i-1, moved 88 to the right.
                if (j == rawNum + 2 - 1)
                {
                    Debug.Log(i.ToString() + "--" + j.ToString() + "--" + ((i - 1) * rawNum + j - 2).ToString());
                    Vector3 point = this.transform.Find("itemsParent").GetChild((i - 1) * rawNum + j - 2).localPosition + new Vector3(OutsideOffDis, 0);
                    point = setpoint(point);

                    Items[i, j] = new Item() { point = point };
                    continue;
                }

                Vector3 localPoint = this.transform.Find("itemsParent").GetChild((i - 1) * rawNum + j - 1).localPosition;
                Debug.Log(i.ToString() + j.ToString() + localPoint.ToString() + "--" + ((i - 1) * rawNum + j - 1).ToString());
                Vector3 point1 = setpoint(localPoint);


                // Playable cells take their id from the child's EntityItem and are linked both
                // ways: the Item keeps the entity and the entity keeps the Item in fruitsItem,
                // which is how a click maps back to its grid cell.
                Item item1 = new Item() { enumId = this.transform.Find("itemsParent").GetChild((i - 1) * rawNum + j - 1).GetComponent<EntityItem>().fruits, point = point1, entity = this.transform.Find("itemsParent").GetChild((i - 1) * rawNum + j - 1).GetComponent<EntityItem>() };
                this.transform.Find("itemsParent").GetChild((i - 1) * rawNum + j - 1).GetComponent<EntityItem>().fruitsItem = item1;

                item1.point = point1;

                Items[i, j] = item1;
                
            }
        }

    }

    /// <summary>
    /// 游戏的提示按钮  核心代码：遍历全部可以消除的点
    /// </summary>
    public bool Hint()
    {
        // Tries every unordered pair inside each id group and clears the first connectable pair
        // exactly as a successful click does, including dropping any current selection. Returns
        // false when no pair in any group connects.
        foreach (var ts in fruitsDictionary.Values)
        {
            for (int i = 0; i < ts.Count - 1; i++)
            {
                for (int j = i + 1; j < ts.Count; j++)
                {
                    //第 i个  和第 j个

                    Item last = ts[i];
                    Item origin = ts[j];

                    if (ClickPitch(last, origin, out LineModel linePoints))
                    {
                        setEntityItemState(last.entity, 0);
                        setEntityItemState(origin.entity, 0);
                        createLineRender(linePoints); // line
                        selectedItem?.ReverseSelected();
                        selectedItem = null;
                        ts.Remove(last);
                        ts.Remove(origin);
                        return true;
                    }

                }
            }
        }

        return false;
    }

    /// <summary>
    /// The hint button taken from MenuPanel in Init; RefView needs it to be set.
    /// </summary>
    UnityEngine.UI.Button Tooltip;

    /// <summary>
    /// Persisted in PlayerPrefs under "Levelid", defaulting to 1.
    /// </summary>
    public int Levelid
    {
        get => UnityEngine.PlayerPrefs.GetInt("Levelid", 1);
        set => UnityEngine.PlayerPrefs.SetInt("Levelid", value);
    }

    protected override void Awake()
    {
        base.Awake();
        Get = this;
    }
    /// <summary>
    /// The guide shows only on level grade 1. There, index 0 shows its first child, 1 shows its
    /// second child, 2 hides it, and other values change nothing. On any other grade every call
    /// hides it.
    /// </summary>
    void ShowGuide(int index)
    {
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade == 1)
        {
            if (index == 0)
            {
                transform.Find("GUid").gameObject.SetActive(true);

                transform.Find("GUid").GetChild(0).gameObject.SetActive(true);
                transform.Find("GUid").GetChild(1).gameObject.SetActive(false);

            }


            if (index == 1)
            {
                transform.Find("GUid").gameObject.SetActive(true);

                transform.Find("GUid").GetChild(0).gameObject.SetActive(false);
                transform.Find("GUid").GetChild(1).gameObject.SetActive(true);
            }

            if (index == 2)
            {
                this.transform.Find("GUid").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.Find("GUid").gameObject.SetActive(false);
        }
    }

    public override void Init()
    {
        // CreateItems must run first, because StartPlay's CreateLevel writes into Items.
        CreateItems();

        #region 构建关卡数据
        // Builds a config holding one empty LevelModel only to log its JSON; the board itself is
        // loaded by StartPlay.
        LevelModel LevelModel = new LevelModel();

        ThisGameLevelConfigs levelConfigs = new ThisGameLevelConfigs();
        levelConfigs.Level.Add(LevelModel);

        Debug.Log("接送数据" + JsonMapper.ToJson(levelConfigs));


        #endregion

        // These parents must be found before any connection is drawn by createLineRender.
        lineParent = transform.Find("lian").Find("线");
        baozhaParent = transform.Find("lian").Find("爆炸");
       
        StartPlay();

        // Tooltip is assigned after StartPlay but before RefView, which dereferences it.
        Tooltip = UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().TpButton;
    Tooltip.onClick.AddListener(() =>
             {
                 // While settlement is in progress, a press only shows a message.
                 if (GameManager.Ins.IsSettlement)
                 {
                     global::Tooltip.ShowTooltip("请等待结算本关");
                     return;
                 }
                 // Free hints are persisted under "提示次数", defaulting to 5. The count drops only
                 // when Hint clears a pair, so a press with no connectable pair costs nothing.
                 int shu = UnityEngine.PlayerPrefs.GetInt("提示次数", 5);
                 if (shu > 0)
                 {
                     if (!Hint())
                         return;
                     shu--;
                     UnityEngine.PlayerPrefs.SetInt("提示次数", shu);
                     RefView();

                     UnityDoDesSingle<StatisticsManager>.Get.SendEvent(StatisticsConfig.EventId.PromptVideo);
                 }
                 else
                 {
                     // With no free hints left, a rewarded ad is shown and Hint runs in its
                     // callback, leaving the count unchanged.
                     UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() => { Hint(); }, false);
                 }
             });
        RefView();
    }

    public Sprite guanggao;
    public Sprite moren;

    /// <summary>
    /// While free hints remain, the button shows the moren sprite and "X" plus the count, e.g.
    /// "X5"; otherwise the count label's parent is hidden and the guanggao sprite is shown.
    /// </summary>
    public void RefView()
    {
        if (UnityEngine.PlayerPrefs.GetInt("提示次数", 5) > 0)
        {
            Tooltip.transform.GetComponent<Image>().sprite = moren;
            Tooltip.transform.GetComponent<Image>().SetNativeSize();
            Tooltip.GetComponentInChildren<Text>(true).transform.parent.gameObject.SetActive(true);
            Tooltip.GetComponentInChildren<Text>().text = "X" + UnityEngine.PlayerPrefs.GetInt("提示次数", 5).ToString();
        }
        else
        {
            Tooltip.GetComponentInChildren<Text>(true).transform.parent.gameObject.SetActive(false);
            Tooltip.transform.GetComponent<Image>().sprite = guanggao;
            Tooltip.transform.GetComponent<Image>().SetNativeSize();
        }
    }



    public override void StartPlay()
    {
        // StartPlay picks the level by GameDataModel.LevelGrade, while NextLevel uses the
        // persisted Levelid.
        CreateLevel(UnityDoDesSingle<LevelConfigs>.Get.GetLevel((UnityDoDesSingle < GameDataManager >.Get.GameDataModel.LevelGrade)));
        ShowGuide(0);
    }

    public override void NextLevel()
    {
        // Increments the persisted id before loading, so id 1 becomes 2 and level 2 loads.
        Levelid += 1;
        CreateLevel(UnityDoDesSingle<LevelConfigs>.Get.GetLevel(Levelid));
    }

}
