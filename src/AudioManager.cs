/// <summary>
/// 音频管理。引擎替身没有声音，这里只记下当前音乐名
/// </summary>
public class AudioManager : BaseSingle<AudioManager>
{
	public string currMusic;

	public AudioManager()
	{
	}

	/// <summary>
	/// Only stores the name, so a repeated call with the same name changes nothing.
	/// </summary>
	public void PlayMusic(string name)
	{
		this.currMusic = name;
	}
}
