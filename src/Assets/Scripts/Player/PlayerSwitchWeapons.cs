/*
 * Builds stacked weapon pieces on two anchors and tints them. OneSwitchWeapons makes EquipWeapons
 * the only handler on GameDataManager's EquipWeaponAction before calling HeroUpdateWeapon.
 * EquipWeapons adds one pooled piece per new level to each of the two head anchors, then sets
 * every child sprite to white.
 */
using UnityEngine;

/// <summary>
/// 切换武器数脚本
/// </summary>
public class PlayerSwitchWeapons : MonoBehaviour
{
    public GameObject[] head;
    SpriteRenderer[] renderers;

    SpriteRenderer[] Renderers
    {
        // Re-queries child renderers on every read, so pieces spawned just before are included.
        get { renderers = transform.GetComponentsInChildren<SpriteRenderer>();
            return renderers; }

    }

    public void OneSwitchWeapons()
    {
        // Assigning null first drops earlier handlers, so only EquipWeapons stays subscribed.
        UnityDoDesSingle<GameDataManager>.Get.EquipWeaponAction = null;
        UnityDoDesSingle<GameDataManager>.Get.EquipWeaponAction += EquipWeapons;
        UnityDoDesSingle<GameDataManager>.Get.HeroUpdateWeapon();
    }


    public void EquipWeapons(float s,float e) {
        // Adds pieces for levels s+1 through e: s = 2 and e = 4 place two pieces per anchor at y =
        // 1.36 and 2.04, 0.68 apart.
        for(float i = s+1; i <= e; i++)
        {
            GameObject head1 = UnityDoDesSingle<GOPoolManager>.Get.GetGo("weapon", Vector2.zero, 0, head[0].transform);
            float widthLength = 0.68f;
            head1.transform.localPosition = new Vector3(0, widthLength * (i - 1), 0);
            head1.SetActive(true);


            GameObject head2 = UnityDoDesSingle<GOPoolManager>.Get.GetGo("weapon", Vector2.zero, 0, head[1].transform);
            head2.transform.localPosition = new Vector3(0, widthLength * (i - 1), 0);
            head2.SetActive(true);

            string Path = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().GetCurrRole.weaponPath;
            if (Path != null)
            {
                head1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Weapon/" + Path);
                head2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Weapon/" + Path);
            }
        }
        SetColor(Color.white);

    }

    public void SetColor(Color color)
    {
        for(int i=0;i< Renderers.Length; i++)
        {
            Renderers[i].color = color;
        }
    }
}
