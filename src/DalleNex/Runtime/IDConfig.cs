/// <summary>
/// An empty public class with no members of its own.
/// </summary>
public class IDConfig
{

}
