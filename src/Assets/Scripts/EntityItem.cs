/*
 * Shows one fruit cell as a UI Image and passes clicks on it to PlayCore. RefreshView stores the
 * fruit id and loads its sprite, or hides the image for id 0. Selected and ReverseSelected toggle
 * the first child, which needs a Canvas, and that Canvas's sorting order.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 清单项数据
/// </summary>
[Serializable]
public class Item
{
    public int enumId;       //水果枚举ID
    public Vector3 point;    //所占区块位置
    public EntityItem entity;//实体
}

public class EntityItem : MonoBehaviour, IPointerClickHandler
{
    private Image fruitsImage;
    public int fruits;    //水果类型枚举
    public Item fruitsItem;  //水果清单项

    /// <summary>
    /// The Image is looked up lazily, so RefreshView works even if it is called before Start.
    /// </summary>
    Image FruitsImage { get {
            if (fruitsImage == null)
                fruitsImage = GetComponent<Image>();
            return fruitsImage;
        }
    }
    private Vector3 defScael;
    private void Start()
    {
        // Start hides the selection marker, and GetChild(0) needs at least one child to exist.
        transform.GetChild(0).gameObject.SetActive(false);
        defScael = transform.localScale;
    }
    //刷新水果显示
    public void RefreshView(int fruitsId)
    {
        fruits = fruitsId;
        // Id 0 means an empty cell: the image is made fully transparent, not disabled, and its old
        // sprite stays.
        if (fruits == 0) 
        { 
            FruitsImage.color = Color.clear;
            return;
        }
        FruitsImage.color = Color.white;
        // Id 3 loads the Resources path "fruits/3".
        FruitsImage.sprite = Resources.Load<Sprite>(string.Format("fruits/{0}", fruits));
    }

    public void Selected()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 1;
    }

    public void ReverseSelected()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 0;
    }

    public void Click()
    {
        // Empty cells with id 0 ignore clicks.
        if (fruits != 0)
        {
            PlayCore.Get.ClickPitch(this);
        }
    }

    //面板选中物体
    public void OnPointerUp(PointerEventData eventData)
    {
        Click();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();
    }
}
