/*
 * Marks one spot of a pair of differences. A spot's twin is its first child or, failing that, its
 * parent, and both need differentBut. ButFunc marks both twins found, reports one find and
 * advances the guide. Tooltip puts the hint sprite on both.
 */
using UnityEngine;
using UnityEngine.UI; public class differentBut : MonoBehaviour
{
    public Sprite xuanzhong { get {return Resources.Load < Sprite>("圈中");} }
    public Sprite tishi { get { return Resources.Load<Sprite>("提示框"); } }
    public bool istrue = false;
    public bool istooltip = false;
    private void Start()
    {
        // Stays transparent until it is found or hinted, but its Button still takes clicks.
        GetComponent<Image>().color = new Color(0, 0, 0, 0);
        GetComponent<Button>().onClick.AddListener(ButFunc);
        // Forces z scale to 1 on the spot, its parent and its grandparent.
        transform.localScale = new Vector3(transform.localScale.x,transform.localScale.y,1);
        transform.parent.localScale = new Vector3(transform.parent.localScale.x, transform.parent.localScale.y, 1);
        transform.parent.parent.localScale = new Vector3(transform.parent.parent.localScale.x, transform.parent.parent.localScale.y, 1);
    }
    public void ButFunc()
    {
        // Once the pass count is above the daily maximum, a click only shows a message and nothing
        // is marked.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.PassLevelNum > UnityDoDesSingle<GameDataManager>.Get.MaxPassLevelNum)
        {
            global::Tooltip.ShowTooltip("已达到今日关卡上限！");
        }
        else
        {
            // Correct also sets the twin's istrue, so clicking either twin again is not counted
            // twice.
            if (istrue)
                return;
            istrue = true;
            Debug.Log("sfasfafasffsfwwww");
            Correct();
            if (transform.childCount > 0)
            {
                // Only this call reports to FindDifferentCoreCtr, so one pair adds one find.
                transform.GetChild(0).GetComponent<differentBut>().Correct();
            }
            else
            {
                transform.parent.GetComponent<differentBut>().Correct();
            }
            FindObjectOfType<FindDifferentCoreCtr>().True();

            UnityDoDesSingle<GuideManager>.Get.NextGuideOver();

        }
    }
    public void Tooltip()
    {
        if (istooltip)
            return;
        tooltip();
        if (transform.childCount > 0)
        {
            transform.GetChild(0).GetComponent<differentBut>().tooltip();
        }
        else
        {
            transform.parent.GetComponent<differentBut>().tooltip();
        }
        // istooltip is set only on the spot that was called, not on its twin.
        istooltip = true;
    }

    public void Correct()
    {
        istrue = true; //孪生的另一半也算已找到，再点不重复计数
        GetComponent<Image>().color = new Color(255, 255, 255, 255);
        GetComponent<Image>().sprite = xuanzhong;
    }
    public void tooltip()
    {
        GetComponent<Image>().color = new Color(255, 255, 255, 255);
        GetComponent<Image>().sprite = tishi;
    }
}
