/// <summary>
/// 玩家的外观信息（昵称）
/// </summary>
public class GetSkin
{
    /// <summary>
    /// 显示用的昵称：拿不到微信昵称时用存档里的昵称，存档也没有就叫"游客"
    /// </summary>
    public string PlayerNickName_can_Unusual_Exceptions
    {
        get
        {
            string name = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxName;
            // A null or empty WxName gives "游客"; any other saved name is returned unchanged.
            return string.IsNullOrEmpty(name) ? "游客" : name;
        }
    }
}
