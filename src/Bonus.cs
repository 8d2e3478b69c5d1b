/// <summary>
/// One bonus or penalty of the end-of-level sum; penalties carry a negative pointValue. The
/// end-level stamps are named after these names.
/// </summary>
public class Bonus
{
    public string name;
    public int pointValue;
    public string description;

    public Bonus(string name, int pointValue, string description)
    {
        this.name = name;
        this.pointValue = pointValue;
        this.description = description;
    }
}
