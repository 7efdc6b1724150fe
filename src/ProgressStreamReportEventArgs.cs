using System;

namespace LanlaZa
{
    /// <summary>
    /// Arguments passed to a ProgressStreamReportDelegate.
    /// </summary>
    public class ProgressStreamReportEventArgs : EventArgs
    {
    }
}
