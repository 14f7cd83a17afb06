/// <summary>
/// Panel data with two flags: IHave defaults to false and isopenins to true.
/// </summary>
public class CheatsPanelData : BaseUIData
{
    public bool IHave;
    public bool isopenins=true;
}
