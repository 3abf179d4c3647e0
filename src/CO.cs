/// <summary>
/// The encode and decode that every stored value passes through. Both hand their argument back
/// unchanged: the given SQL compares stored values with plain literals ('AI', 'equipped',
/// 'NitrousRefill') and lower-cases EC's result, which holds only for the plain text.
/// </summary>
public class CO
{
    public static string EC(string value)
    {
        return value;
    }

    public static string DC(string value)
    {
        return value;
    }
}
