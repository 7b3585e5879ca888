
/// <summary>
/// Plain record of a goods count and its purchase price.
/// </summary>
public class PropsData : BaseVO {

    // 数量.
    public int count;
    // 进货价格.
    public int price;

    public PropsData() { }
}
