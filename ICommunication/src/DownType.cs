namespace ICommunication
{
    /// <summary>
    /// Kind of exchange L3000EF7.Data_Communication runs; each maps to one function byte.
    /// </summary>
    public enum DownType
    {
        Download_WordStock8,
        Download_WordStock16,
        Download_DeviceInfo,
        Download_Time,
        Download_Personnel,
        Download_Place,
        Download_Event,
        Download_PlanDetails,
        Download_PlanNames,
        Delete_Data,
        Upload_Data,
        Upload_DeviceInfo,
        Init_Data,
        Upload_Test
    }
}
