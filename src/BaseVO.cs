using System.Collections.Generic;
using LitJson;

/// <summary>
/// 数据基类：表格的一行或运行时数据
/// </summary>
public class BaseVO
{
	public int id;

	public BaseVO()
	{
	}

	/// <summary>
	/// 解析表格的一行
	/// </summary>
	public virtual void EncodeJson(JsonData jsonData)
	{
	}

	/// <summary>
	/// 解析字符串格式的数据
	/// </summary>
	public virtual void EncodeString(string str)
	{
	}

	public virtual void CleanUp()
	{
	}

	/// <summary>
	/// 解析一张表：{ "1": {"id":1, ...}, "2": {"id":2, ...} }，按文件顺序逐行 EncodeJson，以 id 为键
	/// </summary>
	public static Dictionary<int, T> EncodeJsonToDic<T>(string text) where T : BaseVO, new()
	{
		Dictionary<int, T> dic = new Dictionary<int, T>();
		JsonData data = JsonMapper.ToObject(text);
		for (int i = 0; i < data.Count; i++)
		{
			T vo = new T();
			vo.EncodeJson(data[i]);
			dic.Add(vo.id, vo);
		}
		return dic;
	}

	/// <summary>
	/// 用分隔符连接列表，例如 [3,12] 得 "3,12"
	/// </summary>
	public static string ListToString<T>(List<T> list, string separator)
	{
		return string.Join(separator, list);
	}
}
