/// <summary>
/// 我的门店控制器
/// </summary>
public class MyStoreController : BaseController<MyStoreController> {

	/// <summary>
	/// Registers click or event listeners as soon as the controller is constructed.
	/// </summary>
	public MyStoreController() {
		this.AddListener();
	}

	protected override void AddListener() {

	}
}
