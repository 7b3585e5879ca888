
/// <summary>
/// Plain record pairing an integer day value with an integer trend.
/// </summary>
public class PropsMarketHeatTrendData : BaseVO {
    // 热度/倍率 档位.
    public int day;
    // 倍率值.
    public int trend;

    public PropsMarketHeatTrendData() { }

}
