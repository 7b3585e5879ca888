
/// <summary>
/// UIEventListener 回调的参数 (调用方不读取其内容)
/// </summary>
public class UIEventData {

}
