namespace TELRELIN.Tasks.Base
{
    /// <summary>
    /// A step that a task runs from its LateUpdate (TitleTask and MainTask m_lateUpdateHandler).
    /// </summary>
    public delegate void delegateMethod();
}
