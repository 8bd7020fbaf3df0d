namespace Models
{
    /// <summary>
    /// 显示进度
    /// </summary>
    /// <param name="count_All">总数</param>
    public delegate void ShowProgress(int count_All);
}
