namespace SVMReportingTool
{
    /// <summary>
    /// Base class of the records read from the service.
    /// </summary>
    class Data
    {
    }
}
