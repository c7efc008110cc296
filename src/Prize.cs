/// <summary>
/// A prize-wheel slot: a skin id or a coin amount.
/// </summary>
public class Prize
{
    public AwardType type;
    public string content;
    public int grade;
    public bool isRepeatPrize;

    public Prize(AwardType type, string content, int grade)
    {
        this.type = type;
        this.content = content;
        this.grade = grade;
    }
}
