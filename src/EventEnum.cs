/// <summary>
/// 事件名枚举，成员名即事件名（与 EventConst 同值）
/// </summary>
public enum EventEnum
{
	PAUSE_GAME,
	PLAY_GAME,
	ADD_GAME_FUNCTION_BUFFER,
}
