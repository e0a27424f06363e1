/// <summary>
/// Holds one exchange rate as text, which can only be set through SetDivisesRate after the object
/// is built.
/// </summary>
public class Divises2
{

    public Divises2() { }
    public string DivisesRate { get; private set; }

    public void SetDivisesRate(string rate)
    {
        DivisesRate = rate;
    }
}
