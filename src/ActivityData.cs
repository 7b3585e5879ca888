/// <summary>
/// Holds one integer, building, on top of whatever BaseVO provides.
/// </summary>
public class ActivityData : BaseVO 
{
    public int building;
}
