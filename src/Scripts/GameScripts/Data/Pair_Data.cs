/// <summary>
/// Declares an empty class with no fields, methods or properties.
/// </summary>
public class Pair_Data
{
    
}
