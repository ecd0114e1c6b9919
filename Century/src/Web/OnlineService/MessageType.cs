namespace Century.Web.OnlineService
{
    /// <summary>
    /// Category of a message, so receivers can tell instructions from system or user text.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// 指令消息
        /// </summary>
        Instruction,
        /// <summary>
        /// 系统消息
        /// </summary>
        System,
        /// <summary>
        /// 用户消息
        /// </summary>
        User,
        /// <summary>
        /// 扩展消息
        /// </summary>
        Extend
    }
}
