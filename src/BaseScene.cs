/// <summary>
/// 场景基类
/// </summary>
public abstract class BaseScene {

	protected BaseScene() {
	}

	/// <summary>
	/// 进入场景
	/// </summary>
	public abstract void EnterScene();

	/// <summary>
	/// 退出场景
	/// </summary>
	public abstract void ExitScene();
}
