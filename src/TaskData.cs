public class TaskData : BaseVO
{
    /// <summary>  
    /// 任务VO
    /// </summary>  
    public TaskVO tVO;

    /// <summary>
    /// 反馈ID
    /// </summary>
    public int feedback;

    /// <summary>
    /// 是否开启
    /// </summary>
    public bool isOpen;

    public TaskData()
    {
        
    }

    /// <summary>
    /// id
    /// </summary>
    public new int id
    {
        get
        {
            return base.id;
        }
        set
        {
            // The lookup runs before base.id is stored, so tVO always follows the most recently
            // assigned id.
            tVO = ConfigManager.GetInstance().GetTaskVO(value);
            base.id = value;
        }
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public override void CleanUp()
    {
        tVO = null;
        base.CleanUp();
    }
}
